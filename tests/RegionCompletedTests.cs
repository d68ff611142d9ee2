/*
 * Plays one player through two boss battles, the endgame sequence and the replay of the ending
 * from settings, then checks which regions a kitten's treats come from. RunUntil ticks the engine
 * one GameHarness.Frame at a time, closing tutorial bubbles as they appear, and fails the test if
 * its condition is not met within the time budget. BeatTheBoss taps the third location button of
 * the region on top, cuts the boss to 1 HP and wins with a single tap. The test's phases share one
 * player, so each phase starts from the screen the previous phase left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RegionCompletedTests {

	static BKLocationDef Location(uint code) {
		return BFGameObjectDef.DefinitionWithCode<BKLocationDef>(code);
	}

	// Runs frames until done, tapping away the tutorial bubbles that open over the screens.
	static void RunUntil(Func<bool> done, float seconds = 20f) {
		// With the default of 20 seconds the loop stops after about 20 / Frame ticks; done is
		// checked before every tick, so a condition that is already true ticks nothing.
		for (float time = 0; time < seconds && !done(); time += GameHarness.Frame) {
			var bubble = GameHarness.Top<BKTutorialVC>();
			if (bubble != null) {
				bubble.Close();
			}
			EngineLoop.Tick(GameHarness.Frame);
		}
		// Checked once more after the loop, so running out of time fails here rather than at a
		// later lookup.
		Assert.True(done());
	}

	// Travels to the region's last node and wins the boss battle there with one blow.
	static void BeatTheBoss() {
		// Seeding Unity's random generator makes the battle play out the same way on every run.
		UnityEngine.Random.InitState(0);
		GameHarness.Field<BKSprite>(GameHarness.Top<BKRegionVC>(), "Background").GetComponentsInChildren<BFUIButton>()[2].onClick.Invoke();
		RunUntil(() => GameHarness.Top<BKLevelStartPopupVC>() != null);
		GameHarness.Top<BKLevelStartPopupVC>().PlayRegular();
		RunUntil(() => GameHarness.BattleState == "playerTurn" && GameHarness.Top<BKBattleUIController>() != null);
		Assert.True(GameHarness.Player.CurrentBattle.Boss);
		// Setting the opponent to 1 HP lets the single HandleTap end the battle; the Boss assert
		// before it confirms that the third button led to the boss.
		GameHarness.Player.CurrentBattle.OpponentKitten.HitPoints = 1;
		GameHarness.Top<BKBattleUIController>().HandleTap();
		RunUntil(() => GameHarness.Top<BKWinVC>() != null);
		GameHarness.Run(0.5f);
		GameHarness.Top<BKWinVC>().Close();
		GameHarness.Run(0.5f);
	}

	[Fact]
	public void BossesOpenCongratsThenTheEndgameAndKittensTellTheirTreatRegions() {
		GameHarness.Start();
		GameHarness.Top<BKFTCharacterSelectionVC>().SelectFemale();
		GameHarness.Run(0.5f);
		GameHarness.Top<BKChooseTeamVC>().Close();
		GameHarness.Run(0.5f);
		var player = GameHarness.Player;
		// The unlock is saved and then loaded back by Restart, so the boss battles below start
		// from a loaded player; player is fetched again after Restart.
		player.UnlockLocation(Location(3));
		BFSingleton<BKGameLoader>.Instance.SaveGame();
		GameHarness.Restart();
		player = GameHarness.Player;

		// Region 1's boss: the world map, with the recipes region 1 unlocks and region 2 open.
		BeatTheBoss();
		var congrats = GameHarness.Top<BKCongratsVC>();
		var world = GameHarness.Screen<BKWorldVC>();
		var rows = GameHarness.Field<Tacticsoft.TableView>(congrats, "TableView").GetComponentsInChildren<BKCongratsCell>();
		// Two recipe rows appear in this order, and the subtitle fills kYouBeat with the beaten
		// region's name.
		Assert.Equal(new[] { "Sharp Pretzel", "Quick Crumpet" }, rows.Select(row => GameHarness.Field<BFUILabel>(row, "Name").Text));
		Assert.Equal(string.Format(Language.Get("kYouBeat"), "Peris"), GameHarness.Field<BFUILabel>(congrats, "Subtitle").Text);
		Assert.False(GameHarness.Field<BKSprite[]>(world, "LockedSpritesForRegions")[1].Visible);
		congrats.Close();
		GameHarness.Run(0.5f);
		// The congrats popup sits over the world map, and the same world instance is on top again
		// once the popup closes.
		Assert.Same(world, GameHarness.Top<BKWorldVC>());

		// The last region's boss: the endgame, every line of it, then the region screen.
		player.UnlockLocation(Location(36));
		player.AddKitten(new BKKitten(BFGameObjectDef.DefinitionWithCode<BKKittenDef>(4)));
		player.AddKitten(new BKKitten(BFGameObjectDef.DefinitionWithCode<BKKittenDef>(7)));
		world.HandleTapOnRegion(12);
		GameHarness.Run(0.5f);
		BeatTheBoss();
		var endgame = GameHarness.Top<BKEndgameLayerVC>();
		var lines = new HashSet<string>();
		RunUntil(() => {
			// Each time the endgame pauses on a line, its text is recorded and LeavePause moves it
			// on; the 120-second budget covers the whole sequence.
			if (GameHarness.Field<bool>(endgame, "InPause")) {
				lines.Add(GameHarness.Field<UnityEngine.UI.Text>(endgame, "DialogLabel").text);
				endgame.LeavePause();
			}
			return GameHarness.Top<BKRegionVC>() != null;
		}, 120f);
		// The endgame ends at step 29, and the collected set must hold all 27 kEndgameDialog
		// texts; Assert.Subset allows extra lines beyond those.
		Assert.Equal(29u, GameHarness.Field<uint>(endgame, "CurrentStep"));
		Assert.Subset(lines, Enumerable.Range(1, 27).Select(i => Language.Get("kEndgameDialog_" + i)).ToHashSet());

		// Region 12 completed: the settings' Ending plays it again, on its own, to the region screen.
		var region = GameHarness.Top<BKRegionVC>();
		region.PlayerHUD.OpenMenu();
		region.GetComponentInChildren<BKGameMenuVC>().OpenSettings();
		RunUntil(() => GameHarness.Top<BKSettingsVC>() != null);
		Assert.True(GameHarness.Field<GameObject>(GameHarness.Top<BKSettingsVC>(), "EndingBtn").activeSelf);
		GameHarness.Top<BKSettingsVC>().Ending();
		GameHarness.Run(0.5f);
		// The screen names show that the replay runs as the only screen on the stack, an
		// instantiated BKEndgameLayer.
		Assert.Equal(new[] { "BKEndgameLayer(Clone)" }, GameHarness.Screens.Select(screen => screen.name));
		RunUntil(() => GameHarness.Top<BKRegionVC>() != null, 300f);

		// A common kitten's treats come from regions 1 to 3.
		player.UnlockLocation(Location(25));
		GameHarness.Top<BKRegionVC>().PlayerHUD.OpenSquad();
		RunUntil(() => GameHarness.Top<BKSquadVC>()?.GetComponentInChildren<BKSquadKittenCell>() != null);
		GameHarness.Top<BKSquadVC>().GetComponentInChildren<BKSquadKittenCell>().ShowKittenInfo();
		RunUntil(() => GameHarness.Top<BKCatDetailsVC>() != null);
		GameHarness.Top<BKCatDetailsVC>().MoreTreats();
		GameHarness.Run(0.5f);
		// The popup's labels, joined by newlines, are the uncommon heading followed by three
		// region names in this order.
		Assert.Equal(string.Join("\n", Language.Get("kTreatsRegionsUncommon"), "Peris", "Vino", "Cane Island"), GameHarness.Labels(GameHarness.Screen<BKTreatRegionPopupVC>().gameObject));
	}
}
