/*
 * A new player picks a character, tries to buy a companion without enough meowbux, goes on alone
 * and reaches region 1, and a restart shows the setup was saved.
 */
using System.Linq;
using Xunit;

public class FirstTimeSetupTests {

	[Fact]
	public void ChoosingACharacterAndGoingOnWithoutCompanionsReachesRegionOne() {
		GameHarness.Start();
		GameHarness.Top<BKFTCharacterSelectionVC>().SelectFemale();
		GameHarness.Run(0.5f);
		var team = GameHarness.Top<BKChooseTeamVC>();
		Assert.NotNull(team);

		team.BuyCat2();
		GameHarness.Run(0.5f);
		// The purchase is refused: the meowbux stay at 550, the team has only its first kitten,
		// and a popup shows.
		Assert.Equal(550, GameHarness.Player.Resources.Resource("meowbux"));
		Assert.Single(GameHarness.Player.KittensArray);
		GameHarness.Top<BKMessagePopupVC>().Close();
		GameHarness.Run(0.5f);

		GameHarness.Top<BKChooseTeamVC>().Close();
		GameHarness.Run(0.5f);
		Assert.NotNull(GameHarness.Screen<BKRegionVC>());
		Assert.Equal(1u, GameHarness.Player.Region.Code);
		Assert.Equal("Ginger", GameHarness.Player.Team.Kittens.Single().Name);
		Assert.Equal(BKPlayer.BKGender.KBKGender_female, GameHarness.Player.Gender);

		GameHarness.Restart();
		// The restart goes to the region screen, not the first-time screens.
		Assert.True(GameHarness.Player.HasFinishedInitialization);
		Assert.NotNull(GameHarness.Screen<BKRegionVC>());
	}
}
