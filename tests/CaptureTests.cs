/*
 * Tests capturing the enemy kitten in a battle: a roll above the capture chance, buying the kitten
 * with meowbux and renaming it, popups that send the player to the store when bread or meowbux run
 * out, and locations where the capture button refuses. WoundEnemyInFirstBattle plays a seeded
 * first battle until the enemy can be captured. TapCapture opens the capture screen that each test
 * then acts on.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CaptureTests {

	// Runs frames until done, tapping away the tutorial bubbles on the way.
	static void RunUntil(Func<bool> done) {
		// The wait is capped at 30 s of frames, and the check after the loop names the open
		// screens if the condition never held.
		for (float t = 0; t < 30 && !done(); t += GameHarness.Frame) {
			var bubble = GameHarness.Top<BKTutorialVC>();
			if (bubble != null) {
				// Each bubble gets 3 s of frames before it is left.
				GameHarness.Run(3f);
				bubble.LeavePause();
			}
			EngineLoop.Tick(GameHarness.Frame);
		}
		Assert.True(done(), string.Join(", ", GameHarness.Screens.Select(screen => screen.name)));
	}

	static void RunUntilPlayerTurn() {
		RunUntil(() => GameHarness.BattleState == "playerTurn" && GameHarness.Top<BKBattleUIController>() != null);
	}

	// A new player's first battle (location 1: a level 2 common kitten, capture enabled), attacked
	// until the enemy is below half. Seeded: an unlucky fight can be lost before that.
	static BKKitten WoundEnemyInFirstBattle() {
		GameHarness.Start();
		GameHarness.Top<BKFTCharacterSelectionVC>().SelectFemale();
		GameHarness.Run(0.5f);
		GameHarness.Top<BKChooseTeamVC>().Close();
		RunUntil(() => GameHarness.Top<BKLevelStartPopupVC>() != null);
		UnityEngine.Random.InitState(2);
		GameHarness.Top<BKLevelStartPopupVC>().PlayRegular();
		var enemy = GameHarness.Player.CurrentBattle.EnemyTeam.CurrentKitten;
		// Attacks repeat until the enemy is low enough to be captured.
		while (!enemy.CanBeCaptured) {
			RunUntilPlayerTurn();
			GameHarness.Top<BKBattleUIController>().HandleTap();
			GameHarness.Run(GameHarness.Frame);
		}
		RunUntilPlayerTurn();
		return enemy;
	}

	static BKKittenCaptureVC TapCapture() {
		GameHarness.Top<BKBattleUIController>().CaptureButtonTapped();
		GameHarness.Run(0.1f);
		return GameHarness.Top<BKKittenCaptureVC>();
	}

	[Fact]
	public void AMissedCaptureGoesOnThenABoughtKittenIsRenamedAndKept() {
		var enemy = WoundEnemyInFirstBattle();
		var player = GameHarness.Player;

		UnityEngine.Random.InitState(0);	// first roll 72, above the chance
		TapCapture().Capture();
		Assert.Equal("showingCaptureFailsAnim", GameHarness.BattleState);
		// A failed capture still spends its bread, leaving 7.
		Assert.Equal(7u, player.CaptureBread);
		RunUntilPlayerTurn();
		Assert.False(player.HasAKittenOfKind(enemy.Definition));

		TapCapture().Buy();
		// Buying the kitten costs 150 meowbux from the 550.
		Assert.Equal(550u - 150u, player.MeowBux);
		RunUntil(() => GameHarness.Top<BKKittenRenameVC>() != null);
		var rename = GameHarness.Top<BKKittenRenameVC>();
		GameHarness.Field<Text>(rename, "NameInputFieldText").text = "Biscotti";
		rename.Ok();
		RunUntil(() => GameHarness.Top<BKWinVC>() != null);
		GameHarness.Run(0.5f);
		GameHarness.Top<BKWinVC>().Close();
		GameHarness.Run(1f);

		GameHarness.Restart();
		// The new name is saved: after a restart the only kitten of the captured kind is called
		// Biscotti, and it has joined the team.
		Assert.Equal("Biscotti", GameHarness.Player.KittensArray.Single(k => k.Definition.Code == enemy.Definition.Code).Name);
		Assert.Contains("Biscotti", GameHarness.Player.Team.Kittens.Select(k => k.Name));
	}

	[Fact]
	public void WithoutBreadOrMeowbuxThePopupsOfferTheStoreAndASeededRollCaptures() {
		var enemy = WoundEnemyInFirstBattle();
		var player = GameHarness.Player;
		// Bread and meowbux go to zero by adding their negated amounts.
		player.AddCaptureBread(-(int)player.CaptureBread);
		player.AddMeowBux(-(int)player.MeowBux);

		var capture = TapCapture();
		capture.Capture();
		GameHarness.Run(0.1f);
		var popup = GameHarness.Top<BKMessagePopupVC>();
		Assert.Equal(Language.Get("kMessageNotEnoughCaptureBread"), popup.Message);
		// Cancelling the lack-of-bread popup opens the store at its capture bread section.
		popup.Cancel();
		GameHarness.Run(0.1f);
		Assert.Equal(BKStoreVC.BKStoreSection.kStoreSectionCaptureBread, GameHarness.Top<BKStoreVC>().CurrentSection);
		GameHarness.Top<BKStoreVC>().Close();
		GameHarness.Run(0.5f);
		capture.Buy();
		GameHarness.Run(0.1f);
		Assert.Equal(Language.Get("kMessageNotEnoughMeowbux"), GameHarness.Top<BKMessagePopupVC>().Message);
		GameHarness.Top<BKMessagePopupVC>().Ok();
		GameHarness.Run(0.1f);
		capture.Cancel();
		RunUntilPlayerTurn();

		player.AddCaptureBread(1);
		UnityEngine.Random.InitState(1);	// first roll 24, below the chance
		TapCapture().Capture();
		Assert.Equal("showingCaptureSucceedAnim", GameHarness.BattleState);
		RunUntil(() => GameHarness.Top<BKKittenRenameVC>() != null);
		GameHarness.Top<BKKittenRenameVC>().Ok();
		// A successful capture spends the one bread, and a rename with no change keeps the kind's
		// name.
		Assert.Equal(0u, player.CaptureBread);
		Assert.Equal(enemy.Definition.Name, player.KittensArray.Single(k => k.Definition.Code == enemy.Definition.Code).Name);
	}

	[Fact]
	public void AnOwnedKindIsIgnoredAndAnAngryOrTooStrongEnemyIsRefused() {
		GameHarness.Start();
		var player = GameHarness.Player;
		player.SelectMaleCharacter();
		player.FinishInitialTeamSelection();
		// Each call leaves any battle, enters the one at the location with this code, and taps
		// capture; it returns the state and any bubble text, where an empty text means the tap
		// opened nothing.
		Func<uint, string> tapCaptureAt = code => {
			player.LeaveBattle();
			player.GoToLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(code));
			player.EnterBattle();
			BFSingleton<BKScenesController>.Instance.OpenBattleScene();
			RunUntilPlayerTurn();
			GameHarness.Top<BKBattleUIController>().CaptureButtonTapped();
			GameHarness.Run(0.1f);
			var bubble = GameHarness.Top<BKTutorialVC>();
			return GameHarness.BattleState + " " + (bubble == null ? "" : GameHarness.Field<string>(bubble, "Text"));
		};
		var kitten = new JSON();
		kitten["def-code"] = 2;
		player.AddKitten(new BKKitten(kitten));
		// Seed 2 fixes the damage taken, which adds up because the same kitten fights all three
		// battles.
		UnityEngine.Random.InitState(2);	// the damage taken adds up over the three battles

		// Location 1: the tap opens nothing and the turn stays with the player.
		Assert.Equal("playerTurn ", tapCaptureAt(1));
		Assert.Equal("playerTurn " + Language.Get("kBKBattleAngryMessage"), tapCaptureAt(3));
		Assert.Equal("playerTurn " + Language.Get("kBKBattleNeedTrainMessage"), tapCaptureAt(4));
	}
}
