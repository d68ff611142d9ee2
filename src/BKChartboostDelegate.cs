using BFLib.Json;
using BFLib.Json.Wrapper;
using UnityEngine;
using System;
using ChartboostSDK;

public class BKChartboostDelegate : BFSingleton<BKChartboostDelegate> {
	public System.Action InterstitialDismissedBlock {
		get;
		set;
	}
	public System.Action VideoDismissedBlock {
		get;
		set;
	}
	public event System.Action OnChartboostDidCacheMoreApps;
	
	public void Initialize(){
		
		Chartboost.setAutoCacheAds(true);
		
		// Cache ads.
		Chartboost.cacheRewardedVideo(CBLocation.Default);
		Chartboost.cacheRewardedVideo(CBLocation.locationFromName("Offerwall"));
		
		Chartboost.cacheMoreApps(CBLocation.locationFromName("Offerwall"));
		Chartboost.cacheMoreApps(CBLocation.Default);
		
		Chartboost.cacheInterstitial(CBLocation.Default);
		Chartboost.cacheInterstitial(CBLocation.locationFromName("Offerwall"));
		Chartboost.cacheInterstitial(CBLocation.locationFromName("App launch"));
		Chartboost.cacheInterstitial(CBLocation.locationFromName("Store opened"));
		
		SetupDelegates();
	}
	
	public void TearDown(){
		TearDownDelegates();
	}
	
	void SetupDelegates(){
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += DidDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial += ShouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		
		Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
		Chartboost.didDismissMoreApps += didDismissMoreApps;
		Chartboost.didCloseMoreApps += didCloseMoreApps;
		Chartboost.didClickMoreApps += didClickMoreApps;
		Chartboost.didCacheMoreApps += DidCacheMoreApps;
		Chartboost.shouldDisplayMoreApps += ShouldDisplayMoreApps;
		Chartboost.didDisplayMoreApps += didDisplayMoreApps;
		
		Chartboost.didFailToRecordClick += didFailToRecordClick;
		
		// Video
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += DidDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += ShouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		
		// In play
		Chartboost.didCacheInPlay += didCacheInPlay;
		Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
		
		Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
		
		Chartboost.willDisplayVideo += willDisplayVideo;
	}
	
	void TearDownDelegates(){
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial -= DidDismissInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial -= ShouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		
		Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
		Chartboost.didDismissMoreApps -= didDismissMoreApps;
		Chartboost.didCloseMoreApps -= didCloseMoreApps;
		Chartboost.didClickMoreApps -= didClickMoreApps;
		Chartboost.didCacheMoreApps -= DidCacheMoreApps;
		Chartboost.shouldDisplayMoreApps -= ShouldDisplayMoreApps;
		Chartboost.didDisplayMoreApps -= didDisplayMoreApps;
		
		Chartboost.didFailToRecordClick -= didFailToRecordClick;
		
		// Video
		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo -= DidDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo -= ShouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
		
		// In play
		Chartboost.didCacheInPlay -= didCacheInPlay;
		Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
		
		Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
		
		Chartboost.willDisplayVideo -= willDisplayVideo;
	}
	
	public void ShowInterstitialForLocation(string location, System.Action dismissBLock = null){
		InterstitialDismissedBlock = dismissBLock;
		
		CBLocation cbLocation = CBLocation.locationFromName(location);
		
		if(Chartboost.hasInterstitial(cbLocation)){
			Chartboost.showInterstitial(cbLocation);
		} else if(dismissBLock != null){
			InterstitialDismissedBlock = null;
			dismissBLock();
		}
		Chartboost.cacheInterstitial(cbLocation);
	}
	
	public bool HasAvailableVideoForLocation(string location){
		bool result = Chartboost.hasRewardedVideo(CBLocation.locationFromName(location));
		return result;
	}
	
	public bool HasInterstitialForLocation(string location){
		return  Chartboost.hasInterstitial(CBLocation.locationFromName(location));
	}

	public void PlayVideoForLocation(string location, System.Action dismissBLock = null){
		VideoDismissedBlock = dismissBLock;
		Chartboost.showRewardedVideo(CBLocation.locationFromName(location));
	}
	
	public bool HasMoreApps{
		get{
			return Chartboost.hasMoreApps(CBLocation.Default);
		}
	}
	
	public void ShowMoreApps(){
		Chartboost.showMoreApps(CBLocation.Default);
	}


