using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

// The maker's store over the billing service (Unibill). Its products come from the product
// catalogue (Resources/StoreProducts, a JSON list of product entries), each made by
// CreateProductFromDictionary. Connect initialises the billing service with the catalogue's ids;
// the products it knows are completed with its item, the others marked unavailable. A purchase is
// made with a new developer payload, which the answer must carry back to be accepted. Subclasses
// keep the payloads (Generate/VerifyDeveloperPayload) and finish a purchase once it is credited.
public class BFStore<T> where T : BFUnibillStoreProduct {
	private const string kProductsFileName = "StoreProducts";

	public event Action OnStoreDidConnect;
	public event Action<T> OnStoreWillBuyProduct;
	public event Action<T> OnStoreDidCancelPurchase;
	public event Action<T> OnStoreDidFailPurchase;
	public event Action<T, string> OnStoreDidCompletePurchase;
	public event Action OnStoreDidRestoreTransactions;
	public event Action OnStoreDidNotRestoreTransactions;

	public BFStore() {
		Products = new List<T>();
		TextAsset catalogue = (TextAsset)Resources.Load(kProductsFileName, typeof(TextAsset));
		List<object> entries = (List<object>)Json.Deserialize(catalogue.text);
		foreach (object entry in entries) {
			Products.Add(CreateProductFromDictionary((Dictionary<string, object>)entry));
		}
	}

	public List<T> Products { get; private set; }

	public bool IsOnline { get; private set; }

	public void Connect() {
		string[] productIds = new string[Products.Count];
		for (int i = 0; i < Products.Count; i++) {
			productIds[i] = Products[i].ProductId;
		}
		Unibiller.Initialise(productIds, HandleBillerReady);
	}

	private void HandleBillerReady(bool success) {
		IsOnline = success;
		foreach (T product in Products) {
			PurchasableItem item = success ? Unibiller.GetPurchasableItemById(product.ProductId) : null;
			if (item != null) {
				CompleteProductUsingUnibillInfo(product, item);
			} else {
				MarkProductAsUnavailable(product);
			}
		}
		if (OnStoreDidConnect != null) {
			OnStoreDidConnect();
		}
	}

	public T ProductWithId(string productId) {
		foreach (T product in Products) {
			if (product.ProductId.Equals(productId)) {
				return product;
			}
		}
		return null;
	}

	public void BuyProduct(string productId) {
		T product = ProductWithId(productId);
		if (OnStoreWillBuyProduct != null) {
			OnStoreWillBuyProduct(product);
		}
		string payload = GenerateNewDeveloperPayload(productId);
		Unibiller.InitiatePurchase(product.UnibillItem, payload, HandlePurchaseComplete, HandlePurchaseFailed, HandlePurchaseCancelled);
	}

	private void HandlePurchaseComplete(PurchasableItem item, string transactionId, string payload) {
		T product = ProductWithId(item.Id);
		if (!VerifyDeveloperPayload(payload)) {
			HandlePurchaseFailed(item);
			return;
		}
		CompleteProductUsingUnibillInfo(product, item);
		if (OnStoreDidCompletePurchase != null) {
			OnStoreDidCompletePurchase(product, transactionId);
		}
	}

	private void HandlePurchaseFailed(PurchasableItem item) {
		T product = ProductWithId(item.Id);
		if (OnStoreDidFailPurchase != null) {
			OnStoreDidFailPurchase(product);
		}
	}

	private void HandlePurchaseCancelled(PurchasableItem item) {
		T product = ProductWithId(item.Id);
		if (OnStoreDidCancelPurchase != null) {
			OnStoreDidCancelPurchase(product);
		}
	}

	public void RestoreTransactions() {
		Unibiller.RestoreTransactions(HandleTransactionsRestored);
	}

	private void HandleTransactionsRestored(bool success) {
		if (success) {
			if (OnStoreDidRestoreTransactions != null) {
				OnStoreDidRestoreTransactions();
			}
		} else {
			if (OnStoreDidNotRestoreTransactions != null) {
				OnStoreDidNotRestoreTransactions();
			}
		}
	}

	public virtual void FinishPurchaseForProductWithId(string productId) {
	}

	protected virtual T CreateProductFromDictionary(Dictionary<string, object> dict) {
		return (T)Activator.CreateInstance(typeof(T), dict);
	}

	protected virtual void MarkProductAsUnavailable(T product) {
	}

	protected virtual void CompleteProductUsingUnibillInfo(T product, PurchasableItem purchasableItem) {
		product.UnibillItem = purchasableItem;
	}

	protected virtual string GenerateNewDeveloperPayload(string productId) {
		return Guid.NewGuid().ToString();
	}

	protected virtual bool VerifyDeveloperPayload(string payload) {
		return true;
	}
}
