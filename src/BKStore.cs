/*
 * Adds developer-payload bookkeeping to a generic Unibill-backed store. Starting a purchase stores
 * a tick-plus-product-id record on the player, saves the game and returns a SHA-1 built from those
 * two values. Verification rehashes every stored record and accepts a payload matching any of
 * them, and finishing a purchase deletes the first record for that product id.
 */
using UnityEngine;
using System.Collections.Generic;
using BFStringExtensions;

public class BKStore : BFStore<BKStoreProduct> {
  #region Constants
  /// <summary>
  /// Joins tick and product id in stored records; product ids must not contain it, because the
  /// split treats index 1 as the product.
  /// </summary>
  private const string kTickProductSeparator = "<-tick,product->";
  #endregion

  public BKStore() : base() {}

  #region Singleton
  private static BKStore _SharedInstance;

  /// <summary>
  /// Created on first access and reused afterwards.
  /// </summary>
  public static BKStore Instance {
    get {
      if (_SharedInstance == null) {
        _SharedInstance = new BKStore();
      }
      return _SharedInstance;
    }
  }
  #endregion
  
  protected override BKStoreProduct CreateProductFromDictionary(Dictionary<string, object> dict) {
    return new BKStoreProduct(dict);
  }
	
  protected override void MarkProductAsUnavailable(BKStoreProduct product) {
    product.IsAvailable = false;
  }
  
  protected override void CompleteProductUsingUnibillInfo(BKStoreProduct product, PurchasableItem purchasableItem) {
    product.UnibillItem = purchasableItem;
	product.IsAvailable = true;
  }
  
  protected override string GenerateNewDeveloperPayload(string productId) {
	  // The current tick makes payloads for the same product differ between purchases started at
	  // different moments.
	  long tick = System.DateTime.Now.Ticks;
	  string tickAndProduct = tick + kTickProductSeparator + productId;
	  BKPlayer.Instance.AddTickForProduct(tickAndProduct);
	  // The record is saved before the payload is returned, so it remains in the saved game for
	  // VerifyDeveloperPayload even if the app restarts mid-purchase.
	  BKGameLoader.Instance.SaveGame();
	  string sha1 = Sha1ForTickAndProduct(tick.ToString(), productId);
	  Debug.LogWarning("***STORE*** Generated new payload:\ntickAndProduct " + tickAndProduct + "\nsha1 " + sha1);
	  return sha1;
  }

  private string Sha1ForTickAndProduct(string tick, string product) {
	  Debug.LogWarning("***STORE*** Will calcuate sha1 for tick: " + tick + " and product " + product);
	  // Example: tick 123 and product gems hash the string _tick_123_tick_gems_tick_.
	  string extendedString = "_tick_" + tick + "_tick_" + product + "_tick_";
	  string sha1 = extendedString.CalculateSHA1();
	  Debug.LogWarning("***STORE*** calculated sha1: " + sha1);
	  return sha1;
  }

  protected override bool VerifyDeveloperPayload(string payload) {
	  // Returns true at the first stored record whose rehash equals the payload; with no stored
	  // records it returns false.
	  foreach (string tickProductCombination in BKPlayer.Instance.TicksForProducts) {
		  string[] tickAndProduct = tickProductCombination.Split(new string[] { kTickProductSeparator }, System.StringSplitOptions.None);
		  string tick = tickAndProduct[0];
		  string product = tickAndProduct[1];
		  string sha1 = this.Sha1ForTickAndProduct(tick, product);
		  if (sha1.Equals(payload)) {
			  Debug.LogWarning("***STORE*** Saved payload equals received! tickForProduct is  " + tickProductCombination);
			  return true;
		  }
	  }
	  Debug.LogWarning("***STORE*** WARNING!!! Payload does not match any saved tick+product: " + payload);
	  return false;
  }

  public override void FinishPurchaseForProductWithId(string productId) {
	  string tickProductComboToRemove = null;
	  // Only the first record for the product is removed, so two pending purchases of one product
	  // need two calls; the game is saved only when a record was removed.
	  foreach (string tickProductCombination in BKPlayer.Instance.TicksForProducts) {
		  string[] tickAndProduct = tickProductCombination.Split(new string[] { kTickProductSeparator }, System.StringSplitOptions.None);
		  string product = tickAndProduct[1];
		  if (product.Equals(productId)) {
			  tickProductComboToRemove = tickProductCombination;
			  break;
		  }
	  }
	  if (tickProductComboToRemove != null) {
		  Debug.LogWarning("***STORE*** Will remove saved tick+product: " + tickProductComboToRemove);
		  BKPlayer.Instance.TicksForProducts.Remove(tickProductComboToRemove);
		  BKGameLoader.Instance.SaveGame();
	  } else {
		  Debug.LogWarning("***STORE*** WARNING!!! Finished purchase does not match any saved tick+product: " + productId);
	  }
  }
}
