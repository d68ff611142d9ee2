/*
 * Builds the list of special offers shown to the player and runs the action tied to each one.
 * AllOffers creates new offer objects on every read, each pairing localized texts and an icon with
 * a callback. Execute runs that callback, and some callbacks call Complete, which hands the offer
 * to the player object. Video progress is read from the player when the list is built, so a list
 * kept after more videos are watched shows the counts from build time.
 */
using UnityEngine;
using System.Collections.Generic;

public class BKSpecialOffer {
  /// <summary>
  /// Numeric identifiers passed to the constructor as Code; each offer built in AllOffers uses a
  /// different one.
  /// </summary>
  private const int kSpecialOfferCodeOpenTapjoy = 1;
  private const int kSpecialOfferCodeWatchVideo = 2;
  private const int kSpecialOfferCodeLikeUs = 3;
  private const int kSpecialOfferCodeFollowUs = 4;
  private const int kSpecialOfferCodeSharePhoto = 5;
  private const int kSpecialOfferCodeTweetPhoto = 6;
  private const int kSpecialOfferCodeRateUs = 7;
  private const int kSpecialOfferCodeOpenMoreGames = 8;
  private const int kSpecialOfferCodeInviteFriends = 9;
  private const int kSpecialOfferCodePlayPVP = 10;
  private const int kSpecialOfferWatchFlurryVideo = 11;
  private const int kSpecialOfferCodeFacebookPromo = 12;
  private const int kSpecialOfferCodeInvite10Friends = 13;
  
  /// <summary>
  /// RepeatsInSeconds defaults to 0 and RequiresInternet to true; every offer built in AllOffers
  /// passes those same two values explicitly.
  /// </summary>
  public BKSpecialOffer(int code, string name, string desc, string detailsText, string iconName, string nibName, string buttonText, System.Action<BKSpecialOffer> block, int repeatsInSeconds = 0, bool requiresInternet = true) {
    Code = code;
    Name = name;
    DescriptionText = desc;
    DetailsText = detailsText;
    IconName = iconName;
	NibName = nibName;
	ButtonText = buttonText;
    ActionBlock = block;
	RepeatsInSeconds = repeatsInSeconds;
	RequiresInternet = requiresInternet;
  }
  
  public int Code { get; set; }
  public int RepeatsInSeconds { get; set; }
  public bool RequiresInternet { get; set; }
  public string Name { get; set; }
  public string DescriptionText { get; set; }
  public string IconName { get; set; }
  public string ButtonText { get; set; }
  public string DetailsText { get; set; }
  private System.Action<BKSpecialOffer> ActionBlock { get; set; }
  private string NibName { get; set; }
  
  /// <summary>
  /// Does nothing when no callback was given; otherwise the callback receives this offer, which
  /// lets it call Complete on the same instance.
  /// </summary>
  public void Execute() {
    if (ActionBlock != null) {
      ActionBlock(this);
    }
  }
  
  /// <summary>
  /// The like, follow and rate callbacks call this right after opening their target, while the
  /// Tapjoy, video and more-games callbacks never call it.
  /// </summary>
  public void Complete() {
    BKPlayer.Instance.CompleteOffer(this);
  }
  
