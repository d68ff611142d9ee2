/*
 * Routes the game between its screens and popups. Almost every method loads a prefab by name from
 * Resources, instantiates it, fills in the view controller component on it (text, model objects,
 * enter and close callbacks) and passes the instance to the BFViewManager singleton for display.
 * OpenInitialScene chooses the first screen from BKPlayer state. The first-time flow chains
 * character selection and team selection through close callbacks that save the game and call
 * OpenFTUScene again until initialization is finished. World, region and battle scenes call
 * CloseAll before displaying; other views do not. The game menu and the activity indicator bypass
 * the view manager and are parented directly under the top view controller's Canvas.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BFObjectExtensions;

/// <summary>
/// Other code reaches it through BFSingleton&lt;BKScenesController&gt;.Instance, and OpenMoreGames
/// calls itself the same way.
/// </summary>
public class BKScenesController : BFSingleton<BKScenesController> {

	/// <summary>
	/// Raised through the Notify extension as the last step of OpenInitialScene, after whichever
	/// starting scene was chosen has been requested.
	/// </summary>
	public event Action OnInitialSceneOpened;

	/// <summary>
	/// Holds the indicator created by OpenActivityIndicator. A non-null value makes further open
	/// calls do nothing, and CloseActivityIndicator destroys the object and resets this to null.
	/// </summary>
	private BKActivityIndicator ActivityIndicator { get; set; }
	/// <summary>
	/// Within this class it is only ever written in OpenEndGameScene, which sets it to null.
	/// </summary>
	public BKBattleUIController BattleLayer { get; set; }
	/// <summary>
	/// Set by OpenKittenTutorialWithText to the most recently opened tutorial controller; this
	/// class never clears it.
	/// </summary>
	public BKTutorialVC TutorialVC { get; set; }

	public void OpenInitialScene() {
		// The map music starts before the branch, so both the returning-player path and the
		// first-time path begin with it.
		BFSingleton<BFSoundPlayer>.Instance.PlayMusicWithName("map");
		// Players who have finished initialization skip the first-time flow entirely.
		if(BFSingleton<BKPlayer>.Instance.HasFinishedInitialization) {
			OpenInitializedUserFirstScene();
		} else {
			OpenFTUScene();
		}
		this.Notify(OnInitialSceneOpened);
	}

	private void OpenInitializedUserFirstScene() {
		// Whether the region with definition code 1 is completed picks the start screen: completed
		// opens the world map, otherwise the region screen.
		if(BFSingleton<BKPlayer>.Instance.HasCompletedRegion(BFGameObjectDef.DefinitionWithCode<BKRegionDef>(1))) {
			OpenWorldScene();//Worldmap
		} else {
			OpenRegionScene();
		}
		
		// The interstitial is requested after the scene has been opened, and only for players
		// flagged to see advertisements.
		if(BFSingleton<BKPlayer>.Instance.ShouldSeeAdvertisments) {
			BFDebug.LogWarning("Will show app start interstitial");
			BFSingleton<BKChartboostDelegate>.Instance.ShowInterstitialForLocation("App launch");
		} else {
			BFDebug.LogWarning("NO interstitials");
		}
	}

	/// <summary>
	/// Checks the first-time steps in order, character before team. Each step's close callback
	/// calls this again while HasFinishedInitialization is false, so the flow resumes at the first
	/// step still not done.
	/// </summary>
	private void OpenFTUScene() {
		if(!BFSingleton<BKPlayer>.Instance.HasSelectedCharacter) {
			OpenFTUCharacterSelectionScene();
		} else if(!BFSingleton<BKPlayer>.Instance.HasSelectedTeam) {
			OpenFTUTeamSelectionScene();
		} else {
		}

	}

	/// <summary>
	/// Single-button message with the default alert title and no callbacks.
	/// </summary>
	public void OpenCorruptedPlayerDataFoundPopup() {
		ShowPopup(Language.Get("kDefaultAlertTitle"), Language.Get("kCorruptedPlayerDataFoundMessage"));
	}

	public void ShowCannotLoadGamePopup() {
		ShowOkCancelPopup(Language.Get("kDefaultAlertTitle"), Language.Get("kCannotLoadGameMessage"),()=>{

		});
	}

	/// <summary>
	/// Single-button form of the BKMessagePopup prefab. Each call makes a new instance, and
	/// closeBlock and onEnterBlock may be null; they are stored on the controller as given.
	/// </summary>
	public void ShowPopup(string title, string message, Action closeBlock = null, Action onEnterBlock = null) {
		var popupPrefab = (GameObject)Resources.Load("BKMessagePopup", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var messagePopupVC = popup.GetComponent<BKMessagePopupVC>();
		messagePopupVC.OnCloseAction = closeBlock;
		messagePopupVC.OnEnterAction = onEnterBlock;
		messagePopupVC.Title = title;
		messagePopupVC.Message = message;
		messagePopupVC.OkMode();
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// Uses the same prefab as ShowPopup but switches it to two buttons. okAction and cancelAction
	/// are only stored here; the controller decides when each runs.
	/// </summary>
	public void ShowOkCancelPopup(string title, string message, Action okAction, Action cancelAction = null, Action closeBlock = null, Action onEnterBlock = null) {
		var popupPrefab = (GameObject)Resources.Load("BKMessagePopup", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var messagePopupVC = popup.GetComponent<BKMessagePopupVC>();
		messagePopupVC.OnCloseAction = closeBlock;
		messagePopupVC.OnEnterAction = onEnterBlock;
		messagePopupVC.Title = title;
		messagePopupVC.Message = message;
		messagePopupVC.OkCancelMode();
		messagePopupVC.OkAction = okAction;
		messagePopupVC.CancelAction = cancelAction;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// onlyResumeButton is handed straight to the pause menu controller, which decides which
	/// buttons it shows.
	/// </summary>
	public void OpenPauseMenu(bool onlyResumeButton, Action closeBlock = null, Action onEnterBlock = null) {
		var popupPrefab = (GameObject)Resources.Load("BKPauseMenu", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var pauseMenuVC = popup.GetComponent<BKPauseMenuVC>();
		pauseMenuVC.OnCloseAction = closeBlock;
		pauseMenuVC.OnEnterAction = onEnterBlock;
		pauseMenuVC.OnlyResumeButton = onlyResumeButton;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	public void OpenKittenSelectionPopup() {
		// The screen is tracked before the prefab is loaded, so the event is sent even if loading
		// fails.
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.TrackScreen("Kitten Selection Popup");
		var popupPrefab = (GameObject)Resources.Load("BKKittenSelection", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// Opens on the Meowbux section unless a section is given. The caller's closeBlock is wrapped
	/// rather than stored directly, so an ad step can follow it.
	/// </summary>
	public void OpenStore(BKStoreVC.BKStoreSection section = BKStoreVC.BKStoreSection.kStoreSectionMeowbux, Action closeBlock = null, Action onEnterBlock = null) {
		BFDebug.Trace();
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.TrackScreen("Store");
		var storeVCPrefab = (GameObject)Resources.Load("BKStoreVC", typeof(GameObject));
		var storeVC = (GameObject)GameObject.Instantiate(storeVCPrefab);

		//click on close button
		Action onCloseAction = () => {
			// Inside the wrapper, the caller's close logic runs first, and the interstitial is
			// requested afterwards for players who should see ads.
			if(closeBlock != null) closeBlock();
			Debug.LogWarning("Will show iterstitials");
			if (BFSingleton<BKPlayer>.Instance.ShouldSeeAdvertisments) {
				BFSingleton<BKChartboostDelegate>.Instance.ShowInterstitialForLocation("Store opened");
			}
		};

		BKStoreVC storeViewController = storeVC.GetComponent<BKStoreVC>();
		storeViewController.CurrentSection = section;
		storeViewController.OnEnterAction = onEnterBlock;
		storeViewController.OnCloseAction = onCloseAction;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(storeVC);
	}

	/// <summary>
	/// Prompt that leads into the store. Only CancelAction is wired, and it calls OpenStore with
	/// storeSection, so that button of the BKStoreMessagePopup prefab is the route into the store.
	/// </summary>
	public void ShowStorePopupWith(string message, BKStoreVC.BKStoreSection storeSection) {
		var popupPrefab = (GameObject)Resources.Load("BKStoreMessagePopup", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);

		Action cancelAction = delegate{
			OpenStore(storeSection);
		};

		var messagePopupVC = popup.GetComponent<BKMessagePopupVC>();
		messagePopupVC.CancelAction = cancelAction;
		messagePopupVC.Title = Language.Get("kDefaultAlertTitle");
		messagePopupVC.Message = message;
		messagePopupVC.OkCancelMode();
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);

	}

	/// <summary>
	/// Each of these four helpers pairs a not-enough message with the matching store section; for
	/// example, a food shortage leads to kStoreSectionFood.
	/// </summary>
	public void ShowNeedMoreFoodPopup(Action closeBlock = null, Action onEnterBlock = null) {
		ShowStorePopupWith(Language.Get("kMessageNotEnoughFood"),BKStoreVC.BKStoreSection.kStoreSectionFood);
	}
	public void ShowNeedMoreCaptureBreadPopup(Action closeBlock = null, Action onEnterBlock = null) {
		ShowStorePopupWith(Language.Get("kMessageNotEnoughCaptureBread"),BKStoreVC.BKStoreSection.kStoreSectionCaptureBread);
	}
	public void ShowNeedMoreMeowBuxPopup(Action closeBlock = null, Action onEnterBlock = null) {
		ShowStorePopupWith(Language.Get("kMessageNotEnoughMeowbux"),BKStoreVC.BKStoreSection.kStoreSectionMeowbux);
	}
	public void ShowNeedMoreFlourPopup(Action closeBlock = null, Action onEnterBlock = null) {
		ShowStorePopupWith(Language.Get("kMessageNotEnoughFlour"),BKStoreVC.BKStoreSection.kStoreSectionFlour);
	}


	/// <summary>
	/// The arrow position comes from the BKTutorial singleton rather than the caller; showsArrow is
	/// passed alongside it to SetText.
	/// </summary>
	public void OpenKittenTutorialWithText(string message, bool showsArrow = false, Action closeBlock = null, Action onEnterBlock =null) {
		var popupPrefab = (GameObject)Resources.Load("BKTutorial", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var tutorialViewController = popup.GetComponent<BKTutorialVC>();
		tutorialViewController.OnCloseAction = closeBlock;
		tutorialViewController.OnEnterAction = onEnterBlock;
		tutorialViewController.SetText(message, showsArrow, BFSingleton<BKTutorial>.Instance.ArrowPos);
		// Stored before display, so TutorialVC already refers to this controller while the view
		// manager shows it.
		this.TutorialVC = tutorialViewController;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// Win screen with only the caller's callbacks; the controller gets no battle data from here.
	/// </summary>
	public void OpenWinVC(Action closeBlock = null, Action onEnterBlock = null) {
		var popupPrefab = (GameObject)Resources.Load("BKWinVC", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var winViewController = popup.GetComponent<BKWinVC>();
		winViewController.OnCloseAction = closeBlock;
		winViewController.OnEnterAction = onEnterBlock;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// The captured kitten is handed to the controller before display.
	/// </summary>
	public void OpenKittenCapturePopupWithCloseBlock(BKKitten kitten, Action closeBlock = null, Action onEnterBlock = null) {
		var popupPrefab = (GameObject)Resources.Load("BKKittenCaptureVC", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var kittenCaptureViewController = popup.GetComponent<BKKittenCaptureVC>();
		kittenCaptureViewController.OnCloseAction = closeBlock;
		kittenCaptureViewController.OnEnterAction = onEnterBlock;
		kittenCaptureViewController.Kitten = kitten;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// Same pattern with the rarity upgrade prefab and the given kitten.
	/// </summary>
	public void OpenRarityUpgradePopupWithKitten(BKKitten kitten, Action closeBlock = null, Action onEnterBlock = null) {
		var popupPrefab = (GameObject)Resources.Load("BKRarityUpgradePopup", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var controller = popup.GetComponent<BKRarityUpgradePopupVC>();
		controller.OnCloseAction = closeBlock;
		controller.OnEnterAction = onEnterBlock;
		controller.Kitten = kitten;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// Unlike the win screen, the lose screen receives the battle object.
	/// </summary>
	public void OpenLoseVC(BKBattle battle, Action closeBlock = null, Action onEnterBlock = null) {
		var popupPrefab = (GameObject)Resources.Load("BKLoseVC", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var loseVC = popup.GetComponent<BKLoseVC>();
		loseVC.OnCloseAction = closeBlock;
		loseVC.OnEnterAction = onEnterBlock;
		loseVC.Battle = battle;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// The kitten to rename is set on the controller before display.
	/// </summary>
	public void OpenKittenRenamePopup(BKKitten capturedKitten, Action closeBlock = null, Action onEnterBlock = null) {
		var popupPrefab = (GameObject)Resources.Load("BKKittenRenameVC", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var vc = popup.GetComponent<BKKittenRenameVC>();
		vc.OnEnterAction = onEnterBlock;
		vc.OnCloseAction = closeBlock;
		vc.Kitten = capturedKitten;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// CloseAll runs first so the battle view replaces everything open; no controller fields are
	/// set, and no callbacks are taken.
	/// </summary>
	public void OpenBattleScene() {
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.TrackScreen("Battle");
		BFSingleton<BFViewManager>.Instance.CloseAll();
		var prefabLayer = (GameObject)Resources.Load("BKBattle", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(prefabLayer);
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// The caller's ok and cancel blocks go to the level start controller.
	/// </summary>
	public void OpenEnterBattleWith(Action okBlock, Action cancelBlock) {
		var popupPrefab = (GameObject)Resources.Load("BKLevelStartPopup", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var vc = popup.GetComponent<BKLevelStartPopupVC>();
		vc.OkBlock = okBlock;
		vc.CancelBlock = cancelBlock;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
		// After the popup is displayed, the enterStartBattle tutorial event is fired, but only
		// once the location with definition code 25 is unlocked.
		if (BFSingleton<BKPlayer>.Instance.HasUnlockedLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(25))) {
			BFSingleton<BKTutorial>.Instance.ProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_enterStartBattle);
		}
	}

	/// <summary>
	/// Clears all views before showing the world map, like the region and battle scenes.
	/// </summary>
	public void OpenWorldScene(Action closeBlock = null, Action onEnterBlock = null) {
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.TrackScreen("World");
		BFSingleton<BFViewManager>.Instance.CloseAll();
		BFDebug.Trace();
		var popupPrefab = (GameObject)Resources.Load("BKWorldVC", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var worldViewController = popup.GetComponent<BKWorldVC>();
		worldViewController.OnEnterAction = onEnterBlock;
		worldViewController.OnCloseAction = closeBlock;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// The close callback is always a non-null lambda that runs closeBlock only when one was given,
	/// so the squad controller never receives a null close action.
	/// </summary>
	public void OpenSquad(Action closeBlock = null, Action onEnterBlock = null) {
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.TrackScreen("Dojo");
		var popupPrefab = (GameObject)Resources.Load("BKSquad", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var squadViewController = popup.GetComponent<BKSquadVC>();
		squadViewController.OnEnterAction = onEnterBlock;
		squadViewController.OnCloseAction = () => {
			if(closeBlock != null) closeBlock();
		};
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// Not passed to BFViewManager. Instead it is parented under the Canvas of the current top view
	/// controller, so it shows inside that view.
	/// </summary>
	public void OpenGameMenu(Action closeBlock = null, Action enterBlock = null) {
		var popupPrefab = (GameObject)Resources.Load("BKGameMenuVC", typeof(GameObject));
		var popup = GameObject.Instantiate(popupPrefab) as GameObject;
		var vc = popup.GetComponent<BKGameMenuVC>();

		vc.OnCloseAction = closeBlock;
		vc.OnEnterAction = enterBlock;

		// Needs a top view controller that carries a Canvas component; the reparenting below
		// depends on it.
		var topViewController = BFSingleton<BFViewManager>.Instance.TopViewController;
		var canvas = topViewController.GetComponent<Canvas>();
		vc.transform.SetParent(canvas.transform);
		RectTransform rt = vc.GetComponent<RectTransform>();
		// The offsets are applied after anchoredPosition, and zero offsets put the rect's edges
		// exactly on its anchors, so the final placement follows the prefab's anchors. The scale
		// is reset to 1 because SetParent keeps world scale by default.
		rt.anchoredPosition = new Vector3(240f, 0f, 0f);
		rt.localScale = new Vector3(1f, 1f, 1f);
		rt.offsetMax = Vector2.zero;
		rt.offsetMin = Vector2.zero;
	}

	/// <summary>
	/// Same CloseAll-then-display pattern as the world scene, using the BKRegion prefab.
	/// </summary>
	public void OpenRegionScene(Action closeBlock = null, Action enterBlock = null) {
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.TrackScreen("Region");
		BFSingleton<BFViewManager>.Instance.CloseAll();
		BFDebug.Trace();
		var popupPrefab = (GameObject)Resources.Load("BKRegion", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var regionViewController = popup.GetComponent<BKRegionVC>();
		regionViewController.OnEnterAction = enterBlock;
		regionViewController.OnCloseAction = closeBlock;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// The text is set on the controller before display.
	/// </summary>
	public void OpenGenericNotificationWithText(string text, Action closeBlock = null, Action enterBlock = null) {
		BFDebug.Trace();
		var popupPrefab = (GameObject)Resources.Load("BKGenericNotificationPopupVC", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var vc = popup.GetComponent<BKGenericNotificationPopupVC>();
		vc.OnEnterAction = enterBlock;
		vc.OnCloseAction = closeBlock;
		vc.Text = text;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// Bakery and settings below follow the same track, load, set callbacks, display sequence.
	/// </summary>
	public void OpenBakery(Action closeBlock = null, Action onEnterBlock = null) {
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.TrackScreen("Bakery");
		var popupPrefab = (GameObject)Resources.Load("BKBakeryVC", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var bakeryViewController = popup.GetComponent<BKBakeryVC>();
		bakeryViewController.OnEnterAction = onEnterBlock;
		bakeryViewController.OnCloseAction = closeBlock;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	public void OpenSettings(Action closeBlock = null, Action onEnterBlock = null) {
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.TrackScreen("Settings");
		var popupPrefab = (GameObject)Resources.Load("BKSettingsVC", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var settingsVC = popup.GetComponent<BKSettingsVC>();
		settingsVC.OnEnterAction = onEnterBlock;
		settingsVC.OnCloseAction = closeBlock;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	public void OpenAchievements(Action closeBlock = null, Action onEnterBlock = null) {
		BFDebug.Trace();
	}

	public void OpenAdoption(Action closeBlock = null, Action onEnterBlock = null) {
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.TrackScreen("Adoption Center");
		BFDebug.Trace();
	}

	public void OpenFriendsVC(Action closeBlock = null, Action onEnterBlock = null) {
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.TrackScreen("Social");
		BFDebug.Trace();
	}

	/// <summary>
	/// The closure shows the empty-offerwall message popup. When or whether it runs is decided by
	/// BKTapjoyDelegate.
	/// </summary>
	public void OpenOfferwall(Action closeBlock = null, Action onEnterBlock =null) {
		BFDebug.Trace();
		Action noOffersClosure = () => {
			ShowPopup(Language.Get("kDefaultAlertTitle"),Language.Get("kMessageOfferwallEmpty"));
		};
		BFSingleton<BKTapjoyDelegate>.Instance.ShowOfferwall(noOffersClosure);
	}

	/// <summary>
	/// The closure is invoked right away, so after tracking the caller's closeBlock runs
	/// synchronously before this method returns.
	/// </summary>
	public void OpenSlotsVC(Action closeBlock = null, Action onEnterBlock = null) {
		BFDebug.Trace();
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.TrackScreen("Slots");
		Action noSlotsClosure = () => {
			if(closeBlock != null) closeBlock();
		};
		noSlotsClosure();
	}

	public void ShowNoInternetPopup(Action closeBlock = null, Action onEnterBlock = null) {
		BFDebug.Trace();
	}

	/// <summary>
	/// Splash with no controller setup and no callbacks.
	/// </summary>
	public void OpenRandomEncounterSplash() {
		var popupPrefab = (GameObject)Resources.Load("BKRandomEncounter", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// With no internet it goes to ShowNoInternetPopup. With internet it shows more apps only if
	/// the delegate reports some; otherwise it does nothing.
	/// </summary>
	public void OpenMoreGames() {
		BFDebug.Trace();
		if(!BFNetwork.IsInternetAvailable) {
			BFSingleton<BKScenesController>.Instance.ShowNoInternetPopup();
		} else if(BFSingleton<BKChartboostDelegate>.Instance.HasMoreApps) {
			BFSingleton<BKChartboostDelegate>.Instance.ShowMoreApps();
		}
	}

	/// <summary>
	/// The default showCloseButtonInSeconds of int.MaxValue puts the close button so far away
	/// (about 68 years of seconds) that it never appears in practice. If an indicator is already
	/// held, the call does nothing, and its arguments, including a new message, are ignored.
	/// </summary>
	public void OpenActivityIndicator(string message = null, int showCloseButtonInSeconds = int.MaxValue, string closeMessage = null, string closeBtnTxt = null, string countdownBtnFormat = null, Action onSkipAction = null) {
		if(ActivityIndicator == null) {
			var popupPrefab = (GameObject)Resources.Load("BKActivityIndicator", typeof(GameObject));
			var popup = GameObject.Instantiate(popupPrefab) as GameObject;

			// Like OpenGameMenu, it is attached under the top view controller's Canvas instead of
			// being displayed through BFViewManager.
			var topViewController = BFSingleton<BFViewManager>.Instance.TopViewController;
			var canvas = topViewController.GetComponent<Canvas>();
			popup.transform.SetParent(canvas.transform);
			var rt = popup.GetComponent<RectTransform>();
			rt.anchoredPosition = new Vector3(0f, 0f, 0f);
			rt.localScale = new Vector3(1f, 1f, 1f);
			rt.offsetMax = Vector2.zero;
			rt.offsetMin = Vector2.zero;


			var vc = popup.GetComponent<BKActivityIndicator>();
			vc.Message = message;

			vc.CloseButtonText = closeBtnTxt;
			vc.CloseMessage = closeMessage;

			vc.ShowCloseButtonInSeconds = showCloseButtonInSeconds;
			vc.CloseButtonCountdownFormat = countdownBtnFormat;
			// onSkipAction becomes the indicator's close action.
			vc.OnCloseAction = onSkipAction;
			ActivityIndicator = vc;
		}
	}

	/// <summary>
	/// Destroy removes the object only at the end of the frame, but the property is reset at once,
	/// so an OpenActivityIndicator call later in the same frame creates a new one.
	/// </summary>
	public void CloseActivityIndicator() {
		if(ActivityIndicator != null) {
			GameObject.Destroy(ActivityIndicator.gameObject);
			ActivityIndicator = null;
		}
	}

	/// <summary>
	/// equipBlock is stored on the inventory controller, which calls it with the chosen BKBreadDef.
	/// </summary>
	public void OpenInventoryWithEquipBlock(Action<BKBreadDef> equipBlock) {
		var popupPrefab = (GameObject)Resources.Load("BKInventory", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var inventoryVC = popup.GetComponent<BKInventoryVC>();
		inventoryVC.EquipBlock = equipBlock;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// The BKKittenDetailsVC prefab carries a BKCatDetailsVC component. The selected kitten and
	/// definition go in together with the full lists.
	/// </summary>
	public void OpenKittenDetailsPopup(BKKitten kitten, BKKittenDef kittenDef, List<BKKitten> kittens, List<BKKittenDef> kittenDefs, Action closeBlock = null, Action onEnterBlock = null) {
		var popupPrefab = (GameObject)Resources.Load("BKKittenDetailsVC", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var kittenDetailsVC = popup.GetComponent <BKCatDetailsVC>();
		kittenDetailsVC.OnEnterAction = onEnterBlock;
		kittenDetailsVC.OnCloseAction = closeBlock;
		kittenDetailsVC.Kitten = kitten;
		kittenDetailsVC.Kittens = kittens;
		kittenDetailsVC.KittenDefs = kittenDefs;
		kittenDetailsVC.KittenDef = kittenDef;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// Checks whether a region with the next code exists. For example, finishing region 3 shows the
	/// congrats screen only if region 4 is defined. Otherwise the end-game scene opens, and in that
	/// branch it sets its own callbacks to null.
	/// </summary>
	public void OpenCongrats(BKRegionDef region, Action closeBlock = null, Action onEnterBlock = null) {
		if (BFGameObjectDef.IsAvailableDefinitionWithCode<BKRegionDef>(region.Code+1)) {
			var popupPrefab = (GameObject)Resources.Load("BKCongratsVC", typeof(GameObject));
			var popup = (GameObject)GameObject.Instantiate(popupPrefab);
			var congratsVC = popup.GetComponent<BKCongratsVC>();
			congratsVC.OnEnterAction = onEnterBlock;
			congratsVC.OnCloseAction = closeBlock;
			congratsVC.Region = region;
			BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
		} else {
			this.OpenEndGameScene();
		}
	}

	/// <summary>
	/// The oven is handed to the recipe book controller before display.
	/// </summary>
	public void OpenRecipeBook(BKOven oven, Action closeBlock = null, Action onEnterBlock = null) {
		var popupPrefab = (GameObject)Resources.Load("BKRecipesBook", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var vc = popup.GetComponent<BKRecipesBookVC>();
		vc.OnCloseAction = closeBlock;
		vc.OnEnterAction = onEnterBlock;
		vc.Oven = oven;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// The kitten is set on the treat region controller.
	/// </summary>
	public void OpenTreatRegionPopupWithKitten(BKKitten k, Action closeBlock = null, Action onEnterBlock = null) {
		var popupPrefab = (GameObject)Resources.Load("BKTreatRegionPopup", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var vc = popup.GetComponent<BKTreatRegionPopupVC>();
		vc.OnCloseAction = closeBlock;
		vc.OnEnterAction = onEnterBlock;
		vc.Kitten = k;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// Icon and message both follow BoostType: an XP boost uses the XP icon and text, and any other
	/// type falls through to the loot versions.
	/// </summary>
	public void ShowBoostExpired(Action closeBlock = null, Action onEnterBlock = null) {
		var icon = BFSingleton<BKPlayer>.Instance.BoostType == BKBoost.BKBoostType.KBKBoostTypeXP ? "icon_boost_xp" : "icon_boost_loot";
		var message = BFSingleton<BKPlayer>.Instance.BoostType == BKBoost.BKBoostType.KBKBoostTypeXP ? Language.Get("kBoostExpiredBody_XP") : Language.Get("kBoostExpiredBody_Loot");
		var popupPrefab = (GameObject)Resources.Load("BKBoostPopup", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		var vc = popup.GetComponent<BKBoostPopupVC>();
		vc.OnCloseAction = closeBlock;
		vc.OnEnterAction = onEnterBlock;
		vc.Message = message;
		vc.Icon = icon;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// Reward view with no controller setup.
	/// </summary>
	public void OpenVIPReward() {
		var popupPrefab = (GameObject)Resources.Load("BKVIPReward", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// On close the game is saved first. If initialization is still unfinished, OpenFTUScene runs
	/// again and picks the next missing step.
	/// </summary>
	public void OpenFTUCharacterSelectionScene() {
		var popupPrefab = (GameObject)Resources.Load("BKFTCharacterSelection", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		Action onCloseAction = () => {
			BFSingleton<BKGameLoader>.Instance.SaveGame();
			if(!BFSingleton<BKPlayer>.Instance.HasFinishedInitialization) {
				OpenFTUScene();
			}
		};
		var viewController = popup.GetComponent<BKFTCharacterSelectionVC>();
		viewController.OnCloseAction = onCloseAction;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// On close the game is saved. If initialization is still unfinished, the first-time flow
	/// continues. Otherwise the player gets the same first scene as a returning player, including
	/// the possible interstitial, and then the enterRegion tutorial event fires.
	/// </summary>
	public void OpenFTUTeamSelectionScene() {
		var popupPrefab = (GameObject)Resources.Load("BKChooseTeam", typeof(GameObject));
		var popup = (GameObject)GameObject.Instantiate(popupPrefab);
		Action onCloseAction = () => {
			BFSingleton<BKGameLoader>.Instance.SaveGame();
			if(!BFSingleton<BKPlayer>.Instance.HasFinishedInitialization) {
				OpenFTUScene();
			} else {
				OpenInitializedUserFirstScene();
				BFSingleton<BKTutorial>.Instance.ProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_enterRegion);
			}
		};
		var viewController = popup.GetComponent<BKChooseTeamVC>();
		viewController.OnCloseAction = onCloseAction;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

	/// <summary>
	/// Tracks both the screen and the game-end event, then shows the end-game layer without calling
	/// CloseAll first.
	/// </summary>
	public void OpenEndGameScene() {
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.TrackScreen("End Game");
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.PlayerEndedGame();
		BattleLayer = null;
		var prefabLayer = (GameObject)Resources.Load("BKEndgameLayer", typeof(GameObject));
		var popup = ((GameObject)GameObject.Instantiate(prefabLayer));
		var vc = popup.GetComponent<BKEndgameLayerVC>();
		// Callbacks are set to null explicitly, so the end-game controller never runs caller code
		// on enter or close.
		vc.OnCloseAction = null;
		vc.OnEnterAction = null;
		BFSingleton<BFViewManager>.Instance.DisplayViewController(popup);
	}

}
