using System;
using System.Collections.Generic;

// A product of the maker's store: read from an entry of the product catalogue (StoreProducts), or
// made from a billing item. Entry keys: "id", "type" (the resource it gives, or "cat"), "amount",
// "title", "price", "priceString" and, for a product that gives a game object, "gameObjectCode"
// (the code of its definition).
public class BFUnibillStoreProduct
{
	public BFUnibillStoreProduct(Dictionary<string, object> dict)
	{
		ProductId = (string)dict["id"];
		ProductType = (string)dict["type"];
		ProductAmount = Convert.ToInt32(dict["amount"]);
		Title = (string)dict["title"];
		Price = Convert.ToDecimal(dict["price"]);
		PriceString = (string)dict["priceString"];
		if (dict.ContainsKey("gameObjectCode"))
		{
			IsGameObjectProduct = true;
			GameObjectCode = Convert.ToUInt32(dict["gameObjectCode"]);
		}
	}

	public BFUnibillStoreProduct(PurchasableItem item)
	{
		UnibillItem = item;
		ProductId = item.Id;
	}

	public PurchasableItem UnibillItem { get; set; }

	public string ProductId { get; private set; }

	public string ProductType { get; private set; }

	public int ProductAmount { get; private set; }

	public string Title { get; private set; }

	public decimal Price { get; private set; }

	public string PriceString { get; private set; }

	public bool IsGameObjectProduct { get; private set; }

	public uint GameObjectCode { get; private set; }
}
