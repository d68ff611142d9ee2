/*
 * Connects game saves and UI prompts to the Google Play cloud wrapper BFGooglePlayCloud, serving
 * as its delegate. Each public save, load or save-or-load action opens an activity indicator and
 * makes sure the user is signed in. It then stores success and failure callbacks in three handler
 * properties and calls the cloud. The cloud answers through HandleFailure, SaveSucceeded or
 * LoadSucceeded, which run the stored handler and then clear all three. Sign-in history, the login
 * prompt flag, a cloud save/load flag and the autosave file name persist in PlayerPrefs. Game
 * events trigger screenshots, the first-login prompt, autosave and offers to load a longer cloud
 * game.
 */
using UnityEngine;
using System;
using BFObjectExtensions;

public class BKGoogleCloudDelegate : BFSingleton<BKGoogleCloudDelegate>, IBFSocialCloudDelegate, IBFGooglePlaySocialCloudDelegate
{
	const string kCloudHasAuthenticated = "kCloudHasAuthenticated";
	const string kCloudAutosaveFilename = "kCloudAutosaveFilename";
	const string kCloudHasAskedForLogin = "kCloudHasAskedForLogin";
	const string kCloudDidSaveOrLoadGame = "kCloudDidSaveOrLoadGame";

	BFGooglePlayCloud Cloud {
		get 
		{
			return BFGooglePlayCloud.Instance;
		}
	}

	/// <summary>
	/// Only one request's callbacks are held at a time; starting another request before the cloud
	/// answers overwrites them.
	/// </summary>
	System.Action SaveSuccessHandler
	{
		get; set;
	}

	System.Action FailureHandler
	{
		get; set;
	}
	
	System.Action LoadSuccessHandler {
		get; set;
	}

	/// <summary>
	/// Closes the indicator and opens the initial scene, then shows the load success popup, passing
	/// handler to it.
	/// </summary>
	void FinishLoadingGameWithHandler(System.Action handler)
	{
		BKScenesController.Instance.CloseActivityIndicator();
		BKScenesController.Instance.OpenInitialScene();
		BKScenesController.Instance.ShowPopup(Language.Get("kCloudTitle"), Language.Get("kCloudLoadSuccessMessage"), handler);
	}

