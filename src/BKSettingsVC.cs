/*
 * A settings screen that shows sound, music, notification, language and cloud-save options and
 * writes each change straight to the sound player, PlayerPrefs or the cloud delegate singleton.
 * Start lays out the content, fills the language combo box and copies the current values into the
 * controls. Update then runs every frame and keeps the cloud buttons in step with whether the
 * player is signed in. Picking a language switches it, closes this screen and opens settings
 * again, so Start runs afresh in the new language.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using BFSerialization;
using BFLocalization;
using coa4u;

public class BKSettingsVC : BFUIViewController
{
	[SerializeField]
	private RectTransform Content;
	[SerializeField]
	private RectTransform Container;
	[SerializeField]
	private Kender.uGUI.ComboBox ComboBox;
	[SerializeField]
	private GameObject EndingBtn;
	[SerializeField]
	private Toggle ShareCaptureKittenSwitch;
	[SerializeField]
	private Toggle ShareDefeatBossSwitch;
	[SerializeField]
	private Toggle SwitchTeam;
	[SerializeField]
	private Toggle SwitchBread;
	[SerializeField]
	private Toggle CloudAutosaveToggle;
	[SerializeField]
	private Slider SoundSlider;
	[SerializeField]
	private Slider MusicSlider;
	[SerializeField]
	private Text VersionLabel;
	[SerializeField]
	private BFUIButton CloudLoginLogoutButton;
	[SerializeField]
	private BFUIButton CloudSaveButton;
	[SerializeField]
	private BFUIButton CloudLoadButton;

    public const string KNotificationTypeAdoptionCenter = "adoptionCenter";
	public const string KNotificationTypeBakingDone = "bakingDone";
	public const string KNotificationTypeCatsHealed = "catsHealed";
    public const string KNotificationTypeDailyBonus = "daily";
    public const string KNotificationTypeComeBack = "come";
	/// <summary>
	/// PlayerPrefs keys that store 1 for on and 0 for off. Start reads the baking and healing keys
	/// with a default of 1, so notifications count as on until the player turns them off.
	/// </summary>
	public const string KNotifAdoptionCenterIsOnKey = "notifAdoptCntrOn";
	public const string KNotifBakingDoneIsOnKey = "notifBakingOn";
	public const string KNotifCatsHealedIsOnKey = "notifHealOn"; 
	public const string KNotifDailyIsOnKey = "notifDailyOn";
    
    // Overrides
    void Update()
    {
        // Read every frame, so the buttons also follow sign-in changes that finish after
        // Authenticate returns.
        bool isLogged = BFSingleton<BKGoogleCloudDelegate>.Instance.IsAuthenticated;

        CloudLoginLogoutButton.Text = (isLogged ? Language.Get("kSettingsLogOut") : Language.Get("kSettingsLogin"));
        CloudLoadButton.IsEnabled = isLogged;
        CloudSaveButton.IsEnabled = isLogged;
        // This turns off the Toggle component itself, so it stops taking input while signed out.
        CloudAutosaveToggle.enabled = isLogged;
    }

	protected override void Start () 
	{
	    base.Start ();
        
        // SetParent keeps the world position and scale by default, so the position and scale are
        // set again after reparenting.
        Content.SetParent(Container);
        Content.anchoredPosition = new Vector2(0, -322);
        Content.localScale = Vector3.one;
        
        // The display names must stay in the same order as GetLanguages(), because a combo index
        // is mapped back into that array.
        string[] languages = new string[Language.GetLanguages().Length];
        int i = 0;
        foreach (var language in Language.GetLanguages())
        {
            languages[i] = Language.LanguageCodeToName(language).ToString();
            i++;
        }
        
		ComboBox.AddItems(languages);

		// The combo box items are one-based against the languages array, and ItemSelected
		// subtracts the same 1. If the current language is at array index 2, item 3 is selected. A
		// language missing from the list gives -1, so item 0 is selected.
		var currentLanguageIndex = Array.IndexOf(Language.GetLanguages(), Language.CurrentLanguage() + "");
        ComboBox.SelectItem(currentLanguageIndex+1);
        // Paired with the unsubscribe in OnDestroy.
        ComboBox.OnItemSelected += ItemSelected;
        
		// The ending button only appears once the region with definition code 12 is completed.
		EndingBtn.SetActive(BFSingleton<BKPlayer>.Instance.HasCompletedRegion(BFGameObjectDef.DefinitionWithCode<BKRegionDef>(12)));

        // SwitchTeam is bound to the cats-healed key and SwitchBread to the baking-done key.
        SwitchTeam.isOn = PlayerPrefs.GetInt(KNotifCatsHealedIsOnKey, 1) == 1;
		SwitchBread.isOn = PlayerPrefs.GetInt(KNotifBakingDoneIsOnKey, 1) == 1;

        UpdateFBInfo();
        SoundSlider.value = BFSingleton<BFSoundPlayer>.Instance.SoundVolume;
        MusicSlider.value = BFSingleton<BFSoundPlayer>.Instance.MusicVolume;
        VersionLabel.text = "v. " + BFSingleton<BKBundleVersion>.Instance.Version;

        CloudAutosaveToggle.isOn = BFSingleton<BKGoogleCloudDelegate>.Instance.IsAutoSaveOn;
	}

    // Events

    protected void OnDestroy()
    {
        ComboBox.OnItemSelected -= ItemSelected;
    }
    
    // Methods
    public void OnSoundVolumeChanged (float val)
    {
        BFSingleton<BFSoundPlayer>.Instance.SoundVolume = val;
        // The tap sound plays at the new volume on each slider change, so the player hears the
        // level being set.
        BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("btn_tap");
    }
    
    public void OnMusicVolumeChanged (float val)
    {
        BFSingleton<BFSoundPlayer>.Instance.MusicVolume = val;
    }

    public void SwitchTeamNotification(bool val)
    {
        PlayerPrefs.SetInt(BKSettingsVC.KNotifCatsHealedIsOnKey, val ? 1 : 0);
    }

    public void SwitchBreadNotification(bool val)
    {
        PlayerPrefs.SetInt(KNotifBakingDoneIsOnKey, val ? 1 : 0);
    }

	public void OpenFAQ()
    {
		Application.OpenURL("http://www.bakery-games.example/breadkittens/faq/");
    }
    
    public void OpenColonelMeowOnFacebook()
    {
        Application.OpenURL("http://www.facebook.com/example.kitten.page");
    }

	public void RateTheApp()
	{
		UniRate.Instance.RateIfNetworkAvailable();
	}
    
    public void Ending()
    {
        BFSingleton<BFViewManager>.Instance.CloseAll();
        BFSingleton<BKScenesController>.Instance.OpenEndGameScene();
    }

    public void ToggleAutomaticSharingForDefeatBoss()
    {
    }

    public void ToggleAutomaticSharingForCaptureKitten()
    {
    }

    #region Google Cloud

    public void LoadFromCloud()
    {
        BFSingleton<BKGoogleCloudDelegate>.Instance.LoadFromCloudWithUI(null, null);
    }

    public void SaveToCloud()
    {
        BFSingleton<BKGoogleCloudDelegate>.Instance.SaveToCloudWithUI(null, null);
    }

    public void ToggleCloudAutoSave(bool value)
    {
        // ToggleAutoSave flips the state instead of setting it, so it is only called when the
        // requested value differs. The toggle is then set back to whatever state the delegate
        // reports.
        if (value != BFSingleton<BKGoogleCloudDelegate>.Instance.IsAutoSaveOn)
        {
            BFSingleton<BKGoogleCloudDelegate>.Instance.ToggleAutoSave();

            CloudAutosaveToggle.isOn = BFSingleton<BKGoogleCloudDelegate>.Instance.IsAutoSaveOn;
        }
    }

    public void LoginOrLogoutFromCloud()
    {
        if (BFSingleton<BKGoogleCloudDelegate>.Instance.IsAuthenticated)
        {
            BFSingleton<BKGoogleCloudDelegate>.Instance.Logout();
        }
        else
        {
            BFSingleton<BKGoogleCloudDelegate>.Instance.Authenticate(null, null);
        }
    }

    #endregion

    void ItemSelected(int idx)
    {
        // The combo index is one-based, see Start. After switching, the screen closes and settings
        // reopens, so every label is rebuilt in the new language.
        Language.SwitchLanguage(Language.GetLanguages()[idx - 1]);
        Close();
        BFSingleton<BKScenesController>.Instance.OpenSettings(null, null);
    }
    
    private void UpdateFBInfo()
    {
    }
}
