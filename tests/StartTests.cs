/*
 * Covers what the game shows at start. A new player gets character selection and a saved player
 * gets the region screen. A save file edited by hand brings up the corrupted-data popup and then a
 * new game, and pausing the application during a battle opens the pause menu. The save is Base64
 * of UTF-8 text, which the second test decodes, edits and encodes back.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests {

	[Fact]
	public void NewPlayerStartsOnCharacterSelectionAndASavedOneOnTheRegion() {
		GameHarness.Start();
		Assert.NotNull(GameHarness.Top<BKFTCharacterSelectionVC>());
		Assert.Single(GameHarness.Screens);

		GameHarness.Player.SelectMaleCharacter();
		GameHarness.Player.FinishInitialTeamSelection();
		BFSingleton<BKGameLoader>.Instance.SaveGame();

		GameHarness.Restart();
		Assert.NotNull(GameHarness.Top<BKRegionVC>());
	}

	[Fact]
	public void AChangedSaveShowsTheCorruptedDataPopupThenANewGame() {
		GameHarness.Start();
		GameHarness.Player.SelectMaleCharacter();
		GameHarness.Player.FinishInitialTeamSelection();
		BFSingleton<BKGameLoader>.Instance.SaveGame();
		var save = Path.Combine(GameHarness.DataPath, "Player.txt");
		var text = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(File.ReadAllText(save)));
		Assert.Contains("\"meowbux\":550", text);
		// Raising 550 to 99550 leaves readable text whose content no longer matches what was
		// saved; after Restart the new player is back at 550.
		text = text.Replace("\"meowbux\":550", "\"meowbux\":99550");
		File.WriteAllText(save, System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text)));

		GameHarness.Restart();
		var popup = GameHarness.Top<BKMessagePopupVC>();
		Assert.NotNull(popup);
		Assert.Equal(Language.Get("kCorruptedPlayerDataFoundMessage"), popup.Message);
		Assert.NotNull(GameHarness.Screen<BKFTCharacterSelectionVC>());
		Assert.Equal(550, GameHarness.Player.Resources.Resource("meowbux"));
	}

	[Fact]
	public void PausingTheApplicationMidBattleOpensThePauseMenu() {
		GameHarness.Start();
		GameHarness.Player.SelectMaleCharacter();
		GameHarness.Player.FinishInitialTeamSelection();
		GameHarness.Player.EnterBattle();
		BFSingleton<BKScenesController>.Instance.OpenBattleScene();
		// Five seconds of game time run so the battle scene is up before the pause.
		GameHarness.Run(5f);
		Assert.NotNull(GameHarness.Screen<BKBattleUIController>());

		EngineLoop.SetApplicationPaused(true);
		GameHarness.Run(0.5f);
		Assert.NotNull(GameHarness.Top<BKPauseMenuVC>());
	}
}