	/// <summary>
	/// True only when all four hold: player initialization finished, location definition 4
	/// unlocked, the prompt never shown, and no cloud save or load ever done. Every value is logged
	/// on each read.
	/// </summary>
	bool ShouldAskForCloudFirstLogin
	{
		get 
		{
			var finishedInitialization = BKPlayer.Instance.HasFinishedInitialization;
			var unlocked3rdNode = BKPlayer.Instance.HasUnlockedLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(4u));
			var didNotAskForLogin = !DidAskForLogin;
			var didNotSaveOrLoad = !DidSaveOrLoadGameFromCloud;
			
			bool condition = finishedInitialization && unlocked3rdNode && didNotAskForLogin && didNotSaveOrLoad;
			BFDebug.LogWarning("***Coud Delegate***  shouldAskForFirstLogin " + condition + " finishedInitialization " + finishedInitialization + " unlocked3rdNode " + unlocked3rdNode + " didNotAskForLogin " + didNotAskForLogin + " didNotSaveOrLoad " + didNotSaveOrLoad);
			
			return condition;
		}
	}

	/// <summary>
	/// Confirming the popup opens the combined save-or-load flow, and either kind of success turns
	/// autosave on. DidAskForLogin is set immediately, whatever the user chooses, so the prompt is
	/// shown once while that PlayerPrefs key exists.
	/// </summary>
	void AskForFirstCloudLogin()
	{
		Debug.LogWarning("***Coud Delegate***  !!!Will ask for first login");
		
		System.Action saveSuccess = () => 
		{
			Debug.LogWarning("***Coud Delegate***  !!! First login save");
			Cloud.IsAutoSaveOn = true;
		};
		
		System.Action loadSuccess = () => 
		{
			Debug.LogWarning("***Coud Delegate***  !!! First login load");
			Cloud.IsAutoSaveOn = true;
		};
		
		System.Action failure = () => 
		{
			Debug.LogWarning("***Coud Delegate***  !!! First login failure");
			BKScenesController.Instance.ShowPopup(Language.Get("kCloudTitle"), Language.Get("kCloudGenericFailureMessage"));
		};
		
		System.Action alert = () => 
		{
			OpenSaveOrLoadUI(saveSuccess, loadSuccess, failure);
		};
		
		BKScenesController.Instance.ShowOkCancelPopup(Language.Get("kCloudTitle"), Language.Get("kCloudFirstSaveOrLoadMessage"), alert);
		
		DidAskForLogin = true;
	}

	/// <summary>
	/// All three handlers are set because the cloud's combined UI can end in either a save or a
	/// load.
	/// </summary>
	void SaveOrLoad(System.Action save, System.Action load, System.Action failure)
	{
		SaveSuccessHandler = save;
		LoadSuccessHandler = load;
		FailureHandler = failure;
		
		Cloud.OpenSaveOrLoadUI();
	}
	
	/// <summary>
	/// Only the save and failure handlers are replaced; LoadSuccessHandler keeps its current value.
	/// </summary>
	void SaveGame(System.Action success, System.Action failure)
	{
		SaveSuccessHandler = success;
		FailureHandler = failure;
		
		Cloud.SaveGame ();
	}
	
	/// <summary>
	/// Only the load and failure handlers are replaced; SaveSuccessHandler keeps its current value.
	/// </summary>
	void LoadGame(System.Action success, System.Action failure)
	{
		LoadSuccessHandler = success;
		FailureHandler = failure;
		Cloud.LoadGame();
	}

	/// <summary>
	/// Runs only when an autosave file name is known. It fetches that cloud save's playing time and
	/// overwrites it only when local total playing time is strictly greater. For example, cloud 3h
	/// against local 3h10m saves, while cloud 4h does not.
	/// </summary>
	void AutoSaveIfCurrentSessionIsLongest()
	{
		if (!string.IsNullOrEmpty(AutosaveFilename))
		{
			System.Action<TimeSpan> success = (savedSessionLength) => {
				if (savedSessionLength < BKGameLoader.Instance.TotalPlayingTime)
				{
					Cloud.SaveGameUsingAutosaveFilename();
				}
			};
			
			Cloud.FetchPlayingTimeOfSavedGame(AutosaveFilename, success);
		}
	}

	/// <summary>
	/// Offers to load only when the longest cloud save has strictly more playing time than the
	/// local game. Confirming calls Cloud.LoadGame directly, with no handlers set here, so
	/// LoadSucceeded runs whatever handlers are stored at that moment.
	/// </summary>
	void LookForSavedGames()
	{
		System.Action<TimeSpan> success = (longestOnCloud) => {
			
			if (longestOnCloud > BKGameLoader.Instance.TotalPlayingTime)
			{
				var loadGame = new System.Action(() =>
				{
					Cloud.LoadGame();
				});
				
				BKScenesController.Instance.ShowOkCancelPopup(Language.Get("kCloudTitle"), Language.Get("kCloudSavedGameDetectedMessage"), loadGame);
			}
		};
		
		Cloud.FetchLongestSavedPlayingTime(success);
	}

	/// <summary>
	/// The key's presence is the flag; its stored value is never read.
	/// </summary>
	bool DidAskForLogin
	{
		get {
			return PlayerPrefs.HasKey(kCloudHasAskedForLogin);
		}
		set {
			SetBooleanPref(kCloudHasAskedForLogin, value);
		}
	}
	
	/// <summary>
	/// True writes 1 and false deletes the key, matching the HasKey checks in the readers;
	/// PlayerPrefs are saved immediately.
	/// </summary>
	void SetBooleanPref(string prefKey, bool value)
	{
		if (value)
		{
			PlayerPrefs.SetInt(prefKey, 1);
		}
		else
		{
			PlayerPrefs.DeleteKey(prefKey);
		}
		
		PlayerPrefs.Save();
	}

	bool DidSaveOrLoadGameFromCloud {
		get {
			return PlayerPrefs.HasKey(kCloudDidSaveOrLoadGame);
		}
		set {
			SetBooleanPref(kCloudDidSaveOrLoadGame, value);
		}
	}
	
	/// <summary>
	/// Called after every cloud callback so a later cloud event cannot rerun an earlier request's
	/// handlers.
	/// </summary>
	void CleanHandlers()
	{
		SaveSuccessHandler = null;
		FailureHandler = null;
		LoadSuccessHandler = null;
	}

	/// <summary>
	/// Registers this object with the cloud first. If the user signed in on an earlier run, it
	/// signs in again with no callbacks.
	/// </summary>
	public void Initialize()
	{
		Cloud.Initialize (this);
		
		IsInitialized = true;
		
		if (HasAuthenticatedBefore)
		{
			Authenticate();
		}
	}

	bool IsInitialized
	{
		get;set;
	}
	
	/// <summary>
	/// Set by any successful Authenticate; Logout does not clear it.
	/// </summary>
	bool HasAuthenticatedBefore
	{
		get {
			return PlayerPrefs.HasKey(kCloudHasAuthenticated);
		}
		set {
			SetBooleanPref(kCloudHasAuthenticated, value);
		}
	}

	public bool IsAuthenticated {
		get {
			return Cloud.IsAuthenticated;
		}
	}

	public bool IsAutoSaveOn
	{
		get {
			return Cloud.IsAutoSaveOn;
		}
	}
	
	public void Logout()
	{
		Cloud.SignOut ();
	}

	/// <summary>
	/// Runs the action at once when signed in, otherwise after a successful sign-in. failure is
	/// passed only to Authenticate, so here it runs only when sign-in fails.
	/// </summary>
	void EnsureAuthenticationAndPerform(System.Action authenticatedAction, System.Action failure)
	{
		if (BKGoogleCloudDelegate.Instance.IsAuthenticated)
		{
			authenticatedAction();
		}
		else
		{			
			Authenticate(authenticatedAction, failure);
		}
	}
	
	/// <summary>
	/// The success wrapper also records HasAuthenticatedBefore before running the caller's success
	/// action.
	/// </summary>
	public void Authenticate(System.Action success = null, System.Action failure = null)
	{
		System.Action userFailure = () => {
			
			Debug.LogWarning("***Coud Delegate***   Failure to login");
			
			this.Execute(failure);
		};
		
		System.Action userSuccess = () => {
			
			Debug.LogWarning("***Coud Delegate***   success at login");
			
			HasAuthenticatedBefore = true;
			
			this.Execute(success);
		};
		
		Cloud.Authenticate(userSuccess, userFailure);
	}

	/// <summary>
	/// On success, FinishLoadingGameWithHandler closes the indicator and passes onSuccess to a
	/// popup. A failure in sign-in or loading closes the indicator and passes onFailure to a
	/// failure popup.
	/// </summary>
	public void LoadFromCloudWithUI(System.Action onSuccess = null, System.Action onFailure = null)
	{
		BKScenesController.Instance.OpenActivityIndicator(Language.Get("kCloudLoadGamePromptTitle"), 30, Language.Get("kMessageTiredOfWaiting"), Language.Get("kButtonSkip"), Language.Get("kButtonSkipFormat"));
		
		System.Action failure = () => {
			BKScenesController.Instance.CloseActivityIndicator();
			BKScenesController.Instance.ShowPopup(Language.Get("kCloudTitle"), Language.Get("kCloudLoadFailureMessage"), onFailure);
		};
		
		System.Action mainAction = () => {
			
			System.Action userSuccess = () => {
				FinishLoadingGameWithHandler(onSuccess);
			};
			
			LoadGame(userSuccess, failure);
		};
		
		EnsureAuthenticationAndPerform(mainAction, failure);
	}

	/// <summary>
	/// Same shape as LoadFromCloudWithUI, but success ends with a save popup instead of reopening
	/// the initial scene.
	/// </summary>
	public void SaveToCloudWithUI(System.Action onSuccess = null, System.Action onFailure = null)
	{
		BKScenesController.Instance.OpenActivityIndicator(Language.Get("kCloudSaveGamePromptTitle"), 30, Language.Get("kMessageTiredOfWaiting"), Language.Get("kButtonSkip"), Language.Get("kButtonSkipFormat"));
		
		System.Action failure = () => {
			Debug.LogWarning("***Coud Delegate***  !!!Could not save the game");
			
			BKScenesController.Instance.CloseActivityIndicator();
			BKScenesController.Instance.ShowPopup(Language.Get("kCloudTitle"), Language.Get("kCloudSaveFailureMessage"), onFailure);
		};
		
		System.Action mainAction = () => {
			
			Debug.LogWarning("***Coud Delegate***  !!!Will try to save the game");
			
			System.Action userSuccess = () => {
				Debug.LogWarning("***Coud Delegate***  !!!success");
				
				BKScenesController.Instance.CloseActivityIndicator();
				
				BKScenesController.Instance.ShowPopup(Language.Get("kCloudTitle"), Language.Get("kCloudSaveSuccessMessage"), onSuccess);
			};

			SaveGame(userSuccess, failure);
		};
		
		EnsureAuthenticationAndPerform(mainAction, failure);
	}
	
	/// <summary>
	/// Each outcome closes the indicator before the caller's action is passed to a popup, and a
	/// load goes through FinishLoadingGameWithHandler. The failure popup shows the save failure
	/// message for both saves and loads.
	/// </summary>
	public void OpenSaveOrLoadUI(System.Action saveAction, System.Action loadAction, System.Action failure)
	{
		BKScenesController.Instance.OpenActivityIndicator(Language.Get("kCloudSaveGamePromptTitle"), 30, Language.Get("kMessageTiredOfWaiting"), Language.Get("kButtonSkip"), Language.Get("kButtonSkipFormat"));
		
		System.Action failureWrapper = () => 
		{
			Debug.LogWarning("***Coud Delegate***  !!!Could not save or load the game");
			
			BKScenesController.Instance.CloseActivityIndicator();
			
			BKScenesController.Instance.ShowPopup(Language.Get("kCloudTitle"), Language.Get("kCloudSaveFailureMessage"), failure);
		};
		
		System.Action saveWrapper = () =>
		{
			Debug.LogWarning("***Coud Delegate***  !!!Save success");
			
			BKScenesController.Instance.CloseActivityIndicator();
			
			BKScenesController.Instance.ShowPopup(Language.Get("kCloudTitle"), Language.Get("kCloudSaveSuccessMessage"), saveAction);
		};
		
		System.Action loadWrapper = () =>
		{
			Debug.LogWarning("***Coud Delegate***  !!!Load success");
	
			FinishLoadingGameWithHandler(loadAction);
		};
		
		System.Action mainAction = () => 
		{
			SaveOrLoad(saveWrapper, loadWrapper, failureWrapper);
		};
		
		EnsureAuthenticationAndPerform(mainAction, failureWrapper);
	}

	public void ToggleAutoSave()
	{		
		Cloud.IsAutoSaveOn = !Cloud.IsAutoSaveOn;
	}

	/// <summary>
	/// SaveGameScreenshotTexture later returns the image this caches.
	/// </summary>
	public void CacheScreenshot()
	{
		BKScreenshot.Instance.TakeInSeconds(2);
	}
	
	#region IBFSocialCloudDelegate implementation
	/// <summary>
	/// Label shown for a cloud save: the current region name and the number of seen kittens, each
	/// joined with a localized label.
	/// </summary>
	public string SaveGameDescription {
		get {
			return Language.Get("kCloudSaveFileNameRegionName") + " " + BKPlayer.Instance.Region.Name + ", "
					+ BKPlayer.Instance.SeenKittens.Count + " " + Language.Get("kCloudSaveFileNameSeenKittens");
		}
	}
	
	public string SaveOrLoadPromptTitle {
		get { return Language.Get ("kCloudSaveOrLoadGamePromptTitle"); }
	}
	
	public string SaveGamePromptTitle {
		get { return Language.Get("kCloudSaveGamePromptTitle"); }
	}
	
	public string LoadGamePromptTitle {
		get { return Language.Get("kCloudLoadGamePromptTitle"); }
	}
	
	public uint NumberOfSavesToShow {
		get { return BKConstants.kNumberOfSavedToShowForCloud; }
	}
	
	/// <summary>
	/// Null means no autosave file, and setting null deletes the key. SaveSucceeded and
	/// LoadSucceeded set it, so autosave targets the file last saved or loaded.
	/// </summary>
	public string AutosaveFilename {
		get {
			if (PlayerPrefs.HasKey(kCloudAutosaveFilename))
			{
				return PlayerPrefs.GetString(kCloudAutosaveFilename);
			}
			
			return null;
		}
		set {
			if (value == null)
			{
				PlayerPrefs.DeleteKey(kCloudAutosaveFilename);
			}
			else
			{
				PlayerPrefs.SetString(kCloudAutosaveFilename, value);
			}
			
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Uploads BKGameLoader.GameData, the unsigned UTF-8 JSON, not the signed local file.
	/// </summary>
	public byte[] DataToSave {
		get {
			return BKGameLoader.Instance.GameData;
		}
	}

	public Texture2D SaveGameScreenshotTexture {
		get {
			
			// Only logged; a null texture is still returned.
			if (BKScreenshot.Instance.CachedScreenshot == null)
			{
				Debug.LogWarning("*****Null SCREENSHOT");
			}
			
			return BKScreenshot.Instance.CachedScreenshot;
		}
	}
	
	public TimeSpan TotalPlayingTime {
		get {
			return BKGameLoader.Instance.TotalPlayingTime;
		}
	}
	
	public void HandleFailure ()
	{
		this.Execute (FailureHandler);
		CleanHandlers ();
	}
	
	/// <summary>
	/// The file name and flag are stored before the handler runs. CleanHandlers runs afterwards, so
	/// it also clears handlers stored by a request started inside the handler.
	/// </summary>
	public void SaveSucceeded (string filename)
	{
		AutosaveFilename = filename;
		
		DidSaveOrLoadGameFromCloud = true;
		
		this.Execute (SaveSuccessHandler);
		CleanHandlers ();
	}
	
	public void LoadSucceeded (string filename, byte[] data)
	{
		DidSaveOrLoadGameFromCloud = true;
		
		AutosaveFilename = filename;
		// Replaces the player, writes the local file and raises OnGameSaved and OnGameDataLoaded
		// before the load handler runs.
		BKGameLoader.Instance.LoadGameData(data);
		
		this.Execute (LoadSuccessHandler);
		CleanHandlers ();
	}
	#endregion

	/// <summary>
	/// Caches a screenshot, then shows the one-time login prompt if ShouldAskForCloudFirstLogin
	/// holds.
	/// </summary>
	public void HandleOnRegionSceneOpenedAfterWinningBattle() 
	{
		Debug.LogWarning("***Coud Delegate***  HandleOnRegionSceneOpenedAfterWinningBattle");
		CacheScreenshot();
		
		if (ShouldAskForCloudFirstLogin)
		{
			AskForFirstCloudLogin();
		}
	}

	public void HandleOnGameSaved ()
	{
		Debug.LogWarning("***Coud Delegate***  HandleOnGameSaved");
		// Cloud autosave needs both sign-in and autosave on; the playing-time comparison happens
		// in AutoSaveIfCurrentSessionIsLongest.
		if (IsAuthenticated && Cloud.IsAutoSaveOn)
		{
			AutoSaveIfCurrentSessionIsLongest();
		}	
	}
	
	/// <summary>
	/// If the user signed in on an earlier run but is not signed in now, this signs in first and
	/// then looks for a longer cloud save. If already signed in, it looks at once. A user who never
	/// signed in is not prompted.
	/// </summary>
	public void HandleOnGameLoaded() 
	{
		CacheScreenshot();
		
		var continueLoadingProcess = new System.Action(() =>
		                                               {
			LookForSavedGames();
		});
		
		if (HasAuthenticatedBefore && !IsAuthenticated)
		{
			Authenticate(continueLoadingProcess);
		}
		else if (IsAuthenticated)
		{
			continueLoadingProcess();
		}
	}
} 
