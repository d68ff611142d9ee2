// Stands in for the UniRate rate-this-app asset. The app store's rating page can't be had here:
// a logged event and a request to rate are printed to the console instead.
using UnityEngine;

public class UniRate {
	public static UniRate Instance { get; } = new UniRate();

	public void LogEvent(bool canPromptForRating) {
		Debug.Log("UniRate: event logged, can prompt for rating: " + canPromptForRating);
	}

	public void RateIfNetworkAvailable() {
		Debug.Log("UniRate: rate the app");
	}
}
