using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using BFObjectExtensions;

// The maker's store over the billing service (Unibill). Its products come from the product
// catalogue (Resources/StoreProducts, a JSON list of product entries), each made by
// CreateProductFromDictionary. Connect initialises the billing service with the catalogue's ids;
// the products it knows are completed with its item, the others marked unavailable. A purchase is
// made with a new developer payload, which the answer must carry back to be accepted. Subclasses
// keep the payloads (Generate/VerifyDeveloperPayload) and finish a purchase once it is credited.
public abstract class BFStore<T> where T : BFUnibillStoreProduct
{
	public event Action OnStoreDidConnect;
	public event Action<T> OnStoreWillBuyProduct;
	public event Action<T> OnStoreDidCancelPurchase;
	public event Action<T> OnStoreDidFailPurchase;
	public event Action<T, string> OnStoreDidCompletePurchase;
	public event Action OnStoreDidRestoreTransactions;
	public event Action OnStoreDidNotRestoreTransactions;

	public BFStore()
	{
		TextAsset catalogue = (TextAsset)Resources.Load("StoreProducts", typeof(TextAsset));
		Products = ((List<object>)Json.Deserialize(catalogue.text)).ConvertAll(entry => CreateProductFromDictionary((Dictionary<string, object>)entry));
	}

	public List<T> Products { get; private set; }

	public bool IsOnline { get; private set; }

	public void Connect()
	{
		Unibiller.Initialise(Products.ConvertAll(product => product.ProductId).ToArray(), HandleBillerReady);
	}

	private void HandleBillerReady(bool success)
	{
		IsOnline = success;
		foreach (T product in Products)
		{
			PurchasableItem item = success ? Unibiller.GetPurchasableItemById(product.ProductId) : null;
			if (item != null)
			{
				CompleteProductUsingUnibillInfo(product, item);
			}
			else
			{
				MarkProductAsUnavailable(product);
			}
		}
		this.Notify(OnStoreDidConnect);
	}

	public T ProductWithId(string productId)
	{
		return Products.Find(product => product.ProductId == productId);
	}

	public void BuyProduct(string productId)
	{
		T product = ProductWithId(productId);
		this.Notify(OnStoreWillBuyProduct, product);
		Unibiller.InitiatePurchase(product.UnibillItem, GenerateNewDeveloperPayload(productId), HandlePurchaseComplete, HandlePurchaseFailed, HandlePurchaseCancelled);
	}

	private void HandlePurchaseComplete(PurchasableItem item, string transactionId, string payload)
	{
		if (!VerifyDeveloperPayload(payload))
		{
			HandlePurchaseFailed(item);
			return;
		}
		T product = ProductWithId(item.Id);
		CompleteProductUsingUnibillInfo(product, item);
		if (OnStoreDidCompletePurchase != null)
		{
			OnStoreDidCompletePurchase(product, transactionId);
		}
	}

	private void HandlePurchaseFailed(PurchasableItem item)
	{
		this.Notify(OnStoreDidFailPurchase, ProductWithId(item.Id));
	}

	private void HandlePurchaseCancelled(PurchasableItem item)
	{
		this.Notify(OnStoreDidCancelPurchase, ProductWithId(item.Id));
	}

	public void RestoreTransactions()
	{
		Unibiller.RestoreTransactions(HandleTransactionsRestored);
	}

	private void HandleTransactionsRestored(bool success)
	{
		this.Notify(success ? OnStoreDidRestoreTransactions : OnStoreDidNotRestoreTransactions);
	}

	public abstract void FinishPurchaseForProductWithId(string productId);

	protected abstract T CreateProductFromDictionary(Dictionary<string, object> dict);

	protected abstract void MarkProductAsUnavailable(T product);

	protected abstract void CompleteProductUsingUnibillInfo(T product, PurchasableItem purchasableItem);

	protected abstract string GenerateNewDeveloperPayload(string productId);

	protected abstract bool VerifyDeveloperPayload(string payload);
}
