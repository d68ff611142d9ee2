// Stands in for the Tapjoy Unity SDK (namespace TapjoyUnity). The offerwall service can't be had
// here: Tapjoy never connects (Connect answers OnConnectFailure), currency requests answer their
// failure events, a placement never has content (RequestContent answers OnRequestFailure), and
// TrackEvent prints the event to the console.
using UnityEngine;

namespace TapjoyUnity {

	public class Tapjoy {
		public delegate void OnConnectSuccessHandler();
		public delegate void OnConnectFailureHandler();
		public delegate void OnSpendCurrencyResponseHandler(string currencyName, int balance);
		public delegate void OnSpendCurrencyResponseFailureHandler(string error);
		public delegate void OnGetCurrencyBalanceResponseHandler(string currencyName, int balance);
		public delegate void OnGetCurrencyBalanceResponseFailureHandler(string error);
		public delegate void OnEarnedCurrencyHandler(string currencyName, int amount);

		public static event OnConnectSuccessHandler OnConnectSuccess;
		public static event OnConnectFailureHandler OnConnectFailure;
		public static event OnSpendCurrencyResponseHandler OnSpendCurrencyResponse;
		public static event OnSpendCurrencyResponseFailureHandler OnSpendCurrencyResponseFailure;
		public static event OnGetCurrencyBalanceResponseHandler OnGetCurrencyBalanceResponse;
		public static event OnGetCurrencyBalanceResponseFailureHandler OnGetCurrencyBalanceResponseFailure;
		public static event OnEarnedCurrencyHandler OnEarnedCurrency;

		public static void Connect() {
			if (OnConnectFailure != null) {
				OnConnectFailure();
			}
		}

		public static void GetCurrencyBalance() {
			if (OnGetCurrencyBalanceResponseFailure != null) {
				OnGetCurrencyBalanceResponseFailure("Tapjoy is not connected");
			}
		}

		public static void SpendCurrency(int amount) {
			if (OnSpendCurrencyResponseFailure != null) {
				OnSpendCurrencyResponseFailure("Tapjoy is not connected");
			}
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value) {
			Debug.Log("Tapjoy event: " + category + ", " + name + ", " + parameter1 + ", " + parameter2 + ", " + value);
		}
	}

	public class TJPlacement {
		public delegate void OnRequestSuccessHandler(TJPlacement placement);
		public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
		public delegate void OnContentDismissHandler(TJPlacement placement);

		public static event OnRequestSuccessHandler OnRequestSuccess;
		public static event OnRequestFailureHandler OnRequestFailure;
		public static event OnContentDismissHandler OnContentDismiss;

		public static TJPlacement CreatePlacement(string name) {
			return new TJPlacement();
		}

		public void RequestContent() {
			if (OnRequestFailure != null) {
				OnRequestFailure(this, "Tapjoy is not connected");
			}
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
