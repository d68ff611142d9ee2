/*
 * Displays one row of the store table and handles its buy button. The store view calls
 * UpdateWithProduct, UpdateWithBundle, UpdateWithBoost or UpdateWithSpecialOffer for each row. The
 * first three store the shown item in Product, Bundle or Boost and clear the other two, and
 * BuyItem later branches on whichever one is set. Because the table reuses cell instances, every
 * update method first stops the offer countdown coroutine. Only UpdateWithProduct restarts it, and
 * only for timed offers; the countdown reads remaining time from the player singleton and calls
 * Delegate.Reload when it reaches zero.
 */
using System.Collections;
using UnityEngine;

public class BKStoreCell : Tacticsoft.TableViewCell
{
    /// <summary>
    /// After UpdateWithProduct, UpdateWithBundle or UpdateWithBoost, the matching one of these
    /// three holds the passed item and the other two are null; BuyItem relies on that to pick what
    /// to buy.
    /// </summary>
    private BKStoreProduct Product { get; set; }
    private BKMeowbuxBundleDef Bundle { get; set; }
    private BKBoost Boost { get; set; }
    /// <summary>
    /// Receives Reload when an offer countdown reaches zero; BKStoreVC assigns itself here when it
    /// instantiates a new cell.
    /// </summary>
    public IBKStoreCellDelegate Delegate { get; set; }
    private const string kStoreItemBG = "store_item_bg";
    private const string kStoreItemGoldBG = "store_item_gold_bg";

    [SerializeField]
    private BKSprite ProductImage;

    [SerializeField]
    private BKSprite MeowbuxImage;

    [SerializeField]
    private BKSprite BonusBg;

    [SerializeField]
    private BKSprite Background;

    [SerializeField]
    private BFUILabel TitleLabel;

    [SerializeField]
    private BFUILabel AmmountLabel;

    [SerializeField]
    private BFUILabel BonusLabel;

    [SerializeField]
    private BFUILabel AdsLabel;

    [SerializeField]
    private GameObject RegularContainer;

    [SerializeField]
    private GameObject SpecialOfferContainer;

    [SerializeField]
    private BKSpecialOfferStoreCell SpecialOfferStoreCell;

    [SerializeField]
    private BFUIButton ActionButton;

    /// <summary>
    /// Loops once per second until StopUpdateOfferTimer ends it, refreshing the countdown text for
    /// the current Product. UpdateWithProduct starts it by name, which is what lets the
    /// string-based StopCoroutine find it.
    /// </summary>
    IEnumerator UpdateOfferTimer()
    {
        while (true)
        {
            // Stays 0 for a product id that matches none of the three offers, so the label then
            // shows zero minutes and seconds and the zero branch below runs.
            int seconds = 0;
            if (Product.ProductId.Equals("com.bf.bk.Meowbux.bundle.offer1"))
            {
                seconds = BFSingleton<BKPlayer>.Instance.Offer1RemainingTime;
                BonusLabel.Text = Language.Get("kStoreOffer50Discount");
            }
            else if (Product.ProductId.Equals("com.bf.bk.Meowbux.bundle.offer2"))
            {
                seconds = BFSingleton<BKPlayer>.Instance.Offer2RemainingTime;
                BonusLabel.Text = Language.Get("kStoreOffer50Discount");
            }
            else if (Product.ProductId.Equals("com.bf.bk.Meowbux.bundle.offer3"))
            {
                seconds = BFSingleton<BKPlayer>.Instance.Offer3RemainingTime;
            }

            // Splits the remaining seconds into minutes and seconds for the format string: 125
            // seconds gives 2 and 5.
            AdsLabel.Text = string.Format(Language.Get("kStoreOfferTime"), seconds / 60, seconds % 60);

            // At zero the delegate rebuilds its lists from the current remaining times and reloads
            // the table.
            if (seconds == 0)
            {
                Delegate.Reload();
            }

            yield return new WaitForSeconds (1);
        }
    }

    /// <summary>
    /// Uses the string overload of StopCoroutine, which in Unity only stops coroutines that were
    /// started with the matching string overload of StartCoroutine.
    /// </summary>
    private void StopUpdateOfferTimer()
    {
        this.StopCoroutine ("UpdateOfferTimer");
    }

