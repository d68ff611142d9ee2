// Stands in for the UniRate rate-this-app asset. The app store's rating page can't be had here:
// a logged event and a request to rate are printed to the console instead.
using UnityEngine;

public class UniRate : MonoBehaviour {
	private static UniRate _instance;

	public static UniRate Instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject("UniRate");
				_instance = go.AddComponent<UniRate>();
			}
			return _instance;
		}
	}

	public void LogEvent(bool canPromptForRating) {
		Debug.Log("UniRate: event logged, can prompt for rating: " + canPromptForRating);
	}

	public void RateIfNetworkAvailable() {
		Debug.Log("UniRate: rate the app");
	}
}
