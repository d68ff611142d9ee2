// Stands in for the Chartboost Unity SDK (namespace ChartboostSDK). The ad service can't be had
// here: no ad is ever cached, so every has* answers false, and a request to cache or show an ad
// answers through the SDK's own failure event (didFailToLoad*) with NoAdFound.
using System;
using UnityEngine;

namespace ChartboostSDK {

	public enum CBImpressionError {
		NoAdFound
	}

	public enum CBClickError {
	}

	public class CBLocation {
		private string name;

		private CBLocation(string name) {
			this.name = name;
		}

		public static CBLocation Default {
			get { return locationFromName("Default"); }
		}

		public static CBLocation locationFromName(string name) {
			return new CBLocation(name);
		}

		public override string ToString() {
			return name;
		}
	}

	public class Chartboost : MonoBehaviour {
		public static event Action<CBLocation> didDisplayInterstitial;
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;

		public static event Action<CBLocation> didDisplayMoreApps;
		public static event Action<CBLocation> didCacheMoreApps;
		public static event Action<CBLocation> didDismissMoreApps;
		public static event Action<CBLocation> didCloseMoreApps;
		public static event Action<CBLocation> didClickMoreApps;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;
		public static event Func<CBLocation, bool> shouldDisplayMoreApps;

		public static event Action<CBLocation> didDisplayRewardedVideo;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;
		public static event Action<CBLocation> didClickRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;

		public static event Action<CBLocation> didCacheInPlay;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInPlay;
		public static event Action didPauseClickForConfirmation;
		public static event Action<CBLocation> willDisplayVideo;
		public static event Action<CBLocation, CBClickError> didFailToRecordClick;

		public static void setAutoCacheAds(bool autoCacheAds) {
		}

		public static void cacheInterstitial(CBLocation location) {
			if (didFailToLoadInterstitial != null) {
				didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
			}
		}

		public static bool hasInterstitial(CBLocation location) {
			return false;
		}

		public static void showInterstitial(CBLocation location) {
			cacheInterstitial(location);
		}

		public static void cacheMoreApps(CBLocation location) {
			if (didFailToLoadMoreApps != null) {
				didFailToLoadMoreApps(location, CBImpressionError.NoAdFound);
			}
		}

		public static bool hasMoreApps(CBLocation location) {
			return false;
		}

		public static void showMoreApps(CBLocation location) {
			cacheMoreApps(location);
		}

		public static void cacheRewardedVideo(CBLocation location) {
			if (didFailToLoadRewardedVideo != null) {
				didFailToLoadRewardedVideo(location, CBImpressionError.NoAdFound);
			}
		}

		public static bool hasRewardedVideo(CBLocation location) {
			return false;
		}

		public static void showRewardedVideo(CBLocation location) {
			cacheRewardedVideo(location);
		}
	}
}