    /// <summary>
    /// Fills the cell for a real-money store product. The icon comes from the product type, with
    /// any type other than meowbux, food or flour showing bread. The bonus badge comes from a fixed
    /// table keyed by exact amount. Then one of three styles is applied: timed offer, subscription
    /// or regular.
    /// </summary>
    public void UpdateWithProduct(BKStoreProduct product)
    {
        Product = product;
        RegularContainer.SetActive(true);
        SpecialOfferContainer.SetActive(false);

        // Clears the other item kinds so BuyItem takes the real-money path.
        Bundle = null;
        Boost = null;
        MeowbuxImage.Visible = false;

        string type = product.ProductType;
        string spriteName = null;
        if (type.Equals("meowbux"))
        {
            spriteName = "icon_bux";
        }
        else if (type.Equals("food"))
        {
            spriteName = "icon_chow";
        }
        else if (type.Equals("flour"))
        {
            spriteName = "icon_flour";
        }
        else
        {
            spriteName = "icon_bread";
        }

        ProductImage.ReloadWithName(spriteName, null);
        ActionButton.Text = product.PriceString;
        AmmountLabel.Text = (string.Format ("x{0}", product.ProductAmount));

        TitleLabel.Text = Language.Get ("kProduct_Meowbux");
		
        int bonusBux = 0;

        // The bonus is looked up by exact amount: a product of 9600 gets a 600 bonus, while an
        // amount missing from the table, such as 9500, keeps 0 and hides the badge.
        switch (product.ProductAmount)
        {
            case 50000:
                bonusBux = 5000;
                break;
            case 19600:
                bonusBux = 1600;
                break;
            case 9600:
                bonusBux = 600;
                break;
            case 4700:
                bonusBux = 200;
                break;
            case 2300:
                bonusBux = 50;
                break;
        }

        AdsLabel.Visible = true;

        if (bonusBux > 0)
        {
            BonusLabel.Text = string.Format(Language.Get("kProductBonusBux"), bonusBux);
            BonusLabel.Visible = true;
            BonusBg.Visible = true;
        }
        else
        {
            BonusLabel.Visible = false;
            BonusBg.Visible = false;
        }

        // Stops any countdown left from the product this reused cell showed before, so at most one
        // timer runs per cell and only offers get one.
        this.StopUpdateOfferTimer();

        // Offer cells get the gold background and a countdown. For the first two offers the
        // discount text replaces the bonus text, but badge visibility stays as the bonus table set
        // it.
        if (Product.IsOffer)
        {
            Background.ReloadWithName(kStoreItemGoldBG);
            // Same id checks as UpdateOfferTimer; an id matching none leaves 0 seconds.
            int seconds = 0;
            if (Product.ProductId.Equals("com.bf.bk.Meowbux.bundle.offer1"))
            {
                seconds = (int)BFSingleton<BKPlayer>.Instance.Offer1RemainingTime;
                BonusLabel.Text = Language.Get("kStoreOffer50Discount");
            }
            else if (Product.ProductId.Equals("com.bf.bk.Meowbux.bundle.offer2"))
            {
                seconds = (int)BFSingleton<BKPlayer>.Instance.Offer2RemainingTime;
                BonusLabel.Text = Language.Get("kStoreOffer50Discount");
            }
            else if (Product.ProductId.Equals("com.bf.bk.Meowbux.bundle.offer3"))
            {
                seconds = (int)BFSingleton<BKPlayer>.Instance.Offer3RemainingTime;
            }

            AdsLabel.Text = string.Format(Language.Get("kStoreOfferTime"), seconds/60, seconds%60);

            TitleLabel.Text = Language.Get("kStoreOfferLimited");
            StartCoroutine("UpdateOfferTimer");
        }
        else if (Product.ProductId.Equals("com.bf.bk.subscription"))
        {
            // The subscription row also uses the gold background and always shows its badge,
            // overriding the bonus-table result, and replaces amount, title and subtitle with VIP
            // strings.
            Background.ReloadWithName(kStoreItemGoldBG);
			
            BonusLabel.Text = Language.Get("VIPBonus");
            BonusLabel.Visible  = true;
            BonusBg.Visible = true;
            
            AdsLabel.Text = Language.Get("VIPPerDay");
            AmmountLabel.Text = Language.Get("VIPTotal");
            TitleLabel.Text = Language.Get("VIPCellTitle");
        }
        else
        {
            // Regular products show the remove-ads line in the subtitle.
            Background.ReloadWithName(kStoreItemBG);
            AdsLabel.Text = Language.Get("kStoreRemoveAds");
        }
    }

