/*
 * Plays a new player through the bakery: a recipe from the book is cooked in an oven, hurried with
 * meowbux and collected, a third oven is bought, and flour runs out. A restart then checks that
 * the resources, the stocked breads and the ovens were saved. Tap and CookCard close every
 * tutorial bubble and level popup after each step, so the next step finds the bakery or the book
 * on top.
 */
using System.Linq;
using Tacticsoft;
using Xunit;

public class BakeryTests {

	// A tap, then the tutorial bubbles and the level popup that open over the screens are tapped away.
	static void Tap(System.Action tap) {
		tap();
		GameHarness.Run(0.2f);
		// This loops because closing one bubble can open another bubble or the level popup; each
		// pass waits 0.2 s of frames so the next one can show.
		while (GameHarness.Top<BKTutorialVC>() != null || GameHarness.Top<BKLevelStartPopupVC>() != null) {
			if (GameHarness.Top<BKTutorialVC>() != null) {
				GameHarness.Top<BKTutorialVC>().Close();
			} else {
				GameHarness.Top<BKLevelStartPopupVC>().Cancel();
			}
			GameHarness.Run(0.2f);
		}
	}

	static BKBakeryOvenCell Oven(int row) {
		return GameHarness.Field<TableView>(GameHarness.Screen<BKBakeryVC>(), "OvensTableView").GetComponentsInChildren<BKBakeryOvenCell>()[row];
	}

	// Card 1 of the book's first page is the capture bread "Catnip Bun" (10 flour, 10 min), card 2 "Pepper Roll" (5 flour, 5 min).
	static void CookCard(string card) {
		Tap(() => GameHarness.Field<BKRecipeView>(GameHarness.Top<BKRecipesBookVC>(), card).CookRecipe());
	}

	[Fact]
	public void BakingHurryingCollectingAndAnUnlockedOvenAreKeptAfterARestart() {
		GameHarness.Start();
		Tap(() => GameHarness.Top<BKFTCharacterSelectionVC>().SelectMale());
		Tap(() => GameHarness.Top<BKChooseTeamVC>().Close());
		var region = GameHarness.Screen<BKRegionVC>();
		Tap(() => region.PlayerHUD.OpenMenu());
		Tap(() => region.GetComponentInChildren<BKGameMenuVC>().OpenBakery());
		var player = GameHarness.Player;

		Tap(() => Oven(0).Cook());
		CookCard("Recipe2View");
		// Flour drops by the Pepper Roll's 5, leaving 20.
		Assert.Equal(20u, player.Flour);
		// Either 00:04:xx or 00:05:xx is accepted, because the five-minute bake may tick below
		// five minutes during the frames the taps run.
		Assert.Matches("^00:0[45]:[0-5][0-9]$", GameHarness.Field<BFUILabel>(Oven(0), "TimeLeftLabel").Text);

		Tap(() => Oven(0).Cook());
		Tap(() => GameHarness.Top<BKMessagePopupVC>().Ok());
		// A second tap on a busy oven asks to hurry it; the popup's Ok pays, which takes the
		// balance to 544.
		Assert.Equal(544u, player.MeowBux);
		Tap(() => GameHarness.Screen<BKBakeryVC>().OpenStock());
		var stock = GameHarness.Labels(GameHarness.Top<BKInventoryVC>().gameObject).Split('\n');
		// The stock screen's first label is the bread's name and its third is the count.
		Assert.Equal(new[] { "Pepper Roll", "2" }, new[] { stock[0], stock[2] });
		Tap(() => GameHarness.Top<BKInventoryVC>().Ok());

		// Rows 0 and 1 cook without a purchase, so row 2 is the first locked oven; buying it costs
		// the drop from 544 to 294.
		Tap(() => Oven(2).AddOven());
		Tap(() => GameHarness.Top<BKMessagePopupVC>().Ok());
		Assert.Equal(294u, player.MeowBux);

		Tap(() => Oven(1).Cook());
		CookCard("Recipe1View");
		Tap(() => Oven(1).Cook());
		Tap(() => GameHarness.Top<BKMessagePopupVC>().Ok());
		Assert.Equal(11u, player.CaptureBread);

		Tap(() => Oven(2).Cook());
		CookCard("Recipe1View");
		Tap(() => Oven(0).Cook());
		CookCard("Recipe2View");
		// The two Catnip Buns took 10 flour each from the 20, leaving none, so the Pepper Roll is
		// refused.
		Assert.Equal(Language.Get("kMessageNotEnoughFlour"), GameHarness.Top<BKMessagePopupVC>().Message);

		GameHarness.Restart();
		player = GameHarness.Player;
		Assert.Equal(new uint[] { 0, 283, 11 }, new[] { player.Flour, player.MeowBux, player.CaptureBread });
		Assert.Equal(2u, player.Bakery.CountBreadsWithDefinition(BFGameObjectDef.DefinitionWithCode<BKBreadDef>(1)));
		// Only the bought third oven is added to the two that were open, and the bun in it is
		// still baking after the restart.
		Assert.Equal(new[] { true, true, true, false, false }, player.Bakery.Ovens.Select(o => o.Unlocked));
		Assert.Equal("Catnip Bun", player.Bakery.Ovens[2].CurrentRecipe.Name);
	}
}
