/*
 * Walks a new player through the first region, the first battle and the bakery, reading every
 * tutorial bubble in order and checking where its arrow points. ReadBubbles records each bubble's
 * text, prefixed with ^ when its arrow shows, and Texts builds the expected list from language
 * keys written in the same form. After an application pause and Restart the same places show no
 * bubbles, so the tutorial's progress has to persist across the reload.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests {

	// Lets each bubble type its text, then taps it away (LeavePause); returns the texts, "^" marking those with the arrow.
	static List<string> ReadBubbles() {
		var texts = new List<string>();
		for (var bubble = GameHarness.Top<BKTutorialVC>(); bubble != null; bubble = GameHarness.Top<BKTutorialVC>()) {
			GameHarness.Run(4f);
			var arrow = GameHarness.Field<BKSprite>(bubble, "Arrow").gameObject.activeSelf;
			texts.Add((arrow ? "^" : "") + GameHarness.Labels(bubble.gameObject));
			bubble.LeavePause();
			GameHarness.Run(0.2f);
		}
		return texts;
	}

	static string[] Texts(params string[] keys) {
		// A leading ^ is dropped from the key before lookup and put back in front of the
		// translated text.
		return keys.Select(k => k.StartsWith("^") ? "^" + Language.Get(k.Substring(1)) : Language.Get(k)).ToArray();
	}

	static Vector2 ArrowPos { get { return BFSingleton<BKTutorial>.Instance.ArrowPos; } }

	// Taps the attack bar turn after turn, feeding the kitten when it is hurt as the bubble says, until the win screen.
	static List<string> WinBattle() {
		var texts = new List<string>();
		// At most 40 turns, with two seconds of game time each; bubbles that open during the
		// battle are read and added to the returned list.
		for (int turn = 0; turn < 40 && GameHarness.Top<BKWinVC>() == null; turn++) {
			GameHarness.Run(2f);
			texts.AddRange(ReadBubbles());
			var battle = GameHarness.Screen<BKBattleUIController>();
			if (GameHarness.Player.Team.CurrentKitten.IsHeavilyWounded && GameHarness.Player.HasFood()) {
				battle.HealKitten();
			}
			battle.HandleTap();
		}
		GameHarness.Top<BKWinVC>().Close();
		GameHarness.Run(1f);
		return texts;
	}

	[Fact]
	public void TheRegionTheFirstBattleAndTheBakeryEachTeachOnceAlsoAfterARestart() {
		// A fixed seed makes the battle, and so the bubbles seen in it, repeat on every run.
		Random.InitState(15);
		GameHarness.Start();
		GameHarness.Top<BKFTCharacterSelectionVC>().SelectFemale();
		GameHarness.Run(0.5f);
		GameHarness.Top<BKChooseTeamVC>().Close();
		GameHarness.Run(0.5f);
		Assert.Equal(Texts("kOnEnterRegionText", "kOnEnterRegion_2_Text", "kOnEnterRegion_3_Text", "^kOnEnterRegion_4_Text"), ReadBubbles());
		var popup = GameHarness.Top<BKLevelStartPopupVC>();
		// The arrow of the last region bubble points at the level popup's normal play button.
		Assert.Equal(popup.NormalButtonPosition, ArrowPos);

		popup.PlayRegular();
		GameHarness.Run(4f);
		Assert.Equal(Texts("^kOnEnterBattleText"), ReadBubbles());
		Assert.Equal(GameHarness.Screen<BKBattleUIController>().AttackBarPos, ArrowPos);
		// The battle's opening bubble is not shown again while the battle goes on; the ^ marks are
		// trimmed before comparing.
		Assert.DoesNotContain(Language.Get("kOnEnterBattleText"), WinBattle().Select(t => t.TrimStart('^')));
		Assert.Equal(Texts("kOnEnterRegionAfterBattleText", "kOnEnterRegionAfterBattle_2_Text", "^kOnEnterRegionAfterBattle_3_Text"), ReadBubbles());

		GameHarness.Screen<BKRegionVC>().GetComponentInChildren<BKGameMenuVC>().OpenBakery();
		GameHarness.Run(1f);
		Assert.Equal(Texts("kOnEnterBakeryText", "^kOnEnterBakery_2_Text"), ReadBubbles());
		Assert.Equal((Vector2)GameHarness.Top<BKBakeryVC>().FirstOvenTransform.position, ArrowPos);
		GameHarness.Top<BKBakeryVC>().Close();
		BFSingleton<BKScenesController>.Instance.OpenBakery();
		GameHarness.Run(1f);
		// Opening the bakery a second time shows no bubbles.
		Assert.Empty(ReadBubbles());

		// The player leaves the app and starts it again: no bubble on the region, in the bakery or in a battle.
		EngineLoop.SetApplicationPaused(true);
		GameHarness.Restart();
		Assert.NotNull(GameHarness.Top<BKRegionVC>());
		Assert.Empty(ReadBubbles());
		BFSingleton<BKScenesController>.Instance.OpenBakery();
		GameHarness.Run(1f);
		Assert.Empty(ReadBubbles());
		GameHarness.Top<BKBakeryVC>().Close();
		GameHarness.Run(0.5f);
		GameHarness.Top<BKRegionVC>().OpenBattleConfirmOnLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(1));
		GameHarness.Top<BKLevelStartPopupVC>().PlayRegular();
		GameHarness.Run(4f);
		Assert.NotNull(GameHarness.Screen<BKBattleUIController>());
		Assert.DoesNotContain(Language.Get("kOnEnterBattleText"), ReadBubbles().Select(t => t.TrimStart('^')));
	}
}