	//----------------------------------------------------------------------------------------
	// Condition for Showing an interstitial or a Video
	bool ShouldDisplayInterstitial (CBLocation location)
	{
		bool shouldDisplay = false;
		if (BFSingleton<BKGameLoader>.Instance.HasFinishedLoading)
		{
			bool isInBattle = BFSingleton<BKPlayer>.Instance.IsInBattle;
			shouldDisplay = !isInBattle;
		}
		
		return shouldDisplay;
	}
	
	
	bool ShouldDisplayRewardedVideo (CBLocation location)
	{
		return ShouldDisplayInterstitial (location);
	}
	
	void DidDismissInterstitial(CBLocation location){
		Chartboost.cacheInterstitial(location);
		if(InterstitialDismissedBlock != null){
			InterstitialDismissedBlock();
			InterstitialDismissedBlock = null;
		}
	}
	
	void DidDismissRewardedVideo(CBLocation location){
		Chartboost.cacheRewardedVideo(location);
		
		if(VideoDismissedBlock != null){
			VideoDismissedBlock();
			VideoDismissedBlock = null;
		}
	}
	
	void DidCacheMoreApps(CBLocation location){
		BFObjectExtensions.ObjectExtensions.Notify(this, OnChartboostDidCacheMoreApps);
	}

	
	
	
	//----------------------------------- INTERSTITIAL DELEGATE
	
	/// Called after an interstitial has been displayed on the screen.
	void didDisplayInterstitial(CBLocation location){
	}
	
	/// Called after an interstitial has been loaded from the Chartboost API servers and cached locally.
	void didCacheInterstitial(CBLocation location){
	}
	
	/// Called after an interstitial has been dismissed.
	void didDismissInterstitial(CBLocation location){
	}
	
	/// Called after an interstitial has been closed.
	void didCloseInterstitial(CBLocation location){
	}

	/// Called after an interstitial has been clicked.
	void didClickInterstitial(CBLocation location){
	}
	
	/// Called after an interstitial has attempted to load from the Chartboost API servers but failed.
	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error){
	}
	

	//----------------------------------- MORE APPS DELEGATE
	
	/// Called after a more apps page has been displayed on the screen.
	void didDisplayMoreApps(CBLocation location){
	}
	
	/// Called after a more apps page has been loaded from the Chartboost API servers and cached locally.
	void didCacheMoreApps(CBLocation location){
	}
	
	/// Called after a more apps page has been dismissed.
	void didDismissMoreApps(CBLocation location){
	}
	
	/// Called after a more apps page has been closed.
	void didCloseMoreApps(CBLocation location){
	}
	
	/// Called after a more apps page has been clicked.
	void didClickMoreApps(CBLocation location){
	}
	
	/// Called after a more apps page has attempted to load from the Chartboost API servers but failed.
	void didFailToLoadMoreApps(CBLocation location, CBImpressionError error){
	}
	
	
	//----------------------------------- MORE APPS - SHOULD DISPLAY
	
	/// Implement to override Chartboost's more apps rate limiting
	bool ShouldDisplayMoreApps(CBLocation location)
	{
		return true;
	}

	
	
	//----------------------------------- REWARDED VIDEO DELEGATE
	
	/// Called after a rewarded video has been displayed on the screen.
	void didDisplayRewardedVideo(CBLocation location){
	}
	
	/// Called after a rewarded video has been loaded from the Chartboost API
	/// servers and cached locally.
	void didCacheRewardedVideo(CBLocation location){
	}
	
	/// Called after a rewarded video has been closed.
	void didCloseRewardedVideo(CBLocation location){
	}
	
	/// Called after a rewarded video has been clicked.
	void didClickRewardedVideo(CBLocation location){
	}
	
	/// Called after a video has completed and the user should be rewarded.
	void didCompleteRewardedVideo(CBLocation location, int reward){
		// only reward the player if we really give the reward !
		BFSingleton<BKPlayer>.Instance.WatchVideoFromProvider("ChartboostOrAdColony");
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.PlayerWatchedChartboostVideo();
	}
	
	/// Called after a video has attempted to load from the Chartboost API servers but failed.
	void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error){
	}
	
	// ------------------------ IN PLAY
	
	/// Called after an In-Play has been loaded from the Chartboost API servers and cached locally.
	void didCacheInPlay(CBLocation location){
	}
	
	/// Called after an In-Play has attempted to load from the Chartboost API servers but failed.
	void didFailToLoadInPlay(CBLocation location, CBImpressionError error){
	}
	
	// OTHER STUFF
	
	void didPauseClickForConfirmation(){
	}
	
	void willDisplayVideo(CBLocation location){
	}
	void didFailToRecordClick(CBLocation location, CBClickError error){
	}
}
