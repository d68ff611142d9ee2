/*
 * Buys from the store through its cells' BuyItem and the HUD's store buttons, checking food,
 * meowbux and popups after each tap. Tap calls a handler and then lets 0.2 seconds run, so each
 * purchase's popup or screen change can be found by the next lookup. Cell reads a row from the
 * table view's visible cells, so row is an index among the cells shown under the current filter.
 * The first test also wins a battle under a bought boost and lets that boost run out; the second
 * answers purchases through Unibiller as paid.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Xunit;

public class StoreTests {

	static BKPlayer Player {
		get { return GameHarness.Player; }
	}

	static void Tap(Action handler) {
		handler();
		GameHarness.Run(0.2f);
	}

	static void CloseTutorials() {
		while (GameHarness.Top<BKTutorialVC>() != null) {
			Tap(GameHarness.Top<BKTutorialVC>().Close);
		}
	}

	// Past the first-time screens and the first tutorial texts, on region 1 with its HUD. In the HUD's
	// first second, before its first CheckVIP, a player without VIP days sees no VIP button.
	static BKPlayerHud StartOnRegion() {
		GameHarness.Start();
		Tap(GameHarness.Top<BKFTCharacterSelectionVC>().SelectMale);
		Tap(GameHarness.Top<BKChooseTeamVC>().Close);
		var hud = GameHarness.Screen<BKRegionVC>().PlayerHUD;
		Assert.False(GameHarness.Field<Button>(hud, "VIPButton").gameObject.activeSelf);
		CloseTutorials();
		Tap(GameHarness.Top<BKLevelStartPopupVC>().Cancel);
		return hud;
	}

	static BKStoreCell Cell(BKStoreVC store, int row) {
		var table = GameHarness.Field<Tacticsoft.TableView>(store, "ItemsTableView");
		// The cast throws if the visible cell at row is not a BKStoreCell.
		return (BKStoreCell)GameHarness.Field<List<Tacticsoft.TableViewCell>>(table, "m_visibleCells")[row];
	}

	static BKSpecialOfferStoreCell Offer(BKStoreVC store, int row) {
		return GameHarness.Field<BKSpecialOfferStoreCell>(Cell(store, row), "SpecialOfferStoreCell");
	}

	static string PopupMessage() {
		var popup = GameHarness.Top<BKMessagePopupVC>();
		// The message is read before Ok closes the popup.
		string message = popup.Message;
		Tap(popup.Ok);
		return message;
	}

	[Fact]
	public void BundlesABoostAPackAndOffersFromTheHud() {
		var hud = StartOnRegion();
		uint food = Player.Food;
		Assert.Equal(550u, Player.MeowBux);
		Tap(hud.OpenStoreForFood);
		var store = GameHarness.Top<BKStoreVC>();
		Tap(Cell(store, 0).BuyItem);
		Tap(Cell(store, 2).BuyItem);
		Tap(Cell(store, 2).BuyItem);
		// Worked through: from 550 meowbux the player buys cell 0 (5 food) and cell 2 twice (30
		// food each), leaving 60, so the three cost 490 together; a third cell-2 purchase is
		// refused with 60 left.
		Assert.Equal(food + 5 + 30 + 30, Player.Food);
		Assert.Equal(60u, Player.MeowBux);
		// The food icon pulses in width and height; its depth keeps its scale.
		Assert.Equal(1f, GameHarness.Field<BKSprite>(store, "FoodIcon").transform.localScale.z);
		Tap(Cell(store, 2).BuyItem);
		Assert.Equal(Language.Get("kMessageNotEnoughMeowbux"), PopupMessage());
		Assert.Equal(60u, Player.MeowBux);

		Tap(store.FilterBoost);
		Tap(Cell(store, 0).BuyItem);
		Assert.EndsWith(Language.Get("kBoostPurchased"), PopupMessage());
		// The boost costs 60 - 10 = 50 meowbux.
		Assert.Equal(10u, Player.MeowBux);

		Tap(store.FilterMoney);
		Tap(Cell(store, 1).BuyItem);
		// No PurchaseAnswer is set in this test and the pack fails: meowbux stay at 10,
		// LastPurchase keeps DateTime.MaxValue, and one entry is left in TicksForProducts.
		Assert.Equal(Language.Get("kPurchaseFailedMessage"), PopupMessage());
		Assert.Equal(10u, Player.MeowBux);
		Assert.Equal(DateTime.MaxValue, Player.LastPurchase);
		Assert.Single(Player.TicksForProducts);

		Tap(store.FilterSpecialOffers);
		// Offer 1 needs a video, which is not available; offer 2 pays 10 meowbux (10 to 20) and
		// removes the like-us offer from the player's list.
		Tap(Offer(store, 1).Execute);
		Assert.Equal(Language.Get("kVideoNotAvailableMessage"), PopupMessage());
		Tap(Offer(store, 2).Execute);
		Assert.Equal(20u, Player.MeowBux);
		Assert.DoesNotContain(Player.SpecialOffers, offer => offer.Code == BKPlayer.kSpecialOfferCodeLikeUs);
		Tap(store.Close);
		GameHarness.Run(1f);
		// A second after the store closes, the HUD shows 01:00 for the bought boost.
		Assert.Equal("01:00", GameHarness.Field<Text>(hud, "BoostTimeLabel").text);

		// The next win, through the first location's battle, shows the XP doubled.
		var region = GameHarness.Top<BKRegionVC>();
		Tap(GameHarness.Field<BKSprite>(region, "Background").GetComponentsInChildren<BFUIButton>()[0].onClick.Invoke);
		Tap(GameHarness.Top<BKLevelStartPopupVC>().PlayRegular);
		// At most 40 rounds, each closing bubbles, forcing the win and tapping, until the win
		// screen is on top.
		for (int i = 0; i < 40 && GameHarness.Top<BKWinVC>() == null; i++) {
			CloseTutorials();
			var battle = GameHarness.Top<BKBattleUIController>();
			battle.ForcePlayerWon();
			Tap(battle.HandleTap);
		}
		var kitten = Player.CurrentBattle.PlayerTeam.Kittens[0];
		uint xp = kitten.ExperienceFromBeating(Player.CurrentBattle.EnemyTeam.CurrentKitten);
		// ExperienceFromBeating gives the base XP for the enemy's current kitten; with the boost,
		// the win screen shows twice that value, marked x2.
		Assert.Contains(string.Format("+{0} XP (x2)", 2 * xp), GameHarness.Labels(GameHarness.Top<BKWinVC>().gameObject));
		Tap(GameHarness.Top<BKWinVC>().Close);
		CloseTutorials();

		// Moving the boost timestamp back by KBoostTime makes the boost expire, and within 1.1
		// seconds the expired popup is on top.
		Player.BoostTimestamp = Player.BoostTimestamp.AddSeconds(-BKBoost.KBoostTime);
		GameHarness.Run(1.1f);
		Assert.Equal(Language.Get("kBoostExpiredBody_XP"), GameHarness.Top<BKBoostPopupVC>().Message);

		food = Player.Food;
		uint meowbux = Player.MeowBux;
		GameHarness.Restart();
		Assert.Equal(food, Player.Food);
		Assert.Equal(meowbux, Player.MeowBux);
		// After Restart the like-us offer is still gone, so its removal was saved.
		Assert.DoesNotContain(Player.SpecialOffers, offer => offer.Code == BKPlayer.kSpecialOfferCodeLikeUs);
	}

	[Fact]
	public void APaidVIPSubscriptionBanksADayThatTheHudPaysOut() {
		var hud = StartOnRegion();
		var vipButton = GameHarness.Field<Button>(hud, "VIPButton").gameObject;
		// In this test every purchase through Unibiller is answered as paid.
		Unibiller.PurchaseAnswer = (item, payload) => PurchaseOutcome.Paid;
		Tap(hud.OpenStoreForMeowBux);
		var store = GameHarness.Top<BKStoreVC>();
		var vipCell = Cell(store, 0);
		Assert.Contains(Language.Get("VIPCellTitle"), GameHarness.Labels(vipCell.gameObject));
		Tap(vipCell.BuyItem);
		Assert.NotEqual(DateTime.MaxValue, Player.LastPurchase);
		// A paid purchase sets LastPurchase and leaves TicksForProducts empty, the reverse of the
		// failed pack in the other test.
		Assert.Empty(Player.TicksForProducts);
		Tap(store.Close);
		GameHarness.Run(1f);
		Assert.True(vipButton.activeSelf);
		// The subscription itself gives no meowbux; the VIP button is active a second after the
		// store closes.
		Assert.Equal(550u, Player.MeowBux);

		Tap(hud.CollectVIPReward);
		var reward = GameHarness.Top<BKVIPRewardVC>();
		Assert.Equal("400 Meowbux", reward.DaysLabel.text);
		Tap(reward.Ok);
		GameHarness.Run(1f);
		// 550 plus the 400 shown on the reward gives 950, and the button hides once the day is
		// paid out.
		Assert.Equal(950u, Player.MeowBux);
		Assert.False(vipButton.activeSelf);
	}
}
