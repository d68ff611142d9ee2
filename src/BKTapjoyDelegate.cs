using System;
using BFObjectExtensions;
using TapjoyUnity;
using UnityEngine;

public class BKTapjoyDelegate : BFSingleton<BKTapjoyDelegate>
{
    private int ConnectRetryCount { get; set; }
    private TJPlacement OfferwallPlacement { get; set; }

    public bool IsConnected { get; private set; }

    public void Initialize()
    {
        Tapjoy.OnConnectSuccess += HandleConnectSuccess;
        Tapjoy.OnConnectFailure += HandleConnectFailure;
        Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
        Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
        Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
        Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
        Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;
        TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
        TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
        TJPlacement.OnContentDismiss += HandleOnContentDismiss;

        // FTUE. We need to call this right after tap joy init so we can earn a couple of meowbux if they ever use tapjoy.
        Tapjoy.GetCurrencyBalance();
    }

    void HandleOnContentDismiss (TJPlacement placement)
    {
        Tapjoy.GetCurrencyBalance();
    }

    public void TearDown()
    {
        Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
        Tapjoy.OnConnectFailure -= HandleConnectFailure;
        Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
        Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;
        Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
        Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
        Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;
        TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
        TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
        TJPlacement.OnContentDismiss -= HandleOnContentDismiss;

        ConnectRetryCount = 0;
    }

    #region Tapjoy connection

    /** Called when Tapjoy has successfully connected to its server and returns the response */
    public void HandleConnectSuccess() 
    {
        Debug.Log("Tapjoy: Handle Connect Success");

        IsConnected = true;
        ConnectRetryCount = 0;

        // Create a placement for offerwall, and request its content.
        OfferwallPlacement = TJPlacement.CreatePlacement("Offerwall");
        if (OfferwallPlacement != null) 
        {
            OfferwallPlacement.RequestContent();
        }
    }

    /** Called when the TJC client fails to connect to the TJC server, or is unable to serve content. */
    public void HandleConnectFailure()
    {
        Debug.Log("Tapjoy: Handle Connect Failure"); 
        IsConnected = false;

        ConnectRetryCount++;

        // Attempt to connect again if we haven't done it 3 times
        if (ConnectRetryCount < 4) 
        {
            Tapjoy.Connect();
        }
        
    }
    #endregion

    /** Called when the virtual currency balance was obtained from the Tapjoy server. */
    public void HandleGetCurrencyBalanceResponse(string currencyName, int balance) 
    {
        Debug.Log("Tapjoy: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);
        EarnedMeowbux = balance;
        Tapjoy.SpendCurrency(EarnedMeowbux);        
    }

    /** Called when the virtual currency balance was not obtained from the Tapjoy server. */
    public void HandleGetCurrencyBalanceResponseFailure(string error) 
    {
        Debug.Log("Tapjoy: HandleGetCurrencyBalanceResponseFailure: " + error);
    }

    /** Called when virtual currency was successfully spent via Tapjoy.SpendCurrency. */
    public void HandleSpendCurrencyResponse(string currencyName, int balance) 
    {
        Debug.Log("Tapjoy: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);
        ReceiveEarnedMeowbux();
    }

    /** Called when virtual currency was not successfully spent via Tapjoy.SpendCurrency. */
    public void HandleSpendCurrencyResponseFailure(string error) 
    {
        Debug.Log("Tapjoy: HandleSpendCurrencyResponseFailure: " + error);
    }

    /** Called when virtual currency was earned through the Tapjoy platform. */
    public void HandleEarnedCurrency(string currencyName, int amount) 
    {
        Debug.Log("Tapjoy: HandleEarnedCurrency: currencyName: " + currencyName + ", amount: " + amount);
        Tapjoy.GetCurrencyBalance();
    }


    public void HandlePlacementRequestFailure(TJPlacement placement, string error)
    {
        Debug.Log("Tapjoy: HandlePlacementRequestFailure" + error);
    }

    public void HandlePlacementRequestSuccess(TJPlacement placement)
    {
        Debug.Log("Tapjoy: HandlePlacementRequestSuccess");
    }

    public void ShowOfferwall(Action contentNotReady)
    {
        if (IsConnected)
        {
            if (OfferwallPlacement.IsContentAvailable() && OfferwallPlacement.IsContentReady())
            {
                OfferwallPlacement.ShowContent();

                // Tapjoy cooridnator's suggestion so a new offerwall offer comes automatically.
                OfferwallPlacement.RequestContent();
            }
            else
            {
                this.Execute(contentNotReady);
            }
        }
        else
        {
            // Try reconnecting to tap joy.
            Tapjoy.Connect();

            this.Execute(contentNotReady);
        }
    }

    #region private methods

    int EarnedMeowbux
    { 
        get { return BKPlayer.Instance.TapjoyEarnedMeowbux; } 
        set { BKPlayer.Instance.TapjoyEarnedMeowbux = value; BKGameLoader.Instance.SaveGame(); }
    }

    void ReceiveEarnedMeowbux()
    {
        if (EarnedMeowbux > 0)
        {
            string message = EarnedMeowbux.ToString() + " " + Language.Get("kMessageTapjoyPointsSpent");
            BKScenesController.Instance.ShowPopup("Tapjoy", message, null, null);
            BKPlayer.Instance.AddMeowBux(EarnedMeowbux);
            EarnedMeowbux = 0;
        }
    }

    #endregion
}
