/*
 * Runs the store screen, which combines section buttons, a Tacticsoft table view that this
 * controller feeds, and handlers for BKStore purchase and restore events. Each Filter method sets
 * CurrentSection and calls Reload. Reload builds one of four item lists, leaves the others null
 * and reloads the table; the row-count and cell callbacks then use the list that is non-null.
 * Store, player, Chartboost and AdColony events are subscribed in Start and removed in OnDestroy.
 * Activity indicators opened for loading, buying or restoring are closed by the matching store
 * event handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using coa4u;

/// <summary>
/// Lets a store cell ask its controller to rebuild the visible list, which a cell does when an
/// offer countdown reaches zero.
/// </summary>
public interface IBKStoreCellDelegate
{
    void Reload();
}

public class BKStoreVC : BFUIViewController, IBKStoreCellDelegate, Tacticsoft.ITableViewDataSource
{
    /// <summary>
    /// The data source is assigned and every handler subscribed before the first Reload at the end,
    /// so store events and table callbacks all reach this controller.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        this.ItemsTableView.dataSource = this;
        this.Store.OnStoreDidConnect += HandleOnStoreDidConnect;
        this.Store.OnStoreWillBuyProduct += HandleOnStoreWillBuyProduct;
        this.Store.OnStoreDidCancelPurchase += HandleOnStoreDidCancelPurchase;
        this.Store.OnStoreDidFailPurchase += HandleOnStoreDidFailPurchase;
        this.Store.OnStoreDidCompletePurchase += HandleOnStoreDidCompletePurchase;
        this.Store.OnStoreDidRestoreTransactions += HandleOnStoreDidRestoreTransactions;
        this.Store.OnStoreDidNotRestoreTransactions += HandleOnStoreDidNotRestoreTransactions;

        // Once the store connects, HandleOnStoreDidConnect closes any indicator and reloads, so a
        // section waiting on products fills in then.
        if (!this.Store.IsOnline)
        {
            this.Store.Connect();
        }

        BFSingleton<BKPlayer>.Instance.Resources.OnResourceChanged += HandleOnResourceChanged;
        BFSingleton<BKPlayer>.Instance.OnPlayerCompletedSpecialOffer += HandleOnPlayerCompletedSpecialOffer;
        BFSingleton<BKChartboostDelegate>.Instance.OnChartboostDidCacheMoreApps += HandleOnChartboostDidCacheMoreApps;
        BFSingleton<BKAdColonyDelegate>.Instance.OnAdColonyAvailabilityChanged += HandleOnAdColonyAvailabilityChanged;
        this.Reload();
    }

    /// <summary>
    /// Rebuilds the special-offer list only while that section is open; other sections ignore this
    /// event.
    /// </summary>
    private void HandleOnAdColonyAvailabilityChanged()
    {
        if(CurrentSection == BKStoreSection.kStoreSectionSpecialOffers)
        {
            this.FilterSpecialOffers();
        }
    }

    /// <summary>
    /// Same rule as the AdColony handler, applied when Chartboost caches more apps.
    /// </summary>
    private void HandleOnChartboostDidCacheMoreApps()
    {
        if(CurrentSection == BKStoreSection.kStoreSectionSpecialOffers)
        {
            this.FilterSpecialOffers();
        }
    }
    /// <summary>
    /// Removes every subscription made in Start, so the store and player singletons keep no
    /// handlers of a destroyed view.
    /// </summary>
    private void OnDestroy()
    {
        this.Store.OnStoreDidConnect -= HandleOnStoreDidConnect;
        this.Store.OnStoreWillBuyProduct -= HandleOnStoreWillBuyProduct;
        this.Store.OnStoreDidCancelPurchase -= HandleOnStoreDidCancelPurchase;
        this.Store.OnStoreDidFailPurchase -= HandleOnStoreDidFailPurchase;
        this.Store.OnStoreDidCompletePurchase -= HandleOnStoreDidCompletePurchase;
        this.Store.OnStoreDidRestoreTransactions -= HandleOnStoreDidRestoreTransactions;
        this.Store.OnStoreDidNotRestoreTransactions -= HandleOnStoreDidNotRestoreTransactions;
        BFSingleton<BKPlayer>.Instance.Resources.OnResourceChanged -= HandleOnResourceChanged;
        BFSingleton<BKPlayer>.Instance.OnPlayerCompletedSpecialOffer -= HandleOnPlayerCompletedSpecialOffer;
        BFSingleton<BKChartboostDelegate>.Instance.OnChartboostDidCacheMoreApps -= HandleOnChartboostDidCacheMoreApps;
        BFSingleton<BKAdColonyDelegate>.Instance.OnAdColonyAvailabilityChanged -= HandleOnAdColonyAvailabilityChanged;
    }

    /// <summary>
    /// Every row uses the prefab's rect height, so all rows are the same size.
    /// </summary>
    private float CellHeight
    {
        get
        {
            return ((RectTransform)this.CellPrefab.transform).rect.height;
        }
    }

    private void HandleOnPlayerCompletedSpecialOffer()
    {
        this.Reload();
    }

    /// <summary>
    /// Animates a header icon only when a resource goes up; a drop, such as value 80 after oldValue
    /// 100, does nothing. Resource names are matched exactly against the four strings below.
    /// </summary>
    private void HandleOnResourceChanged(string resourceName, int value, int oldValue)
    {
        if (oldValue < value)
        {
            BKSprite icon = null;
            if (resourceName.Equals("flour"))
            {
                icon = this.FlourIcon;
            }
            if (resourceName.Equals("captureBread"))
            {
                icon = this.BreadIcon;
            }
            if (resourceName.Equals("meowbux"))
            {
                icon = this.MeowbuxIcon;
            }
            if (resourceName.Equals("food"))
            {
                icon = this.FoodIcon;
            }

            AnimateResourceIcon(icon);
        }
    }

    [SerializeField]
    private Tacticsoft.TableView ItemsTableView;

    [SerializeField]
    private BKStoreCell CellPrefab;

    [SerializeField]
    private BFUIButton FoodButton;

    [SerializeField]
    private BFUIButton FlourButton;

    [SerializeField]
    private BFUIButton MoneyButton;

    [SerializeField]
    private BFUIButton BoostButton;

    [SerializeField]
    private BFUIButton BreadButton;

    [SerializeField]
    private BFUIButton SpecialOfferButton;

    [SerializeField]
    private BKSprite FoodIcon;

    [SerializeField]
    private BKSprite FlourIcon;

    [SerializeField]
    private BKSprite MeowbuxIcon;

    [SerializeField]
    private BKSprite BreadIcon;

    /// <summary>
    /// Defaults to 0, which names no enum member; Reload then shows the meowbux-type bundle list
    /// with every section button dimmed.
    /// </summary>
    public BKStoreSection CurrentSection { get; set; }

    private BKStore Store
    {
        get
        {
            return BKStore.Instance;
        }
    }

    /// <summary>
    /// Values start at 1, so the enum's default of 0 is outside this list.
    /// </summary>
    public enum BKStoreSection
    {
        kStoreSectionFood = 1,
        kStoreSectionMeowbux = 2,
        kStoreSectionFlour = 3,
        kStoreSectionCaptureBread = 4,
        kStoreSectionSpecialOffers = 5,
        kStoreSectionBoost = 6,
    };

    private void OpenSection(BKStoreSection section)
    {
        CurrentSection = section;
        this.Reload();
    }

    /// <summary>
    /// Rebuilds the list for CurrentSection. The switch only supplies the resource type for the
    /// bundle branch. The Meowbux section instead lists real-money products from the store, and
    /// special offers and boosts come from their own sources.
    /// </summary>
    public void Reload()
    {

        bool food = CurrentSection == BKStoreSection.kStoreSectionFood;
        bool flour = CurrentSection == BKStoreSection.kStoreSectionFlour;
        bool money = CurrentSection == BKStoreSection.kStoreSectionMeowbux;
        bool bread = CurrentSection == BKStoreSection.kStoreSectionCaptureBread;
        bool specialOffer = CurrentSection == BKStoreSection.kStoreSectionSpecialOffers;
        bool boost = CurrentSection == BKStoreSection.kStoreSectionBoost;

        string type;

        switch (CurrentSection)
        {
            case BKStoreSection.kStoreSectionCaptureBread:
                type = "captureBread";
                break;
            case BKStoreSection.kStoreSectionMeowbux:
                type = "meowbux";
                break;
            case BKStoreSection.kStoreSectionFood:
                type = "food";
                break;
            case BKStoreSection.kStoreSectionFlour:
                type = "flour";
                break;
            default:
                type = "meowbux";
                break;
        }

        // The selected section's button is fully opaque and the rest are dimmed to half.
        FoodButton.Opacity = food ? 1f : 0.5f;
        FlourButton.Opacity = flour ? 1f : 0.5f;
        MoneyButton.Opacity = money ? 1f : 0.5f;
        BoostButton.Opacity = boost ? 1f : 0.5f;
        BreadButton.Opacity = bread ? 1f : 0.5f;
        SpecialOfferButton.Opacity = specialOffer ? 1f : 0.5f;

        // All four lists are cleared first, because the row-count and cell callbacks tell the
        // sections apart by which list is non-null.
        MeowbuxProducts = null;
        Products = null;
        SpecialOffers = null;
        Boosts = null;

        if (money)
        {
            this.BuildIAPProductsArray();
        }
        else if (specialOffer)
        {
            this.BuildSpecialOffersArray();
        }
        else if (boost)
        {
            this.BuildBoostsArray();
        }
        else
        {
            this.BuildMeowbuxProductsArrayWithResourceType(type);
        }
        ItemsTableView.ReloadData();
    }

    /// <summary>
    /// Reload assigns at most one of these; the rest stay null.
    /// </summary>
    List<BKMeowbuxBundleDef> MeowbuxProducts;
    List<BKStoreProduct> Products;
    List<BKSpecialOffer> SpecialOffers;
    List<BKBoost> Boosts;

    /// <summary>
    /// Pulses the icon. Each cycle grows it 1.5 times and then shrinks it by 0.6666667, roughly
    /// back to its size, over 0.3 seconds, so six cycles take 1.8 seconds. Stopping earlier actions
    /// and first scaling to 1 keep an interrupted pulse from leaving the icon enlarged.
    /// </summary>
    private void AnimateResourceIcon(BKSprite icon)
    {
        var scaleUp = new ActionScaleBy(new Vector2(1.5f, 1.5f), 0.15f);
        var scaleDown = new ActionScaleBy(new Vector2(0.6666667f, 0.6666667f), 0.15f);
        var sequence = new ActionSequence(scaleUp, scaleDown);
        var repeat = new ActionRepeat(sequence, 6);

        icon.StopAllActions();
        icon.AttachAction(new ActionScaleTo(new Vector2(1, 1), 0));
        icon.AttachAction(repeat);
        icon.AttachAction(new ActionScaleTo(new Vector2(1, 1), 0));
    }

    /// <summary>
    /// Lists real-money meowbux products. Regular ones need IsAvailable and not IsOffer, and the
    /// three timed offers are listed only while the player's remaining time for them is above zero.
    /// Products is assigned a new empty list first, so the row count stays valid while the store is
    /// still loading.
    /// </summary>
    private void BuildIAPProductsArray()
    {
        this.Products = new List<BKStoreProduct>();
        if (BFNetwork.IsInternetAvailable)
        {
            if (this.Store.IsOnline && this.Store.Products.Count > 0)
            {
                foreach (BKStoreProduct product in this.Store.Products)
                {
                    if (product.ProductType.Equals("meowbux"))
                    {
                        if (product.IsAvailable && (!product.IsOffer))
                        {
                            this.Products.Add(product);
                        }
                        else if ((product.ProductId.Equals("com.bf.bk.meowbux.bundle.offer1") && BFSingleton<BKPlayer>.Instance.Offer1RemainingTime > 0) ||
                            (product.ProductId.Equals("com.bf.bk.meowbux.bundle.offer2") && BFSingleton<BKPlayer>.Instance.Offer2RemainingTime > 0) ||
                            (product.ProductId.Equals("com.bf.bk.meowbux.bundle.offer3") && BFSingleton<BKPlayer>.Instance.Offer3RemainingTime > 0))
                        {
                            this.Products.Add(product);
                        }
                    }
                }
                this.Products.Sort();
            }
            else
            {
                // The store is not ready, so a loading indicator opens with a timeout argument of
                // 30. Skipping falls back to the food section, and on success
                // HandleOnStoreDidConnect closes the indicator and reloads.
                Action timeoutCallback = () =>
                {
                    this.FilterFood();
                };
                BFSingleton<BKScenesController>.Instance.OpenActivityIndicator(Language.Get("kLoadingProducts"), 30, Language.Get("kMessageTiredOfWaiting"), Language.Get("kButtonSkip"), Language.Get("kButtonSkipFormat"), timeoutCallback);
            }
        }
        else
        {
            // Without internet the product list stays empty and the no-internet popup is shown.
            BFSingleton<BKScenesController>.Instance.ShowNoInternetPopup();
        }
    }

    /// <summary>
    /// Collects every bundle definition whose Type equals the given string and sorts the result by
    /// the definition's own CompareTo; an unmatched type gives an empty list.
    /// </summary>
    private void BuildMeowbuxProductsArrayWithResourceType(string resourceType)
    {
        MeowbuxProducts = new List<BKMeowbuxBundleDef>();

        foreach (BKMeowbuxBundleDef bundle in BFGameObjectDef.AllDefinitions<BKMeowbuxBundleDef>())
        {
            if (bundle.Type.Equals(resourceType))
            {
                MeowbuxProducts.Add(bundle);
            }
        }
        MeowbuxProducts.Sort((BKMeowbuxBundleDef b1, BKMeowbuxBundleDef b2) => { return b1.CompareTo(b2); });
    }

    private void BuildSpecialOffersArray()
    {
        // Takes the player's list with no filtering; a null list is counted as 0 rows.
        SpecialOffers = BFSingleton<BKPlayer>.Instance.SpecialOffers;
    }

    private void BuildBoostsArray()
    {
        // Lists every boost; BKStoreCell.BuyItem decides whether one can be bought.
        Boosts = BKBoost.AllBoosts;
    }

    /// <summary>
    /// A failed restore and a successful one both close the indicator and show the same completion
    /// message.
    /// </summary>
    private void HandleOnStoreDidNotRestoreTransactions()
    {
        BFSingleton<BKScenesController>.Instance.CloseActivityIndicator();
        BFSingleton<BKScenesController>.Instance.ShowPopup(Language.Get("kStoreTitle"), Language.Get("kMessageRestoreComplete"));
    }

    private void HandleOnStoreDidRestoreTransactions()
    {
        BFSingleton<BKScenesController>.Instance.CloseActivityIndicator();
        BFSingleton<BKScenesController>.Instance.ShowPopup(Language.Get("kStoreTitle"), Language.Get("kMessageRestoreComplete"));
    }

    /// <summary>
    /// Opens a purchase indicator titled with the product, with a timeout argument of 30. If it
    /// times out, the callback tells the player the purchase can be cancelled; the complete, fail
    /// or cancel handler closes the indicator.
    /// </summary>
    private void HandleOnStoreWillBuyProduct(BKStoreProduct p)
    {
        if(p.ProductId.Equals("com.bf.bk.subscription"))
        {
            if(!BFSingleton<BKPlayer>.Instance.VIPEnabled)
            {
                //To make the clock think they are already down, so the ui updates
                BFSingleton<BKPlayer>.Instance.VIPTimestamp = UnbiasedTime.Instance.Now().AddDays(-1);
            }
        }

        Action timeoutCallback = () =>
        {
            BFSingleton<BKScenesController>.Instance.ShowPopup(Language.Get("kStoreTitle"), Language.Get("kMessageCanCancel"));
        };
        BFSingleton<BKScenesController>.Instance.OpenActivityIndicator(string.Format(Language.Get("kPurchasingProduct"), p.Title), 30, Language.Get("kMessageTiredOfWaiting"), Language.Get("kButtonSkip"), Language.Get("kButtonSkipFormat"), timeoutCallback);
    }

    /// <summary>
    /// Closes the indicator opened by BuildIAPProductsArray and rebuilds the list now that
    /// Store.Products can be read.
    /// </summary>
    private void HandleOnStoreDidConnect()
    {
        BFSingleton<BKScenesController>.Instance.CloseActivityIndicator();
        this.Reload();
    }

    /// <summary>
    /// Purchase outcomes only close the indicator here; nothing is granted or reloaded by this
    /// view.
    /// </summary>
    private void HandleOnStoreDidCompletePurchase(BKStoreProduct obj, string txId)
    {
        BFSingleton<BKScenesController>.Instance.CloseActivityIndicator();
    }

    private void HandleOnStoreDidFailPurchase(BKStoreProduct obj)
    {
        BFSingleton<BKScenesController>.Instance.CloseActivityIndicator();
    }

    private void HandleOnStoreDidCancelPurchase(BKStoreProduct obj)
    {
        BFSingleton<BKScenesController>.Instance.CloseActivityIndicator();
    }

    /// <summary>
    /// MeowbuxProducts is checked first, and otherwise the section decides. The Meowbux section
    /// reads Products, which BuildIAPProductsArray always assigns.
    /// </summary>
    public int GetNumberOfRowsForTableView(Tacticsoft.TableView tableView)
    {
        if (MeowbuxProducts != null)
        {
            return MeowbuxProducts.Count;
        }
        else if (this.CurrentSection == BKStoreSection.kStoreSectionSpecialOffers)
        {
            return SpecialOffers != null ? SpecialOffers.Count : 0;
        }
        else if (this.CurrentSection == BKStoreSection.kStoreSectionBoost)
        {
            return Boosts != null ? Boosts.Count : 0;
        }
        else
        {
            return this.Products.Count;
        }
    }

    public float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        return this.CellHeight;
    }

    public Tacticsoft.TableViewCell GetCellForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        // Reuses a pooled cell when the table has one. Only a newly created cell gets the
        // delegate; reused cells already carry it from creation.
        BKStoreCell cell = tableView.GetReusableCell(CellPrefab.reuseIdentifier) as BKStoreCell;
        if (cell == null)
        {
            cell = GameObject.Instantiate(CellPrefab) as BKStoreCell;
            cell.Delegate = this;
        }


        // Picks the list by which one is non-null, matching the row count. A row past the end
        // leaves the cell showing whatever it held before.
        if(MeowbuxProducts != null)
        {
            if(MeowbuxProducts.Count > row)
            {
                cell.UpdateWithBundle(MeowbuxProducts[row]);
            }
        }
        else if(SpecialOffers != null)
        {
            if(SpecialOffers.Count > row)
            {
                cell.UpdateWithSpecialOffer(SpecialOffers[row]);
            }
        }
        else if(Boosts != null)
        {
            if(Boosts.Count > row)
            {
                cell.UpdateWithBoost(Boosts[row]);
            }
        }
        else
        {
            if (this.Products.Count > row)
            {
                cell.UpdateWithProduct(this.Products[row]);
            }
        }

        return cell;
    }


    public void OpenOfferwall()
    {
        BFSingleton<BKScenesController>.Instance.OpenOfferwall();
    }

    public void FilterFood()
    {
        this.CurrentSection = BKStoreSection.kStoreSectionFood;
        this.Reload();
    }

    public void FilterFlour()
    {
        this.CurrentSection = BKStoreSection.kStoreSectionFlour;
        this.Reload();
    }

    public void FilterMoney()
    {
        this.CurrentSection = BKStoreSection.kStoreSectionMeowbux;
        this.Reload();
    }

    public void FilterBread()
    {
        this.CurrentSection = BKStoreSection.kStoreSectionCaptureBread;
        this.Reload();
    }

    public void FilterSpecialOffers()
    {
        BFDebug.Trace();
        this.CurrentSection = BKStoreSection.kStoreSectionSpecialOffers;
        this.Reload();
    }

    public void FilterBoost()
    {
        this.CurrentSection = BKStoreSection.kStoreSectionBoost;
        this.Reload();
    }

    /// <summary>
    /// Opens an indicator with no timeout callback, then starts the restore; either restore handler
    /// closes it.
    /// </summary>
    public void RestorePurchases()
    {
        BFSingleton<BKScenesController>.Instance.OpenActivityIndicator(Language.Get("kRestoringPurchases"), 30, Language.Get("kMessageTiredOfWaiting"), Language.Get("kButtonSkip"), Language.Get("kButtonSkipFormat"), null);
        this.Store.RestoreTransactions();
    }
}
