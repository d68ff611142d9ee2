/*
 * Plays through the game with console output captured: it opens the region, bakery and store
 * scenes and adds a captured kitten, then checks the tracker's log lines. It then forces a won
 * battle, closes the win screen and checks the screenshot log and the absence of exceptions.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AnalyticsTests {

	[Fact]
	public void ScreensCapturesAndAWinReachTheTrackerAndTheScreenshot() {
		var console = new StringWriter();
		var output = Console.Out;
		Console.SetOut(console);
		try {
			GameHarness.Start();
			var player = GameHarness.Player;
			var scenes = BFSingleton<BKScenesController>.Instance;
			player.SelectMaleCharacter();
			player.FinishInitialTeamSelection();
			scenes.OpenRegionScene();
			GameHarness.Run(0.5f);
			scenes.OpenBakery();
			GameHarness.Run(0.5f);
			scenes.OpenStore();
			GameHarness.Run(0.5f);
			var kitten = new JSON();
			kitten["def-code"] = 2;
			player.AddKitten(new BKKitten(kitten));
			Assert.Contains("GoogleAnalytics: screen Region", console.ToString());
			Assert.Contains("GoogleAnalytics: screen Bakery", console.ToString());
			Assert.Contains("GoogleAnalytics: screen Store", console.ToString());
			Assert.Contains("GoogleAnalytics: event Player Actions, Captured Kitten, 2", console.ToString());

			player.EnterBattle();
			scenes.OpenBattleScene();
			var battle = BFSingleton<BKBattleController>.Instance;
			// The loop stops at 600 frames (20 seconds at 1/30 s) or as soon as the win screen is
			// open.
			for (int frame = 0; frame < 600 && GameHarness.Screen<BKWinVC>() == null; frame++) {
				if (GameHarness.BattleState == "playerTurn") {
					battle.ForcePlayerWon();
					battle.BasicAttack();
				}
				GameHarness.Run(GameHarness.Frame);
			}
			GameHarness.Run(1f);
			GameHarness.Screen<BKWinVC>().Close();
			// Clearing here means the two final asserts, including the one for no exception, see
			// only output from after the win screen closes.
			console.GetStringBuilder().Clear();
			GameHarness.Run(2f);
		} finally {
			Console.SetOut(output);
		}
		Assert.Contains("***Screenshot*** ***+ Texture written", console.ToString());
		Assert.DoesNotContain("Exception", console.ToString());
	}
}
