// Stands in for the Unibill in-app purchase plugin (global namespace), reduced to what BFStore uses.
// The billing service can't be had here, so nothing is ever paid for: initialising knows every
// product id it is given, restoring restores nothing, and a purchase is answered by PurchaseAnswer,
// which while null (its default) answers Failed. A test may set PurchaseAnswer to answer Paid.
using System;
using System.Collections.Generic;

public class PurchasableItem {
	public PurchasableItem(string id) {
		Id = id;
	}

	public string Id { get; }
}

public enum PurchaseOutcome {
	Paid,
	Failed
}

public static class Unibiller {
	// Decides how a purchase of the item with the developer payload is answered; null answers Failed.
	public static Func<PurchasableItem, string, PurchaseOutcome> PurchaseAnswer;

	private static Dictionary<string, PurchasableItem> Items = new Dictionary<string, PurchasableItem>();

	public static void Initialise(string[] productIds, Action<bool> onBillerReady) {
		Items = new Dictionary<string, PurchasableItem>();
		foreach (string productId in productIds) {
			Items[productId] = new PurchasableItem(productId);
		}
		onBillerReady(true);
	}

	public static PurchasableItem GetPurchasableItemById(string productId) {
		return Items.GetValueOrDefault(productId);
	}

	// onPurchaseComplete receives the item, the transaction id and the developer payload of the receipt.
	public static void InitiatePurchase(PurchasableItem item, string developerPayload, Action<PurchasableItem, string, string> onPurchaseComplete, Action<PurchasableItem> onPurchaseFailed, Action<PurchasableItem> onPurchaseCancelled) {
		if (PurchaseAnswer != null && PurchaseAnswer(item, developerPayload) == PurchaseOutcome.Paid) {
			onPurchaseComplete(item, Guid.NewGuid().ToString(), developerPayload);
		} else {
			onPurchaseFailed(item);
		}
	}

	public static void RestoreTransactions(Action<bool> onTransactionsRestored) {
		onTransactionsRestored(false);
	}
}