  /// <summary>
  /// A new list and new offer objects are built on every read, so changes made to one returned
  /// offer do not appear in the next read.
  /// </summary>
  public static List<BKSpecialOffer> AllOffers {
    get {
	  List<BKSpecialOffer> offers = new List<BKSpecialOffer>();

      System.Action<BKSpecialOffer> openTapjoyBlock = (offer) => {
        BKScenesController.Instance.OpenOfferwall(null, null);
      };
      BKSpecialOffer tapjoyOffer = new BKSpecialOffer(
        kSpecialOfferCodeOpenTapjoy,
        Language.Get("KSOTapjoyName"),
        Language.Get("KSOTapjoyDescription"),
        string.Empty,
        "icon_meowbux_offer",
        "BKSpecialOfferVC",
        Language.Get("kButtonTextGo"),
        openTapjoyBlock,
        0,
        true
      );
      offers.Add(tapjoyOffer);

	  // Tries the Chartboost Offerwall location, then Default, then AdColony, and finally shows a
	  // popup; for example, with no Offerwall video but a Default one, location becomes Default
	  // and that video plays.
	  System.Action<BKSpecialOffer> watchCBVideoBlock = (offer) => {
	    string location = "Offerwall";
		if (!BKChartboostDelegate.Instance.HasAvailableVideoForLocation(location)) {
		  location = "Default";
		}
		if (BKChartboostDelegate.Instance.HasAvailableVideoForLocation(location)) {
		  BKChartboostDelegate.Instance.PlayVideoForLocation(location);
		} else if (BKAdColonyDelegate.Instance.HasVideoAvailable) {
		  BKAdColonyDelegate.Instance.PlayVideo();
		} else {
		  BKScenesController.Instance.ShowPopup(Language.Get("kVideoNotAvailableTitle"), Language.Get("kVideoNotAvailableMessage"));
		}
      };
      var totalVideosToWatchFromCB = BKPlayer.Instance.TotalVideosToWatchFromProvider("ChartboostOrAdColony");
	  var videosWatchedFromCB = BKPlayer.Instance.VideosWatchedFromProvider("ChartboostOrAdColony");
	  var prizeAmountForVideosFromCB = BKPlayer.Instance.PrizeQuantityForWatchingVideosFromProvider("ChartboostOrAdColony");
	  // The description template gets the watched count as argument 0 and the total as argument 1,
	  // e.g. 2 and 5 after two of five videos; the details template gets the prize amount as
	  // argument 0.
	  var description = string.Format(Language.Get("KSWatchVideoDescription"), videosWatchedFromCB, totalVideosToWatchFromCB);
	  var details = string.Format(Language.Get("KSWatchVideoDetails"), prizeAmountForVideosFromCB);
      BKSpecialOffer watchCBVideoOffer = new BKSpecialOffer(
        kSpecialOfferCodeWatchVideo,
        Language.Get("KSOWatchVideoName"),
        description,
        details,
        "icon_bux",
        "BKSpecialOfferVC",
        Language.Get("kButtonTextGo"),
        watchCBVideoBlock,
        0,
        true
      );
      offers.Add(watchCBVideoOffer);
	  
	  // Opens the page, records the event and completes the offer in the same step, with no check
	  // of what the player did on the page.
	  System.Action<BKSpecialOffer> likeUsOnFacebookBlock = (offer) => {
        Application.OpenURL("http://www.facebook.com/ExampleGamePage");
		BKEventsTracker.Instance.PlayerLikedUs();
	    offer.Complete();
      };
      BKSpecialOffer likeUsOffer = new BKSpecialOffer(
        kSpecialOfferCodeLikeUs,
        Language.Get("KSOFBLikeUsName"),
        Language.Get("KSOFBLikeUsDescription"),
        Language.Get("KSOFBLikeUsDetails"),
        "icon_bux",
        "BKSpecialOfferVC",
        Language.Get("kButtonTextGetFree"),
        likeUsOnFacebookBlock,
        0,
        true
      );
      offers.Add(likeUsOffer);
	  
	  System.Action<BKSpecialOffer> followUsOnTwitterBlock = (offer) => {
        Application.OpenURL("https://twitter.com/ExampleGameStudio");
		BKEventsTracker.Instance.PlayerFollowedUs();
	    offer.Complete();
      };
      BKSpecialOffer followUsOnTwitterOffer = new BKSpecialOffer(
        kSpecialOfferCodeFollowUs,
        Language.Get("KSOTwitterFollowUsName"),
        Language.Get("KSOTwitterFollowUsDescription"),
        Language.Get("KSOTwitterFollowUsDetails"),
        "icon_bux",
        "BKSpecialOfferVC",
        Language.Get("kButtonTextGetFree"),
        followUsOnTwitterBlock,
        0,
        true
      );
      offers.Add(followUsOnTwitterOffer);
	  
	  System.Action<BKSpecialOffer> rateBlock = (offer) => {
        UniRate.Instance.RateIfNetworkAvailable();
		BKEventsTracker.Instance.PlayerRatedUs();
	    offer.Complete();
      };
      BKSpecialOffer rateOffer = new BKSpecialOffer(
        kSpecialOfferCodeRateUs,
        Language.Get("KSORateUsName"),
        Language.Get("KSORateUsDescription"),
        string.Empty,
        "icon_heart",
        "BKSpecialOfferVC",
        Language.Get("kButtonTextGo"),
        rateBlock,
        0,
        true
      );
      offers.Add(rateOffer);

	  // The more-games offer is added only when Chartboost reports more apps at build time, so the
	  // list holds five or six offers.
	  if (BKChartboostDelegate.Instance.HasMoreApps) {
    	  System.Action<BKSpecialOffer> moreGamesBlock = (offer) => {
            BKChartboostDelegate.Instance.ShowMoreApps();
          };
          BKSpecialOffer moreGamesOffer = new BKSpecialOffer(
            kSpecialOfferCodeOpenMoreGames,
            Language.Get("KSOMoreGamesName"),
            Language.Get("KSOMoreGamesDescription"),
            string.Empty,
            "icon_heart",
            "BKSpecialOfferVC",
            Language.Get("kButtonTextGo"),
            moreGamesBlock,
            0,
            true
          );
          offers.Add(moreGamesOffer);
	  }
	  return offers;
    }
  }
}
