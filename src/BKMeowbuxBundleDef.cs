/*
 * A currency bundle definition read from JSON, holding a type, an amount and a price. Its
 * localized name is looked up by the definition's Code, and bundles sort by amount.
 */
using System;
using UnityEngine;

public class BKMeowbuxBundleDef : BFGameObjectDef, IComparable
{
    public const string KTypeKey   	= "type";
	public const string KAmountKey 	= "amount";
	public const string KPriceKey  	= "price";
    
    public BKMeowbuxBundleDef(JSON dict) : base(dict)
    {
        Type   = dict.ToString(KTypeKey);
        Amount = (uint)dict.ToInt(KAmountKey);
        Price  = (uint)dict.ToInt(KPriceKey);
    }
    
	public string Type { get; private set; }
	public uint Amount { get; private set; }
	public uint Price { get; private set; }

    public string Name
    {
        // The localization key is built from Code, so Code 3 looks up "kProduct_3".
        get { return Language.Get(string.Format("kProduct_{0}", Code)); }
    }

	public override string ToString ()
	{
		return string.Format("[BKMeowbuxBundleDef: Type={0}, Amount={1}, Price={2}]", 
		                     Type, Amount, Price);
	}

    #region IComparable implementation
    public int CompareTo(object obj)
    {
        // A null argument sorts before this bundle; otherwise bundles are ordered by ascending
        // Amount.
        if(obj == null) return 1;

        BKMeowbuxBundleDef othDef = obj as BKMeowbuxBundleDef;
        return Amount.CompareTo(othDef.Amount);
    }
    #endregion
}
