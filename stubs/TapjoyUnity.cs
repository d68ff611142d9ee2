// Stands in for the Tapjoy Unity SDK (namespace TapjoyUnity). The offerwall service can't be had
// here: Tapjoy never connects (Connect answers OnConnectFailure), currency requests answer their
// failure events, a placement never has content (RequestContent answers OnRequestFailure), and
// TrackEvent prints the event to the console.
using System;
using UnityEngine;

namespace TapjoyUnity {

	public static class Tapjoy {
		public static event Action OnConnectSuccess, OnConnectFailure;
		public static event Action<string, int> OnSpendCurrencyResponse, OnGetCurrencyBalanceResponse, OnEarnedCurrency;
		public static event Action<string> OnSpendCurrencyResponseFailure, OnGetCurrencyBalanceResponseFailure;

		public static void Connect() {
			OnConnectFailure?.Invoke();
		}

		public static void GetCurrencyBalance() {
			OnGetCurrencyBalanceResponseFailure?.Invoke("Tapjoy is not connected");
		}

		public static void SpendCurrency(int amount) {
			OnSpendCurrencyResponseFailure?.Invoke("Tapjoy is not connected");
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value) {
			Debug.Log("Tapjoy event: " + category + ", " + name + ", " + parameter1 + ", " + parameter2 + ", " + value);
		}
	}

	public class TJPlacement {
		public static event Action<TJPlacement> OnRequestSuccess, OnContentDismiss;
		public static event Action<TJPlacement, string> OnRequestFailure;

		public static TJPlacement CreatePlacement(string name) {
			return new TJPlacement();
		}

		public void RequestContent() {
			OnRequestFailure?.Invoke(this, "Tapjoy is not connected");
		}

		public bool IsContentAvailable() {
			return false;
		}

		public bool IsContentReady() {
			return false;
		}

		public void ShowContent() {
		}
	}
}
