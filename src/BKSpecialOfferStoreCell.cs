/*
 * A store cell that shows one special offer's name, icon, texts and button label. When the offer
 * needs internet and none is available, it shows a no-internet popup instead of running the offer.
 */
using UnityEngine;
using coa4u;

public class BKSpecialOfferStoreCell : BFUIViewController
{
    [SerializeField]
    private BFUILabel NameLabel;
    [SerializeField]
    private BFUILabel DescriptionLabel;
    [SerializeField]
    private BFUILabel DetailsLabel;
    [SerializeField]
    private BKSprite DetailsIV;
    [SerializeField]
    private BFUIButton ExecuteButton;

    BKSpecialOffer Offer { get; set; }

    /// <summary>
    /// Offer is only set by UpdateWithOffer, which must run before this button is used.
    /// </summary>
    public void Execute()
    {
        if (Offer.RequiresInternet && !BFNetwork.IsInternetAvailable)
        {
            BFSingleton<BKScenesController>.Instance.ShowNoInternetPopup(null, null);
            return;
        }

        Offer.Execute();
    }
    
    public void UpdateWithOffer(BKSpecialOffer offer)
    {
        Offer = offer;

        NameLabel.Text = Offer.Name;
        DetailsIV.ReloadWithName(Offer.IconName);
        DetailsLabel.Text = Offer.DetailsText;
        DescriptionLabel.Text = Offer.DescriptionText;
        ExecuteButton.Text = Offer.ButtonText;
    }
}
