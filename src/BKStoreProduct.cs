/*
 * Store product with an availability flag, an offer flag read from the source dictionary, and an
 * ordering that puts offers first and then sorts by ProductAmount ascending.
 */
using System.Collections.Generic;
using System;

public class BKStoreProduct : BFUnibillStoreProduct, IComparable {
  private const string kProductIsOfferKey = "isOffer";
  
  public BKStoreProduct(Dictionary<string, object> dict) : base(dict) {
    // The dictionary must hold a bool under isOffer; a missing key or a value of another type
    // throws.
    IsOffer = (bool)dict[kProductIsOfferKey];
  }

  public BKStoreProduct(PurchasableItem item) : base(item) {
  }
  
  public bool IsAvailable { get; set; }
  
  public bool IsOffer { get; private set; }

  public int CompareTo(object obj) {
      if(obj == null) return 1;

      BKStoreProduct otherProduct = obj as BKStoreProduct;

      if (this.IsOffer && !otherProduct.IsOffer) {
        return -1; //special offers will be placed on top
      } else if (!this.IsOffer && otherProduct.IsOffer) {
        return 1;
      }
      return this.ProductAmount.CompareTo(otherProduct.ProductAmount);
  }
}
