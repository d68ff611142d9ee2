/*
 * Tests the region map and the world map on a player past the first-time screens: locked and open
 * nodes, the level start popup, traveling and its random encounters, region locks, the kittens the
 * last node needs, and the elite battle play limit. Nodes reads the buttons on the region
 * background; a node with a sprite under it is locked. Seeds choose whether a trip meets a random
 * encounter. Game data reloaded while a screen is open must not duplicate its nodes or HUD.
 */
using System;
using UnityEngine;
using Xunit;

public class MapTests {

	static BFUIButton[] Nodes() {
		return GameHarness.Field<BKSprite>(GameHarness.Screen<BKRegionVC>(), "Background").GetComponentsInChildren<BFUIButton>();
	}

	static bool Locked(BFUIButton node) {
		// A lock is a sprite placed under the node's button, so an open node has none.
		return node.GetComponentsInChildren<BKSprite>().Length > 0;
	}

	static BKLocationDef Location(uint code) {
		return BFGameObjectDef.DefinitionWithCode<BKLocationDef>(code);
	}

	static void RunUntil(Func<bool> done, float seconds = 10f) {
		for (float time = 0; time < seconds && !done(); time += GameHarness.Frame) {
			EngineLoop.Tick(GameHarness.Frame);
		}
		// Unlike the other RunUntil helpers, this fails only after the loop ends, when done still
		// does not hold after 10 s of frames.
		Assert.True(done());
	}

	[Fact]
	public void RegionNodesLevelStartWorldMapAndTravelEncounters() {
		var region = GameHarness.StartPastFirstTimeScreens();
		Assert.NotNull(region);
		var nodes = Nodes();
		Assert.Equal(3, nodes.Length);
		Assert.False(Locked(nodes[0]));
		Assert.True(Locked(nodes[1]) && Locked(nodes[2]));
		// The world button is disabled until region 1 is completed.
		Assert.False(GameHarness.Field<BFUIButton>(region, "WorldButton").IsEnabled);

		// The game's data loaded again while the screen is open, as a load from the cloud does: its
		// nodes and its HUD are built anew in place of the old ones.
		var loader = BFSingleton<BKGameLoader>.Instance;
		loader.LoadGameData(loader.GameData);
		GameHarness.Run(0.1f);
		nodes = Nodes();
		Assert.Equal(3, nodes.Length);
		// One HUD after the reload: the old one was replaced, not joined by a second.
		Assert.Single(region.GetComponentsInChildren<BKPlayerHud>());

		nodes[1].onClick.Invoke();
		GameHarness.Run(0.5f);
		// A tap on a locked node opens nothing, so only the region screen remains.
		Assert.Single(GameHarness.Screens);

		nodes[0].onClick.Invoke();
		GameHarness.Run(0.5f);
		var popup = GameHarness.Top<BKLevelStartPopupVC>();
		Assert.NotNull(popup);
		Assert.Equal(1u, GameHarness.Player.Location.Code);
		var labels = GameHarness.Labels(popup.gameObject);
		Assert.Contains("Peris - 1", labels);
		Assert.Contains(string.Format(Language.Get("kNormalBattle"), 2), labels);
		Assert.Contains(Language.Get("kLockedLocationTitle"), labels);
		popup.PlayElite();
		GameHarness.Run(0.5f);
		// Elite play needs the location won first, so a notification shows instead.
		Assert.Equal(Language.Get("kPlayToUnlock"), GameHarness.Top<BKGenericNotificationPopupVC>().Text);
		GameHarness.Top<BKGenericNotificationPopupVC>().Close();
		popup.Cancel();
		GameHarness.Run(0.5f);
		Assert.Single(GameHarness.Screens);

		// Location 2 won: a roll that misses lets the avatar arrive there.
		GameHarness.Player.UnlockLocation(Location(2));
		// Seed 0 misses the travel encounter, so the avatar arrives at location 2 and no target is
		// left.
		UnityEngine.Random.InitState(0);
		nodes[1].onClick.Invoke();
		RunUntil(() => GameHarness.Top<BKLevelStartPopupVC>() != null);
		Assert.Equal(2u, GameHarness.Player.Location.Code);
		Assert.Null(GameHarness.Player.TargetLocation);
		GameHarness.Top<BKLevelStartPopupVC>().Cancel();
		GameHarness.Run(0.5f);

		// Region 1 completed: the next start opens the world map.
		GameHarness.Player.UnlockLocation(Location(3));
		// Beating the boss on location 3 completes region 1; it is saved before the restart so the
		// world map opens.
		GameHarness.Player.BeatenBossOnLocation(Location(3));
		BFSingleton<BKGameLoader>.Instance.SaveGame();
		GameHarness.Restart();
		var world = GameHarness.Top<BKWorldVC>();
		Assert.NotNull(world);
		BFSingleton<BKGameLoader>.Instance.LoadGameData(BFSingleton<BKGameLoader>.Instance.GameData);
		GameHarness.Run(0.1f);
		Assert.Single(world.GetComponentsInChildren<BKPlayerHud>());
		var locks = GameHarness.Field<BKSprite[]>(world, "LockedSpritesForRegions");
		Assert.False(locks[0].Visible);
		// Region 1's lock is hidden and region 2's is shown.
		Assert.True(locks[1].Visible);
		world.HandleTapOnRegion(2);
		GameHarness.Run(0.5f);
		var bubble = GameHarness.Top<BKTutorialVC>();
		Assert.Equal(string.Format(Language.Get("kRegionRequirementsFormat"), "Vino"), GameHarness.Field<string>(bubble, "Text"));
		GameHarness.Run(3f);
		bubble.LeavePause();

		// Back in region 1, a roll that meets the travel encounter: splash, then the random battle.
		world.HandleTapOnRegion(1);
		GameHarness.Run(0.5f);
		Assert.True(GameHarness.Field<BFUIButton>(GameHarness.Top<BKRegionVC>(), "WorldButton").IsEnabled);
		// Seed 1 meets the encounter, so a splash and then a battle come before arrival, and
		// location 2 stays the target.
		UnityEngine.Random.InitState(1);
		Nodes()[1].onClick.Invoke();
		RunUntil(() => GameHarness.Top<BKRandomEncounterVC>() != null);
		GameHarness.Run(0.1f);
		var enemy = GameHarness.Player.CurrentBattle.EnemyKittenDef;
		Assert.Equal(string.Format(Language.Get("kRandomEncounterText"), enemy.Name), GameHarness.Labels(GameHarness.Top<BKRandomEncounterVC>().gameObject));
		RunUntil(() => GameHarness.Top<BKBattleUIController>() != null);
		Assert.Equal(2u, GameHarness.Player.TargetLocation.Code);
	}