    /// <summary>
    /// Fills the cell for a bundle priced in Meowbux and shows the Meowbux icon beside the price.
    /// Amount and Price are cast to int before formatting, so any fraction is dropped; the badge
    /// and subtitle are hidden.
    /// </summary>
    public void UpdateWithBundle(BKMeowbuxBundleDef bundle)
    {
        this.StopUpdateOfferTimer();
        Background.ReloadWithName(kStoreItemBG);
        RegularContainer.SetActive(true);
        SpecialOfferContainer.SetActive(false);

        Product = null;
        Boost = null;
        Bundle = bundle;
        MeowbuxImage.Visible = true;

        string type = bundle.Type;
        string spriteName = null;
        if (type.Equals("meowbux"))
        {
            spriteName = "icon_bux";
        }
        else if (type.Equals("food"))
        {
            spriteName = "icon_chow";
        }
        else if (type.Equals("flour"))
        {
            spriteName = "icon_flour";
        }
        else
        {
            spriteName = "icon_bread";
        }
        ProductImage.ReloadWithName(spriteName, null);
        AmmountLabel.Text = (string.Format ("x{0}", (int)bundle.Amount));
        ActionButton.Text = (string.Format ("{0}", (int)bundle.Price));

        TitleLabel.Text = (bundle.Name);
        AdsLabel.Visible = false;
        BonusLabel.Visible = false;
        BonusBg.Visible = false;
    }

    /// <summary>
    /// Hands the row to the nested special-offer view and hides the regular layout; Product, Bundle
    /// and Boost are left as they were.
    /// </summary>
    public void UpdateWithSpecialOffer(BKSpecialOffer specialOffer)
    {
        this.StopUpdateOfferTimer();
        Background.ReloadWithName(kStoreItemBG);
        RegularContainer.SetActive(false);
        SpecialOfferContainer.SetActive(true);

        SpecialOfferStoreCell.UpdateWithOffer(specialOffer);
    }

    /// <summary>
    /// Fills the cell for a boost bought with Meowbux; the amount label is emptied and the subtitle
    /// shows the boost's description.
    /// </summary>
    public void UpdateWithBoost(BKBoost boost)
    {
        this.StopUpdateOfferTimer();
        Background.ReloadWithName(kStoreItemBG);
        RegularContainer.SetActive(true);
        SpecialOfferContainer.SetActive(false);

        Product = null;
        Bundle = null;
        Boost = boost;
        MeowbuxImage.Visible = true;

        ProductImage.ReloadWithName(boost.IconName);
        AmmountLabel.Text = (string.Empty);
        ActionButton.Text = (string.Format ("{0}", (int)boost.Price));

        TitleLabel.Text = (boost.Name);
        AdsLabel.Text = (boost.DescriptionText);
        AdsLabel.Visible = true;
        BonusLabel.Visible = false;
        BonusBg.Visible = false;
    }

    /// <summary>
    /// Acts on whichever item kind the last update set. Bundles and boosts are paid in Meowbux with
    /// no network check. Only a real-money product needs an internet connection, and it is handed
    /// to BKStore by id.
    /// </summary>
    public void BuyItem()
    {
        BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("btn_tap");

        if (Bundle != null)
        {
            if (BFSingleton<BKPlayer>.Instance.MeowBux >= Bundle.Price)
            {
                BFSingleton<BKPlayer>.Instance.PurchaseBundle(Bundle);
                BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("store_purchase");
            }
            else
            {
                BFSingleton<BKScenesController>.Instance.ShowPopup(Language.Get("kDefaultAlertTitle"), Language.Get("kMessageNotEnoughMeowbux"));
            }
        }
        else if (Boost != null)
        {
            // An active boost blocks the purchase: the player only sees a popup and no Meowbux are
            // spent.
            if (BFSingleton<BKPlayer>.Instance.BoostRemainingTime > 0)
            {
                BFSingleton<BKScenesController>.Instance.ShowPopup(Language.Get("kBoostReplaceTitle"), Language.Get("kBoostReplaceBody"));
            }
            else if (BFSingleton<BKPlayer>.Instance.MeowBux >= Boost.Price)
            {
                // Deducts the price before enabling the boost; a price of 150 passes -150 to
                // AddMeowBux.
                BFSingleton<BKPlayer>.Instance.AddMeowBux(-(int)Boost.Price);
                BFSingleton<BKPlayer>.Instance.EnableBoost(Boost);
                BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("store_purchase");

                BFMonobehaviorSingleton<BKEventsTracker>.Instance.PlayerPurchasedBoost(Boost);

                string purchasedMessage = string.Format("{0} {1}", Boost.DescriptionText, Language.Get("kBoostPurchased"));
                BFSingleton<BKScenesController>.Instance.ShowPopup(Language.Get("kStoreTitle"), purchasedMessage);
            }
            else
            {
                BFSingleton<BKScenesController>.Instance.ShowPopup(Language.Get("kDefaultAlertTitle"), Language.Get("kMessageNotEnoughMeowbux"));
            }
        }
        else if (!BFNetwork.IsInternetAvailable)
        {
            BFSingleton<BKScenesController>.Instance.ShowNoInternetPopup();
        }
        else
        {
            BKStore.Instance.BuyProduct(Product.ProductId);
        }
    }

}
