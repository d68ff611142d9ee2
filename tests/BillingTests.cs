using System;
using System.Linq;
using Xunit;

public class BillingTests {

	const string Pack = "com.bf.bk.meowbux.bundle.1";

	[Fact]
	public void APurchaseEndsUnpaidAndCreditsNothing() {
		GameHarness.Start();
		var store = BKStore.Instance;
		store.Connect();
		Assert.True(store.IsOnline);
		Assert.Contains(store.Products, product => product.ProductType == "meowbux" && product.ProductId == Pack);

		store.BuyProduct(Pack);
		Assert.Equal(Language.Get("kPurchaseFailedMessage"), GameHarness.Top<BKMessagePopupVC>().Message);
		Assert.Equal(550, GameHarness.Player.Resources.Resource("meowbux"));
		Assert.Equal(DateTime.MaxValue, GameHarness.Player.LastPurchase);
		Assert.Single(GameHarness.Player.TicksForProducts);
	}

	[Fact]
	public void APaidPurchaseIsCreditedOnce() {
		GameHarness.Start();
		Unibiller.PurchaseAnswer = (item, payload) => PurchaseOutcome.Paid;
		var store = BKStore.Instance;
		store.Connect();

		store.BuyProduct(Pack);
		Assert.Equal(550 + store.ProductWithId(Pack).ProductAmount, GameHarness.Player.Resources.Resource("meowbux"));
		Assert.NotEqual(DateTime.MaxValue, GameHarness.Player.LastPurchase);
		Assert.Empty(GameHarness.Player.TicksForProducts);
	}

	[Fact]
	public void APaidAnswerWhosePayloadMatchesNoSavedTickFails() {
		GameHarness.Start();
		Unibiller.PurchaseAnswer = (item, payload) => {
			GameHarness.Player.TicksForProducts.Clear();
			return PurchaseOutcome.Paid;
		};
		BKStore.Instance.Connect();

		BKStore.Instance.BuyProduct(Pack);
		Assert.Equal(Language.Get("kPurchaseFailedMessage"), GameHarness.Top<BKMessagePopupVC>().Message);
		Assert.Equal(550, GameHarness.Player.Resources.Resource("meowbux"));
	}
}
