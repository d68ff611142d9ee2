// Stands in for the legacy AdColony Unity plugin (global namespace). The video ad service can't be
// had here: no video is ever available in any zone, so nothing is offered and no event is raised.
using System;

public static class AdColony {
	public static Action<bool, string> OnAdAvailabilityChange;
	public static Action<bool, string, int> OnV4VCResult;
	public static Action OnVideoStarted;
	public static Action<bool> OnVideoFinished;

	public static void Configure(string appVersion, string appId, params string[] zoneIds) {
	}

	public static bool IsVideoAvailable(string zoneId) {
		return false;
	}

	public static void OfferV4VC(bool postPopup, string zoneId) {
	}
}
