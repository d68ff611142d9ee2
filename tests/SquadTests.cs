/*
 * Exercises the squad screen for a new player who has reached the region: moving kittens in and
 * out of the team, feeding, equipping bread, renaming, and spending treats on a rarity upgrade.
 * ReachRegion and OpenSquad both end in CloseTutorials, so each step starts with no tutorial or
 * level popup on top. CellOf finds a kitten's row by the kitten its cell holds, so lookups do not
 * depend on row order. The first test also checks that these changes are still there after a
 * restart.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;

public class SquadTests {

	// A new player past the first screens, on the region screen.
	static void ReachRegion() {
		GameHarness.Start();
		GameHarness.Top<BKFTCharacterSelectionVC>().SelectFemale();
		GameHarness.Run(0.5f);
		GameHarness.Top<BKChooseTeamVC>().Close();
		GameHarness.Run(0.5f);
		CloseTutorials();
	}

	static void OpenSquad() {
		GameHarness.Screen<BKRegionVC>().PlayerHUD.OpenSquad();
		GameHarness.Run(0.5f);
		CloseTutorials();
	}

	// Taps away the tutorial bubbles and the level popup that the screens open over themselves.
	static void CloseTutorials() {
		// A tutorial on top is closed before a level popup is cancelled, and the condition is
		// checked again after each close, so the loop ends only when neither is on top.
		while (GameHarness.Top<BKTutorialVC>() != null || GameHarness.Top<BKLevelStartPopupVC>() != null) {
			if (GameHarness.Top<BKTutorialVC>() != null) {
				GameHarness.Top<BKTutorialVC>().Close();
			} else {
				GameHarness.Top<BKLevelStartPopupVC>().Cancel();
			}
			GameHarness.Run(0.5f);
		}
	}

	static BKSquadKittenCell CellOf(BKKitten kitten) {
		var table = GameHarness.Field<Tacticsoft.TableView>(GameHarness.Screen<BKSquadVC>(), "KittensTableView");
		// First throws, and so fails the test, if no visible cell holds the kitten.
		return table.GetComponentsInChildren<BKSquadKittenCell>().First(c => GameHarness.Field<BKKitten>(c, "Kitten") == kitten);
	}

	[Fact]
	public void TheSquadChangesTheTeamFeedsEquipsRenamesAndUpgradesAKitten() {
		ReachRegion();
		var player = GameHarness.Player;
		var ginger = player.KittensArray.Single();
		var mittens = new BKKitten(BFGameObjectDef.DefinitionWithCode<BKKittenDef>(2));
		player.AddKitten(mittens);
		OpenSquad();
		// Once the second kitten is added, the squad's labels include 2/40.
		Assert.Contains("2/40", GameHarness.Labels(GameHarness.Top<BKSquadVC>().gameObject));

		CellOf(mittens).RemoveFromTeam();
		// Team.Kittens keeps order: Mittens goes back in after Ginger.
		Assert.Equal(new[] { ginger }, player.Team.Kittens);
		CellOf(mittens).AddToTeam();
		Assert.Equal(new[] { ginger, mittens }, player.Team.Kittens);

		ginger.HitPoints = 1;
		var food = player.Food;
		// From 1 HP, one feeding costs exactly one food and raises Ginger above half of
		// MaxHitPoints.
		CellOf(ginger).FeedKitten();
		GameHarness.Run(1.5f);
		Assert.Equal(food - 1, player.Food);
		Assert.True(ginger.HitPoints > ginger.MaxHitPoints / 2);

		// the new player's bread, from the inventory
		CellOf(ginger).BreadKitten();
		GameHarness.Run(0.5f);
		// Ok in the inventory equips the bread the new player starts with.
		GameHarness.Top<BKInventoryVC>().Ok();
		GameHarness.Run(0.5f);
		Assert.Equal("Pepper Roll", ginger.EquippedBread.Definition.Name);
		Assert.True(GameHarness.Field<BKSprite>(CellOf(ginger), "BreadImageView").Visible);

		CellOf(ginger).ShowKittenInfo();
		GameHarness.Run(0.5f);
		var details = GameHarness.Top<BKCatDetailsVC>();
		details.Rename();
		GameHarness.Run(0.5f);
		var rename = GameHarness.Top<BKKittenRenameVC>();
		// The name is written into the input field's Text before Ok, and the details screen's
		// label then shows it.
		GameHarness.Field<Text>(rename, "NameInputFieldText").text = "Tom";
		rename.Ok();
		GameHarness.Run(0.5f);
		Assert.Equal("Tom", GameHarness.Field<BFUILabel>(details, "NameLabel").Text);

		player.AddTreat1(10);
		// While location 25 is still locked, spending the ten treats shows kPlayToUnlock; after
		// the unlock the same call upgrades Ginger from common to uncommon and attack from 1 to 2,
		// and uses up all ten treats.
		details.SpendTreats();
		GameHarness.Run(0.5f);
		Assert.Equal(Language.Get("kPlayToUnlock"), GameHarness.Top<BKGenericNotificationPopupVC>().Text);
		GameHarness.Top<BKGenericNotificationPopupVC>().Close();
		player.UnlockLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(25));
		details.SpendTreats();
		GameHarness.Run(2f);
		var notice = GameHarness.Labels(GameHarness.Top<BKRarityUpgradePopupVC>().gameObject);
		Assert.Contains(Language.Get("kRarityCommon") + " -> " + Language.Get("kRarityUncommon"), notice);
		Assert.Contains(Language.Get("kCatDetailsAttack") + ":1 -> 2", notice);
		Assert.Equal(0u, player.Treat1);

		// At full health, above the HP it had before the upgrade, when the game is saved.
		ginger.HitPoints = ginger.MaxHitPoints;
		uint fullHP = ginger.HitPoints;
		// Only the application pause comes between these changes and Restart; the asserts after it
		// expect HP, name, rarity, bread and a two-kitten team to be loaded back.
		UnityEngine.EngineLoop.SetApplicationPaused(true);
		GameHarness.Restart();
		// The kitten is looked up again by definition code 1 in the reloaded player.
		ginger = GameHarness.Player.KittensArray.First(k => k.Definition.Code == 1);
		Assert.Equal(fullHP, ginger.HitPoints);
		Assert.Equal("Tom", ginger.Name);
		Assert.Equal(BKKittenRarity.BKKittenRarityType.KBKKittenRarity_uncommon, ginger.Rarity.RarityType);
		Assert.Equal("Pepper Roll", ginger.EquippedBread.Definition.Name);
		Assert.Equal(2, GameHarness.Player.Team.Kittens.Count);
	}

	[Fact]
	public void AnEmptyTeamKeepsTheSquadOpenAndMissingFoodOrTreatsOpenTheirPopups() {
		ReachRegion();
		var player = GameHarness.Player;
		var ginger = player.KittensArray.Single();
		OpenSquad();

		CellOf(ginger).RemoveFromTeam();
		GameHarness.Top<BKSquadVC>().Close();
		// With no kitten left in the team, closing the squad shows kSquadWithoutKittensText, and
		// the squad is still on top once the bubble is closed.
		GameHarness.Run(2f);
		Assert.Equal(Language.Get("kSquadWithoutKittensText"), GameHarness.Labels(GameHarness.Top<BKTutorialVC>().gameObject));
		CloseTutorials();
		Assert.NotNull(GameHarness.Top<BKSquadVC>());

		// AddFood with the negated food count empties it, so feeding the 1-HP kitten brings up the
		// not-enough-food popup.
		player.AddFood(-(int)player.Food);
		ginger.HitPoints = 1;
		CellOf(ginger).FeedKitten();
		GameHarness.Run(0.5f);
		Assert.Equal(Language.Get("kMessageNotEnoughFood"), GameHarness.Top<BKMessagePopupVC>().Message);
		GameHarness.Top<BKMessagePopupVC>().Close();
		GameHarness.Run(0.5f);

		player.UnlockLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(25));
		CellOf(ginger).ShowKittenInfo();
		GameHarness.Run(0.5f);
		CloseTutorials();
		// With location 25 unlocked but no treats, SpendTreats opens the treat-region popup and
		// the rarity stays common.
		GameHarness.Top<BKCatDetailsVC>().SpendTreats();
		GameHarness.Run(0.5f);
		Assert.NotNull(GameHarness.Top<BKTreatRegionPopupVC>());
		Assert.Equal(BKKittenRarity.BKKittenRarityType.KBKKittenRarity_common, ginger.Rarity.RarityType);
	}
}
