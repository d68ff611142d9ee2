/*
 * Connects store purchase events to game effects: tracking, popups and granting what was bought.
 * Initialize subscribes the handlers to the store singleton's events and TearDown removes them, so
 * handlers only run between those calls. A completed purchase is tracked, granted according to
 * product kind, saved, stamped as the last purchase time and then passed back to the store, which
 * clears its pending payload record.
 */
using System;
using UnityEngine;

public class BKStoreDelegate : BFSingleton<BKStoreDelegate> {

  public BKStoreDelegate() : base() {
  }
  
  private BKStore Store {
    get { return BKStore.Instance; }
  }
  
  private bool IsInitialized {
    get;
    set;
  }
  
  public void Initialize() {
    // The flag stops a second call from subscribing every handler again, which would make each
    // event run its handler twice.
    if (! IsInitialized) {
      Store.OnStoreDidCancelPurchase += HandleOnStoreDidCancelPurchase;
      Store.OnStoreDidFailPurchase += HandleOnStoreDidFailPurchase;
      Store.OnStoreDidCompletePurchase += HandleOnStoreDidCompletePurchase;
      Store.OnStoreDidRestoreTransactions += HandleOnStoreDidRestoreTransactions;
      Store.OnStoreDidNotRestoreTransactions += HandleOnStoreDidNotRestoreTransactions;
      IsInitialized = true;
    }
  }
  
  public void TearDown() {
	Store.OnStoreDidCancelPurchase -= HandleOnStoreDidCancelPurchase;
    Store.OnStoreDidFailPurchase -= HandleOnStoreDidFailPurchase;
    Store.OnStoreDidCompletePurchase -= HandleOnStoreDidCompletePurchase;
    Store.OnStoreDidRestoreTransactions -= HandleOnStoreDidRestoreTransactions;
    Store.OnStoreDidNotRestoreTransactions -= HandleOnStoreDidNotRestoreTransactions;
    // Resetting the flag lets a later Initialize subscribe again.
    IsInitialized = false;
  }
  
  private void HandleOnStoreDidCancelPurchase(BKStoreProduct product) {
    BKEventsTracker.Instance.IAPCanceled(product.ProductId);
  }
  
  private void HandleOnStoreDidFailPurchase(BKStoreProduct product) {
    BKEventsTracker.Instance.IAPFailed(product.ProductId);
    BKScenesController.Instance.ShowPopup(Language.Get("kDefaultAlertTitle"), Language.Get("kPurchaseFailedMessage"));
  }
  
  private void HandleOnStoreDidCompletePurchase(BKStoreProduct product, string transactionId) {
	BKEventsTracker.Instance.IAPCompleted(product, transactionId);
    // Cat products add a new kitten with fixed starting stats and the product's game object code
    // as def-code; offers only play a sound; the subscription id enables VIP; anything else adds
    // ProductAmount of the resource named by ProductType, e.g. 100 of a currency.
    if (product.IsGameObjectProduct) {
      if (product.ProductType.Equals("cat")) {
        JSON dict = new JSON();
        dict["name"] = "Ginger";
        dict["hit-points"] = 999999;
        dict["energy"] = 0;
        dict["xp"] = 400;
        dict["def-code"] = product.GameObjectCode;
        BKKitten newKitten = new BKKitten(dict);
        BKPlayer.Instance.AddKitten(newKitten);
      } else {
      }
      BFSoundPlayer.Instance.PlaySoundWithName("store_purchase");
    } else if (product.IsOffer) {
      BFSoundPlayer.Instance.PlaySoundWithName("store_purchase");
    } else if (product.ProductId.Equals("com.bf.bk.subscription")) {
      BKPlayer.Instance.EnableVIP();
	} else {
      BKPlayer.Instance.Resources.AddValue(product.ProductAmount, product.ProductType);
    }
	// The grant is saved before FinishPurchaseForProductWithId clears the pending payload record.
	BKGameLoader.Instance.SaveGame();
	
	BKPlayer.Instance.LastPurchase = System.DateTime.Now;
	
	Store.FinishPurchaseForProductWithId(product.ProductId);
  }
  
  private void HandleOnStoreDidNotRestoreTransactions() {
	  
  }
  
  private void HandleOnStoreDidRestoreTransactions() {
    BKEventsTracker.Instance.IAPsRestored();
  }
}
