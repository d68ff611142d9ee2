/*
 * Screen that offers two purchasable companion kittens, showing each one either as adopted or as a
 * buy button priced from the shared store. Start disables both buttons, subscribes seven store
 * events and sets adopted or buy visibility from the player's kittens. It then either connects the
 * store or calls Reload at once. The store callbacks close the activity indicator, and the
 * connect, completed-purchase and restore callbacks also call Reload to re-read ownership and
 * prices. OnDestroy removes the same seven handlers, so each += in Start needs a matching -=
 * there.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BKChooseTeamVC : BFUIViewController
{
    /// <summary>
    /// Product identifier passed both to BuyProduct and to ProductWithId; Reload reads this
    /// kitten's price through the same string.
    /// </summary>
    private const string KCat2ProductCode = "com.bf.bk.cat.22";
    private const string KCat3ProductCode = "com.bf.bk.cat.40";

    /// <summary>
    /// Shorthand for the shared store instance; every subscription and purchase request goes
    /// through it.
    /// </summary>
    private BKStore Store
    {
        get
        {
            return BKStore.Instance;
        }
    }

    [SerializeField]
    private Button BuyCat2Button;
    [SerializeField]
    private Button BuyCat3Button;
    [SerializeField]
    private Text BuyCat2ButtonLabel;
    [SerializeField]
    private Text BuyCat3ButtonLabel;
    [SerializeField]
    private GameObject ErrorIV;

    [SerializeField]
    private GameObject CompanionsLabel;
    [SerializeField]
    private GameObject NoThanksLabel;

    [SerializeField]
    private GameObject Cat2Adopted;
    [SerializeField]
    private GameObject Cat3Adopted;


    protected override void Start()
    {
        base.Start();

        // Buttons stay disabled until Reload finds the product in an online store, so taps before
        // prices load do nothing.
        this.BuyCat2Button.interactable = false;
        this.BuyCat3Button.interactable = false;

        this.Store.OnStoreDidConnect += this.HandleOnStoreDidConnect;
        this.Store.OnStoreWillBuyProduct += this.HandleOnStoreWillBuyProduct;
        this.Store.OnStoreDidCancelPurchase += this.HandleOnStoreDidCancelPurchase;
        this.Store.OnStoreDidFailPurchase += this.HandleOnStoreDidFailPurchase;
        this.Store.OnStoreDidCompletePurchase += this.HandleOnStoreDidCompletePurchase;
        this.Store.OnStoreDidRestoreTransactions += this.HandleOnStoreDidRestoreTransactions;
        this.Store.OnStoreDidNotRestoreTransactions += this.HandleOnStoreDidNotRestoreTransactions;

        // An owned kind hides the buy button and leaves the adopted marker shown; an unowned kind
        // hides the marker, so only one of the pair stays visible.
        if (BFSingleton<BKPlayer>.Instance.HasAKittenOfKind(BFGameObjectDef.DefinitionWithCode<BKKittenDef>(24u)))
        {
            BuyCat2Button.gameObject.SetActive(false);
        }
        else
        {
            Cat2Adopted.SetActive(false);
        }

        if (BFSingleton<BKPlayer>.Instance.HasAKittenOfKind(BFGameObjectDef.DefinitionWithCode<BKKittenDef>(40u)))
        {
            BuyCat3Button.gameObject.SetActive(false);
        }
        else
        {
            Cat3Adopted.SetActive(false);
        }

        // With both kittens owned there is nothing left to offer, so the companions and no-thanks
        // labels are hidden.
        if (Cat2Adopted.activeSelf && Cat3Adopted.activeSelf)
        {
            CompanionsLabel.SetActive(false);
            NoThanksLabel.SetActive(false);
        }


        // Offline, the view waits for OnStoreDidConnect, whose handler runs Reload; online, Reload
        // runs now.
        if (!this.Store.IsOnline)
        {
            this.Store.Connect();
        }
        else
        {
            this.Reload();
        }
    }

    /// <summary>
    /// Removes exactly the handlers added in Start; a handler left on the shared store would still
    /// run after this view is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        this.Store.OnStoreDidConnect -= this.HandleOnStoreDidConnect;
        this.Store.OnStoreWillBuyProduct -= this.HandleOnStoreWillBuyProduct;
        this.Store.OnStoreDidCancelPurchase -= this.HandleOnStoreDidCancelPurchase;
        this.Store.OnStoreDidFailPurchase -= this.HandleOnStoreDidFailPurchase;
        this.Store.OnStoreDidCompletePurchase -= this.HandleOnStoreDidCompletePurchase;
        this.Store.OnStoreDidRestoreTransactions -= this.HandleOnStoreDidRestoreTransactions;
        this.Store.OnStoreDidNotRestoreTransactions -= this.HandleOnStoreDidNotRestoreTransactions;
    }

    /// <summary>
    /// A purchase is requested only while online, and offline taps are ignored with no feedback;
    /// results arrive through the store event handlers below.
    /// </summary>
    public void BuyCat2()
    {
        if (this.Store.IsOnline)
        {
            this.Store.BuyProduct(KCat2ProductCode);
        }
    }

    public void BuyCat3()
    {
        if (this.Store.IsOnline)
        {
            this.Store.BuyProduct(KCat3ProductCode);
        }
    }

    /// <summary>
    /// Closing forward marks the initial team selection as finished on the player before the view
    /// closes.
    /// </summary>
    public override void Close()
    {
        BFSingleton<BKPlayer>.Instance.FinishInitialTeamSelection();
        base.Close();
    }

	/// <summary>
	/// Going back undoes the gender choice and closes without finishing team selection, unlike
	/// Close.
	/// </summary>
	public void GoBack()
	{
		BFSingleton<BKPlayer>.Instance.UnselectGender();
		base.Close();
	}

    public void RestorePurchases()
    {
		// The indicator is opened before the restore starts and is closed by whichever restore
		// handler fires.
		BFSingleton<BKScenesController>.Instance.OpenActivityIndicator(Language.Get("kRestoringPurchases"), 30, Language.Get("kMessageTiredOfWaiting"), Language.Get("kButtonSkip"), Language.Get("kButtonSkipFormat"), null);
        this.Store.RestoreTransactions();
    }

    /// <summary>
    /// Unlike Start, this also turns the adopted markers back on, so it can show a purchase or
    /// restore made while the view is open.
    /// </summary>
    private void Reload()
    {
        if (BFSingleton<BKPlayer>.Instance.HasAKittenOfKind(BFGameObjectDef.DefinitionWithCode<BKKittenDef>(24u)))
        {
            BuyCat2Button.gameObject.SetActive(false);
            Cat2Adopted.SetActive(true);
        }
        else
        {
            Cat2Adopted.SetActive(false);
        }

        if (BFSingleton<BKPlayer>.Instance.HasAKittenOfKind(BFGameObjectDef.DefinitionWithCode<BKKittenDef>(40u)))
        {
            BuyCat3Button.gameObject.SetActive(false);
            Cat3Adopted.SetActive(true);
        }
        else
        {
            Cat3Adopted.SetActive(false);
        }

        if (Cat2Adopted.activeSelf && Cat3Adopted.activeSelf)
        {
            CompanionsLabel.SetActive(false);
            NoThanksLabel.SetActive(false);
        }

        // A button becomes interactable only when the online store returns its product; a null
        // product leaves that button disabled and its label unchanged.
        if (this.Store.IsOnline)
        {
            this.ErrorIV.SetActive(false);
            BKStoreProduct cat2Product = this.Store.ProductWithId(KCat2ProductCode);
            BKStoreProduct cat3Product = this.Store.ProductWithId(KCat3ProductCode);
            if (cat2Product != null)
            {
                this.BuyCat2Button.interactable = true;
                this.BuyCat2ButtonLabel.text = cat2Product.PriceString;
            }
            if (cat3Product != null)
            {
                this.BuyCat3Button.interactable = true;
                this.BuyCat3ButtonLabel.text = cat3Product.PriceString;
            }
        }
        else
        {
            // Offline shows the error view and leaves buttons and prices as they were.
            this.ErrorIV.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the same restore-complete message as a successful restore but does not call Reload.
    /// </summary>
    private void HandleOnStoreDidNotRestoreTransactions()
    {
        BFSingleton<BKScenesController>.Instance.CloseActivityIndicator();
		BFSingleton<BKScenesController>.Instance.ShowPopup(Language.Get("kStoreTitle"), Language.Get("kMessageRestoreComplete"), null, null);
    }

    private void HandleOnStoreDidRestoreTransactions()
    {
        BFSingleton<BKScenesController>.Instance.CloseActivityIndicator();
        this.Reload();
		BFSingleton<BKScenesController>.Instance.ShowPopup(Language.Get("kStoreTitle"), Language.Get("kMessageRestoreComplete"), null, null);

    }

    /// <summary>
    /// The skip callback handed to the indicator only shows a popup; the product's Title is
    /// formatted into the indicator text.
    /// </summary>
    private void HandleOnStoreWillBuyProduct(BKStoreProduct p)
    {
        Action skip = delegate ()
        {
			BFSingleton<BKScenesController>.Instance.ShowPopup(Language.Get("kStoreTitle"), Language.Get("kMessageCanCancel"), null, null);
        };
		BFSingleton<BKScenesController>.Instance.OpenActivityIndicator(string.Format(Language.Get("kPurchasingProduct"), p.Title), 30, Language.Get("kMessageTiredOfWaiting"), Language.Get("kButtonSkip"), Language.Get("kButtonSkipFormat"), skip);
    }

    private void HandleOnStoreDidConnect()
    {
        BFSingleton<BKScenesController>.Instance.CloseActivityIndicator();
        this.Reload();
    }

    /// <summary>
    /// A completed purchase re-runs Reload so ownership is read again from the player and the view
    /// updated.
    /// </summary>
    private void HandleOnStoreDidCompletePurchase(BKStoreProduct obj, string txId)
    {
        BFSingleton<BKScenesController>.Instance.CloseActivityIndicator();
        this.Reload();
    }

    /// <summary>
    /// Failure and cancel only dismiss the indicator; buttons and labels keep their state.
    /// </summary>
    private void HandleOnStoreDidFailPurchase(BKStoreProduct obj)
    {
        BFSingleton<BKScenesController>.Instance.CloseActivityIndicator();
    }

    private void HandleOnStoreDidCancelPurchase(BKStoreProduct obj)
    {
        BFSingleton<BKScenesController>.Instance.CloseActivityIndicator();
    }

}
