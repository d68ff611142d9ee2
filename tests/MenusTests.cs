/*
 * Drives the in-game menu, the settings and the battle pause screen through the same calls their
 * buttons make, and lets game time run between taps so screens can open and close. The helpers
 * open the menu from the top screen's HUD, reach settings through that menu, and enter a battle
 * from a region's first location. The tests chain these helpers from a region reached by
 * GameHarness.StartPastFirstTimeScreens. Settings changes are checked again after
 * GameHarness.Restart, so the values have to survive a reload.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenusTests {

	// Taps the tutorial's texts away, each once it is fully shown.
	static void DismissTutorials() {
		// Half a second runs first, so a tutorial opened by the previous step is on top before the
		// loop looks for one; the loop ends only when no BKTutorialVC is on top.
		GameHarness.Run(0.5f);
		for (var tutorial = GameHarness.Top<BKTutorialVC>(); tutorial != null; tutorial = GameHarness.Top<BKTutorialVC>()) {
			GameHarness.Run(5f);
			tutorial.LeavePause();
			GameHarness.Run(0.5f);
		}
	}

	// The HUD's menu button: the menu slides in over the top screen, off BFViewManager's stack.
	static BKGameMenuVC OpenMenu() {
		var top = BFSingleton<BFViewManager>.Instance.TopViewController;
		top.GetComponentInChildren<BKPlayerHud>().OpenMenu();
		GameHarness.Run(0.5f);
		return top.GetComponentInChildren<BKGameMenuVC>();
	}

	static BKSettingsVC OpenSettings() {
		OpenMenu().OpenSettings();
		GameHarness.Run(0.5f);
		return GameHarness.Top<BKSettingsVC>();
	}

	// Taps the region's first location and plays it.
	static BKBattleUIController EnterBattle(BKRegionVC region) {
		GameHarness.Field<BKSprite>(region, "Background").GetComponentInChildren<BFUIButton>().onClick.Invoke();
		GameHarness.Run(0.5f);
		GameHarness.Top<BKLevelStartPopupVC>().PlayRegular();
		GameHarness.Run(0.5f);
		return GameHarness.Top<BKBattleUIController>();
	}

	[Fact]
	public void GameMenuAndSettingsWorkAsAPlayerReachesThem() {
		var region = GameHarness.StartPastFirstTimeScreens();
		var menu = OpenMenu();
		Assert.Single(GameHarness.Screens);
		menu.OpenBakery();
		DismissTutorials();
		GameHarness.Top<BKBakeryVC>().Close();
		DismissTutorials();
		// Unity's == reports a destroyed object as null, so this checks that leaving the bakery
		// also removed the menu it was opened from, leaving only the region screen.
		Assert.True(menu == null);
		Assert.Equal(new[] { region.gameObject }, GameHarness.Screens);
		menu = OpenMenu();
		menu.Close();
		GameHarness.Run(0.5f);
		Assert.True(menu == null);

		var settings = OpenSettings();
		// Of these three changes, the music volume of 0.3 and the bread notification switched off
		// are read back after the restart below; the cloud login does not take, so the button
		// still shows the login text.
		settings.OnMusicVolumeChanged(0.3f);
		settings.SwitchBreadNotification(false);
		settings.LoginOrLogoutFromCloud();
		GameHarness.Run(0.5f);
		Assert.Same(settings, GameHarness.Top<BKSettingsVC>());
		Assert.Equal(Language.Get("kSettingsLogin"), GameHarness.Field<BFUIButton>(settings, "CloudLoginLogoutButton").Text);
		// Saving to the cloud without a login ends in the failure popup, and dismissing it returns
		// to the same settings instance, not a new one.
		settings.SaveToCloud();
		GameHarness.Run(0.5f);
		var popup = GameHarness.Top<BKMessagePopupVC>();
		Assert.Equal(Language.Get("kCloudSaveFailureMessage"), popup.Message);
		popup.Ok();
		GameHarness.Run(0.5f);
		Assert.Same(settings, GameHarness.Top<BKSettingsVC>());

		GameHarness.Restart();
		settings = OpenSettings();
		// After Restart the slider and the toggle show the stored values, so OnMusicVolumeChanged
		// and SwitchBreadNotification must have persisted them.
		Assert.Equal(0.3f, GameHarness.Field<Slider>(settings, "MusicSlider").value);
		Assert.False(GameHarness.Field<Toggle>(settings, "SwitchBread").isOn);
		settings.SwitchBreadNotification(true);
		settings.Close();
		GameHarness.Run(0.5f);
		// A fresh OpenSettings after Close already sees the toggle back on, with no restart in
		// between.
		Assert.True(GameHarness.Field<Toggle>(OpenSettings(), "SwitchBread").isOn);
	}

	[Fact]
	public void PauseBeforeThePlayersTurnOnlyResumesAndEscapeWithoutFoodAsksForFood() {
		var battle = EnterBattle(GameHarness.StartPastFirstTimeScreens());
		// Pausing right on entry, before the player's turn, leaves only resume: the shop and
		// escape buttons are not interactable.
		battle.PauseGame();
		GameHarness.Run(0.5f);
		var pause = GameHarness.Top<BKPauseMenuVC>();
		Assert.False(pause.ShopBtn.interactable);
		Assert.False(pause.EscapeBtn.interactable);
		pause.ButtonResumeDown();
		GameHarness.Run(3f);
		DismissTutorials();

		// AddFood with the negated current amount takes food to zero; once the player's turn is
		// reached, escape can be tapped, but it asks for food instead of leaving.
		GameHarness.Player.AddFood(-GameHarness.Player.Resources.Resource("food"));
		battle.PauseGame();
		GameHarness.Run(0.5f);
		pause = GameHarness.Top<BKPauseMenuVC>();
		Assert.True(pause.EscapeBtn.interactable);
		pause.ButtonEscapeDown();
		GameHarness.Run(0.5f);
		Assert.Equal(Language.Get("kMessageNotEnoughFood"), GameHarness.Top<BKMessagePopupVC>().Message);
		// The food popup opens over the pause menu, the pause menu stays on the stack, and the
		// battle remains paused.
		Assert.NotNull(GameHarness.Screen<BKPauseMenuVC>());
		Assert.True(battle.IsPaused);
	}

	[Fact]
	public void TheEndingIsHiddenBeforeRegion12AndALanguageChoiceReopensSettings() {
		GameHarness.StartPastFirstTimeScreens();
		var settings = OpenSettings();
		// A new player has not reached the ending, so its button is inactive.
		Assert.False(GameHarness.Field<GameObject>(settings, "EndingBtn").activeSelf);
		GameHarness.Field<Kender.uGUI.ComboBox>(settings, "ComboBox").SelectItem(1);
		GameHarness.Run(0.5f);
		// Picking combobox item 1 destroys the old settings instance (null by Unity's ==), and a
		// new settings screen opens on top.
		Assert.True(settings == null);
		settings = GameHarness.Top<BKSettingsVC>();
		Assert.NotNull(settings);
	}
}
