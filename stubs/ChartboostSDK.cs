// Stands in for the Chartboost Unity SDK (namespace ChartboostSDK). The ad service can't be had
// here: no ad is ever cached, so every has* answers false, and a request to cache or show an ad
// answers through the SDK's own failure event (didFailToLoad*) with NoAdFound.
using System;

namespace ChartboostSDK {

	public enum CBImpressionError {
		NoAdFound
	}

	public enum CBClickError {
	}

	public class CBLocation {
		public static CBLocation Default {
			get { return new CBLocation(); }
		}

		/// <summary>
		/// The name is dropped in this stub, unlike the SDK, where the location keeps it.
		/// </summary>
		public static CBLocation locationFromName(string name) {
			return new CBLocation();
		}
	}

	public static class Chartboost {
		public static event Action<CBLocation> didDisplayInterstitial, didCacheInterstitial, didDismissInterstitial, didCloseInterstitial, didClickInterstitial;
		public static event Action<CBLocation> didDisplayMoreApps, didCacheMoreApps, didDismissMoreApps, didCloseMoreApps, didClickMoreApps;
		public static event Action<CBLocation> didDisplayRewardedVideo, didCacheRewardedVideo, didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo;
		public static event Action<CBLocation> didCacheInPlay, willDisplayVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadMoreApps, didFailToLoadRewardedVideo, didFailToLoadInPlay;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial, shouldDisplayMoreApps, shouldDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation, CBClickError> didFailToRecordClick;
		public static event Action didPauseClickForConfirmation;

		/// <summary>
		/// The setting is ignored in this stub, unlike the SDK, where it turns automatic caching of
		/// ads on or off.
		/// </summary>
		public static void setAutoCacheAds(bool autoCacheAds) {
		}

		public static void cacheInterstitial(CBLocation location) {
			didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
		}

		public static bool hasInterstitial(CBLocation location) {
			return false;
		}

		public static void showInterstitial(CBLocation location) {
			cacheInterstitial(location);
		}

		public static void cacheMoreApps(CBLocation location) {
			didFailToLoadMoreApps?.Invoke(location, CBImpressionError.NoAdFound);
		}

		public static bool hasMoreApps(CBLocation location) {
			return false;
		}

		public static void showMoreApps(CBLocation location) {
			cacheMoreApps(location);
		}

		public static void cacheRewardedVideo(CBLocation location) {
			didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
		}

		public static bool hasRewardedVideo(CBLocation location) {
			return false;
		}

		public static void showRewardedVideo(CBLocation location) {
			cacheRewardedVideo(location);
		}
	}
}
