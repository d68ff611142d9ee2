/*
 * Records player, store, tutorial and error events for analytics. Most public methods pick one of
 * the four category constants, a fixed action text and a label built from their argument or from
 * the player singleton. They pass these to TrackEvent, which sends each event to both Google
 * Analytics and Tapjoy. IAPCompleted also logs a purchased item, and TrackScreen logs a screen
 * view to Google Analytics only.
 */
using System.Linq;
using UnityEngine;
using System;

public class BKEventsTracker : BFMonobehaviorSingleton<BKEventsTracker> {
	
	const string kCategoryStore = "Store";
	const string kCategoryPlayerActions = "Player Actions";
	const string kCategoryTutorial = "Tutorial";
	const string kCategoryErrors = "Errors";
	
	/// <summary>
	/// Serialized, so it is set on the component in the Unity inspector rather than in code.
	/// </summary>
	[SerializeField]
	GoogleAnalyticsV4 GoogleAnalytics;
	
	//--------------------------------------------------------------------------------------------------
	// Life
	
	protected override void Start(){
		// The base Start runs first, and then the Google Analytics session is started.
		base.Start();
		GoogleAnalytics.StartSession ();
	}
	
	/// <summary>
	/// The numeric parameter defaults to 0 when a caller leaves it out.
	/// </summary>
	private void TrackGoogleEvent(string category, string theAction, string theLabel, long parameter = 0)
	{
		GoogleAnalytics.LogEvent(category, theAction,  theLabel, parameter);
	}
	
	void TrackCrashalyticEvent(string category, string theAction, string theLabel, long parameter = 0)
	{
	}
	
	void TrackTapjoyEvent(string category, string theAction, string theLabel){
		// Tapjoy receives only the three strings, with null and 0 for the last two arguments, so
		// the numeric parameter never reaches Tapjoy.
		TapjoyUnity.Tapjoy.TrackEvent(category, theAction, theLabel, null, 0);		
	}
	
	private void TrackEvent(string category, string theAction, string theLabel, long parameter = 0)
	{
		// Google Analytics is always sent the event first, then Tapjoy.
		TrackGoogleEvent(category, theAction, theLabel, parameter);
		TrackTapjoyEvent(category, theAction, theLabel);
	}
	
	public void IAPCompleted(BKStoreProduct product, string transactionId){
		TrackEvent(kCategoryStore, "IAP Completed", product.ProductId);
		// The price is turned into a double for the item log, and the product amount is sent as
		// the quantity.
		GoogleAnalytics.LogItem(transactionId, product.Title, product.ProductId, product.ProductType, System.Convert.ToDouble(product.Price), product.ProductAmount);
	}
	
	public void IAPCanceled(string productId){
		TrackEvent(kCategoryStore, "IAP Canceled", productId);
	}
	
	public void IAPFailed(string productId){
		TrackEvent(kCategoryStore, "IAP Failed", productId);
	}
	
	public void IAPsRestored(){
		TrackEvent(kCategoryStore, "IAPs Restored", string.Empty);
	}
	
	public void PlayerCapturedKitten(BKKitten k){
		TrackEvent(kCategoryPlayerActions, "Captured Kitten", k.Definition.Code.ToString());
	}
	
	public void PlayerEndedGame(){
		// The label is this component's GameObject name, not a value taken from the player.
		TrackEvent(kCategoryPlayerActions, "Ended Game", this.name);
	}
	
	public void PlayerCookedArmorBread(string name){
		TrackEvent(kCategoryPlayerActions, "Cooked Armor Bread", name);
	}
	
	public void PlayerCookedCaptureBread(){
		TrackEvent(kCategoryPlayerActions, "Cooked Capture Bread", string.Empty);
	}
	
	public void PlayerSpeededUpOven(){
		TrackEvent(kCategoryPlayerActions, "Speeded up oven", string.Empty);
	}
	
	public void PlayerSelectedInitialTeam(){
		// Example: kitten codes 3 and 7 give "3" and "7", and folding them onto the seed gives
		// "Kitten Codes: , 3, 7". With an empty team, DefaultIfEmpty yields one null, and the
		// label becomes "Kitten Codes: , ".
		string label = BFSingleton<BKPlayer>.Instance.Team.Kittens.Select(k => string.Empty + k.Definition.Code).DefaultIfEmpty().Aggregate("Kitten Codes: ", (k1,k2) => k1 + ", " + k2);
		TrackEvent(kCategoryPlayerActions, "Selected Initial Team", label);
	}
	
	public void PlayerSelectedGender(){
		// Any gender value other than male is reported as "Female".
		string genderString = (BFSingleton<BKPlayer>.Instance.Gender == BKPlayer.BKGender.KBKGender_male)? "Male" : "Female";
		TrackEvent(kCategoryPlayerActions, "Selected Gender", genderString);
	}
	
	public void PlayerUpgradedKittenRarity(BKKitten kitten){
		TrackEvent (kCategoryPlayerActions, "Upgraded Rarity", kitten.Definition.Name + " " + kitten.Rarity.Name);
	}
	
	public void PlayerUnlockedLocation(BKLocationDef loc){
		// The location code is prefixed with "code " in the label.
		TrackEvent(kCategoryPlayerActions, "Unlocked Location", "code " + loc.Code);
	}
	
	public void PlayerUnlockedRegion(BKRegionDef region){
		TrackEvent(kCategoryPlayerActions, "Unlocked Region", region.Name);
	}
	
	public void PlayerPurchasedBoost(BKBoost boost){
		TrackEvent(kCategoryPlayerActions, "Purchased Boost", boost.Name);
	}
	
	public void PlayerRemovedAdsHelpingDevs(){
		TrackEvent(kCategoryPlayerActions, "Removed Ads", string.Empty);
	}
	
	public void PlayerReceivedRewardFromAdColony(){
		TrackEvent(kCategoryPlayerActions, "Received Reward from AdColony", string.Empty);
	}
	
	public void PlayerLikedUs(){
		TrackEvent(kCategoryPlayerActions, "Liked Us", string.Empty);
	}
	
	public void PlayerWatchedChartboostVideo(){
		TrackEvent(kCategoryPlayerActions, "Watched Chartboost Video", string.Empty);
	}

	public void PlayerWatchedAdColonyVideo(){
		TrackEvent(kCategoryPlayerActions, "Watched AdColony Video", string.Empty);
	}

	public void PlayerFollowedUs(){
		TrackEvent(kCategoryPlayerActions, "Followed Us", string.Empty);
	}
	
	public void PlayerOpenedPhotobooth(){
		TrackEvent(kCategoryPlayerActions, "Opened Photobooth", string.Empty);
	}
	
	public void PlayerTweetedPhoto(){
		TrackEvent(kCategoryPlayerActions, "Tweeted photo", string.Empty);
	}
	
	public void PlayerRatedUs(){
		TrackEvent(kCategoryPlayerActions, "Rated Us", string.Empty);
	}
	
	public void TutorialFinishedBattleWon(){
		TrackEvent(kCategoryTutorial, "Finished Battle Won", string.Empty);
	}

	public void TutorialFinishedBakery(){
		TrackEvent(kCategoryTutorial, "Finished Bakery", string.Empty);
	}

	public void TutorialFinishedDojo(){
		TrackEvent(kCategoryTutorial, "Finished Dojo", string.Empty);
	}

	public void TrackScreen(string screen){
		GoogleAnalytics.LogScreen(screen);
	}
	
	public void ErrorPlayerDataIsCorrupt(){
		TrackEvent(kCategoryErrors, "Player Data Is Corrupt", string.Empty);
	}
}
