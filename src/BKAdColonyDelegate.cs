/*
 * Connects the game to the AdColony SDK for rewarded videos in a single zone. Initialize
 * configures the SDK with the bundle version, app id and zone list, then subscribes four SDK
 * callbacks. TearDown removes the same four, so the two should be called in pairs to avoid
 * duplicate handlers. PlayVideo and HasVideoAvailable both query that one zone. A rewarded result
 * credits meowbux to the player and saves, while the start and finish callbacks pause and resume
 * music.
 */
using System;
using UnityEngine;
using BFObjectExtensions;

public class BKAdColonyDelegate : BFSingleton<BKAdColonyDelegate>
{
	const string kAdColonyAppId = "YOUR_ADCOLONY_APP_ID";

	public event Action OnAdColonyAvailabilityChanged;

    const string kAdColonyZoneKey = "kAdColonyZoneKey";

	// Zone ID's (Please replace these with your own):
	const string kAdColonyMeowbuxZone = "YOUR_ADCOLONY_ZONE_ID";

	public void Initialize()
	{
	    string[] zoneIds = new string[]{kAdColonyMeowbuxZone};

		AdColony.Configure(BKBundleVersion.Instance.Version, kAdColonyAppId, zoneIds);

		AdColony.OnAdAvailabilityChange += this.OnAdAvailabilityChange;
		AdColony.OnV4VCResult += this.OnV4VCResult;
		AdColony.OnVideoStarted += this.OnVideoStarted;
		AdColony.OnVideoFinished += this.OnVideoFinished;
	}
	
	public void TearDown()
	{
		AdColony.OnAdAvailabilityChange -= this.OnAdAvailabilityChange;
		AdColony.OnV4VCResult -= this.OnV4VCResult;
		AdColony.OnVideoStarted -= this.OnVideoStarted;
		AdColony.OnVideoFinished -= this.OnVideoFinished;
	}
		
	public void PlayVideo()
	{
		// When no video is ready in the zone, nothing is requested and the call does nothing.
		if (AdColony.IsVideoAvailable(kAdColonyMeowbuxZone))
		{
			AdColony.OfferV4VC(true,kAdColonyMeowbuxZone);
		}

	}

	public bool HasVideoAvailable
	{
		get 
		{
			return AdColony.IsVideoAvailable (kAdColonyMeowbuxZone);
		}
	}

    void OnV4VCResult(bool success, string currencyName, int currencyAwarded)
    {
        /**
         * This event is triggered when the user has finished viewing a video, at which point
         * AdColony will query the result of the zone's v4vc currency balance.
         */

		Debug.Log("OnV4VCResult WAS JUST TRIGGERED.");
		Debug.Log("Was Successful: "+success);
		Debug.Log("--------------------------------");

		// Credits only a successful, positive award named exactly Meowbux, and only after game
		// data has loaded; a reward arriving before then is dropped instead of being applied to
		// unloaded player data.
		if(success && currencyAwarded > 0 && BKGameLoader.Instance.HasFinishedLoading && currencyName.Equals("Meowbux"))
		{
			BKEventsTracker.Instance.PlayerReceivedRewardFromAdColony();
			BKPlayer.Instance.AddMeowBux(currencyAwarded);
			// Saves right after crediting so the award persists.
			BKGameLoader.Instance.SaveGame();
		}
    }

    void OnAdAvailabilityChange(bool available, string zoneIdChanged)
    {
		// The availability flag and zone id are discarded, so listeners must re-query
		// HasVideoAvailable.
		this.Notify(this.OnAdColonyAvailabilityChanged);
    }

	void OnVideoStarted()
	{
		BFSingleton<BFSoundPlayer>.Instance.PauseMusic();
	}

    void OnVideoFinished(bool adWasShown)
    {
		BFSingleton<BFSoundPlayer>.Instance.ResumeMusic();
		BKEventsTracker.Instance.PlayerWatchedAdColonyVideo();
    }
}