	[Fact]
	public void LastNodeNeedsTheRegionsKittensAndEliteAllowsThreePlaysAWindow() {
		GameHarness.StartPastFirstTimeScreens();
		var player = GameHarness.Player;
		// These unlocks, the boss on location 3 and the stars on location 4 make region 2 open.
		foreach (uint code in new uint[] { 2, 3, 4, 5, 6, 25 }) {
			player.UnlockLocation(Location(code));
		}
		player.BeatenBossOnLocation(Location(3));
		player.UpdateStars(3, Location(4));
		// The first battle's tutorial is marked as seen so its bubble doesn't cover the popups
		// below.
		player.TutorialFirstTimeFor((int)BKTutorial.BKTutorialEvent.BKTutorialEvent_enterStartBattle);
		BFSingleton<BKGameLoader>.Instance.SaveGame();
		GameHarness.Restart();
		player = GameHarness.Player;
		GameHarness.Top<BKWorldVC>().HandleTapOnRegion(2);
		GameHarness.Run(0.5f);

		Nodes()[2].onClick.Invoke();
		GameHarness.Run(0.5f);
		Assert.Equal(string.Format(Language.Get("kNotEnoughKittens"), 1, Language.Get("kKitten")), GameHarness.Field<string>(GameHarness.Top<BKTutorialVC>(), "Text"));
		// The refused trip leaves the player at location 4.
		Assert.Equal(4u, player.Location.Code);

		// The loop runs four times: three elite plays, then a fourth visit that finds the button
		// disabled.
		for (int plays = 0; plays <= 3; plays++) {
			BFSingleton<BKScenesController>.Instance.OpenRegionScene();
			GameHarness.Run(0.5f);
			Nodes()[0].onClick.Invoke();
			GameHarness.Run(0.5f);
			var popup = GameHarness.Top<BKLevelStartPopupVC>();
			var elite = GameHarness.Field<UnityEngine.UI.Button>(popup, "EliteButton");
			Assert.Equal(plays < 3, elite.interactable);
			if (plays == 3) {
				var tryAgain = Language.Get("kEliteTryAgain");
				// After three plays the label starts with the try-again text up to its first
				// placeholder.
				Assert.StartsWith(tryAgain.Substring(0, tryAgain.IndexOf('{')), GameHarness.Field<UnityEngine.UI.Text>(popup, "ChancesLabel").text);
				break;
			}
			// The chances label counts down from 3 as elite plays are used.
			Assert.Equal(string.Format(Language.Get("kEliteChances"), 3 - plays), GameHarness.Field<UnityEngine.UI.Text>(popup, "ChancesLabel").text);
			popup.PlayElite();
			GameHarness.Run(0.5f);
			Assert.NotNull(GameHarness.Top<BKBattleUIController>());
			// Node 0 of region 2 is location 4, whose elite plays are counted.
			Assert.Equal((uint)plays + 1, player.ElitePlaysFor(Location(4)));
			player.LeaveBattle();
		}
	}
}
