/*
 * Starts a new player, checks its starting resources, team and bakery, spends 50 meowbux and saves
 * to Player.txt. After Restart the loaded player has 550 - 50 = 500 meowbux and the same kitten,
 * ovens and bread, and LoadPlayerDictionary returns true for the saved file.
 */
using System.IO;
using System.Linq;
using Xunit;

public class SaveTests {

	[Fact]
	public void ANewPlayerIsSavedAndReadBackWithItsSignatureVerified() {
		GameHarness.Start();
		var player = GameHarness.Player;
		// Resource is passed as a method group, so each name maps to its amount: 25 flour, 550
		// meowbux, 5 food and 8 captureBread.
		Assert.Equal(new[] { 25, 550, 5, 8 }, new[] { "flour", "meowbux", "food", "captureBread" }.Select(player.Resources.Resource));
		Assert.Equal("Ginger", player.Team.Kittens.Single().Name);
		Assert.Equal(2, player.Bakery.Ovens.Count(oven => oven.Unlocked));
		player.Resources.AddValue(-50, "meowbux");
		BFSingleton<BKGameLoader>.Instance.SaveGame();
		Assert.True(File.Exists(Path.Combine(GameHarness.DataPath, "Player.txt")));

		GameHarness.Restart();
		player = GameHarness.Player;
		Assert.Equal(500, player.Resources.Resource("meowbux"));
		Assert.Equal(new uint[] { 1 }, player.Team.Kittens.Select(kitten => kitten.Definition.Code));
		Assert.Equal(4u, player.KittensArray.Single().Level);
		Assert.Equal(2, player.Bakery.Ovens.Count(oven => oven.Unlocked));
		Assert.Single(player.Bakery.BreadsArray);
		Assert.True(BFSingleton<BKGameLoader>.Instance.LoadPlayerDictionary());
	}
}
