// Stands in for the legacy AdColony Unity plugin (global namespace). The video ad service can't be
// had here: no video is ever available in any zone, so nothing is offered and no event is raised.
using UnityEngine;

public class AdColony : MonoBehaviour {
	public delegate void AdAvailabilityChangeDelegate(bool available, string zoneId);
	public delegate void V4VCResultDelegate(bool success, string name, int amount);
	public delegate void VideoStartedDelegate();
	public delegate void VideoFinishedDelegate(bool adShown);

	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;
	public static V4VCResultDelegate OnV4VCResult;
	public static VideoStartedDelegate OnVideoStarted;
	public static VideoFinishedDelegate OnVideoFinished;

	public static void Configure(string appVersion, string appId, params string[] zoneIds) {
	}

	public static bool IsVideoAvailable(string zoneId) {
		return false;
	}

	public static void OfferV4VC(bool postPopup, string zoneId) {
	}
}
