/*
 * A purchase whose store answer says it was paid fails if no saved tick matches its payload: the
 * failure message shows and the player's meowbux stay at 550.
 */
using Xunit;

public class BillingTests {

	const string Pack = "com.bf.bk.meowbux.bundle.1";

	[Fact]
	public void APaidAnswerWhosePayloadMatchesNoSavedTickFails() {
		GameHarness.Start();
		// The fake store clears the saved ticks before it answers Paid, so the payload it returns
		// can't match any of them.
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
