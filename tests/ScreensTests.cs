/*
 * Checks the screen stack kept by BFViewManager. Each BKScenesController opener pushes a screen
 * over the current one and calls its enter callback only on a later frame, and closing that screen
 * leaves the stack as it was. Console output is captured during the run, so any logged text
 * containing "Exception" fails the test. A second test checks that only the top screen's
 * CanvasGroup is interactable and that a screen below the top can close itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ScreensTests {

	static BKScenesController Scenes {
		get { return BFSingleton<BKScenesController>.Instance; }
	}

	[Fact]
	public void TheFirstScreensComeOntoTheStackStartOnTheNextFrameAndCloseAgain() {
		var console = new StringWriter();
		var output = Console.Out;
		// Output is restored in finally, so a failing assertion does not leave the console
		// redirected.
		Console.SetOut(console);
		try {
			GameHarness.Start();
			var openers = new List<Action<Action>> {
				enter => Scenes.ShowPopup("title", "message", null, enter),
				enter => Scenes.OpenKittenTutorialWithText("text", true, null, enter),
				enter => Scenes.OpenGenericNotificationWithText("text", null, enter),
				enter => Scenes.OpenPauseMenu(false, null, enter),
				enter => Scenes.OpenStore(BKStoreVC.BKStoreSection.kStoreSectionFood, null, enter),
				enter => Scenes.OpenSettings(null, enter),
				enter => Scenes.ShowOkCancelPopup("title", "message", null, null, null, enter),
				enter => Scenes.OpenKittenRenamePopup(GameHarness.Player.KittensArray[0], null, enter),
				enter => Scenes.OpenRarityUpgradePopupWithKitten(GameHarness.Player.KittensArray[0], null, enter),
				enter => Scenes.OpenTreatRegionPopupWithKitten(GameHarness.Player.KittensArray[0], null, enter),
				enter => Scenes.ShowBoostExpired(null, enter),
			};
			foreach (var open in openers) {
				var below = BFSingleton<BFViewManager>.Instance.TopViewController;
				var entered = false;
				open(() => entered = true);
				// The flag is still false right after the call because the callback runs on a
				// later frame, which the 0.2-second run reaches.
				Assert.False(entered);
				GameHarness.Run(0.2f);
				Assert.True(entered);
				// Two screens: the start screen below and the one just opened.
				Assert.Equal(2, GameHarness.Screens.Count);

				GameHarness.Top<BFUIViewController>().Close();
				GameHarness.Run(0.2f);
				Assert.Equal(new[] { below }, GameHarness.Screens);
			}
		} finally {
			Console.SetOut(output);
		}
		Assert.DoesNotContain("Exception", console.ToString());
	}

	[Fact]
	public void OnlyTheTopScreenTakesInputAndAScreenClosesItselfNotTheTop() {
		GameHarness.Start();
		var first = GameHarness.Top<BFUIViewController>();
		Scenes.ShowPopup("title", "under");
		GameHarness.Run(0.1f);
		var under = GameHarness.Top<BKMessagePopupVC>();
		Scenes.ShowPopup("title", "over");
		GameHarness.Run(0.1f);
		Assert.False(first.GetComponent<CanvasGroup>().interactable);
		Assert.False(under.GetComponent<CanvasGroup>().interactable);

		// Closing the lower popup removes that popup, not the top one: "over" stays on top and
		// becomes interactable, and the first screen plus "over" make two screens.
		under.Close();
		GameHarness.Run(0.1f);
		Assert.Equal("over", GameHarness.Top<BKMessagePopupVC>().Message);
		Assert.True(GameHarness.Top<BKMessagePopupVC>().GetComponent<CanvasGroup>().interactable);
		Assert.Equal(2, GameHarness.Screens.Count);
	}
}
