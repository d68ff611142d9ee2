// Stands in for the Google Analytics for Unity (v4) plugin. The analytics service can't be had
// here: each hit (session start, screen, event, item) is printed to the console instead.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour {

	public void StartSession() {
		Debug.Log("GoogleAnalytics: session start");
	}

	public void LogScreen(string title) {
		Debug.Log("GoogleAnalytics: screen " + title);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) {
		Debug.Log("GoogleAnalytics: event " + eventCategory + ", " + eventAction + ", " + eventLabel + ", " + value);
	}

	public void LogItem(string transID, string name, string sku, string category, double price, long quantity) {
		Debug.Log("GoogleAnalytics: item " + transID + ", " + name + ", " + sku + ", " + category + ", " + price + ", " + quantity);
	}
}
