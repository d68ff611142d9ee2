/*
 * Connects game events to their handlers. Initialize subscribes eight handlers to events on the
 * game loader, player, battle controller and scenes controller singletons, and each handler passes
 * the event on with one call to another singleton: the cloud delegate, the events tracker or the
 * game loader behaviour. TearDown removes the same eight handlers. Calling Initialize twice
 * without TearDown adds each handler twice, so every event would then be forwarded twice.
 */
using UnityEngine;

public class BKEventsDispatcher : BFSingleton<BKEventsDispatcher> {
	
	public void Initialize(){
		
		// Save and load events go straight to the cloud delegate. Game state therefore reaches it
		// only through these subscriptions.
		BFSingleton<BKGameLoader>.Instance.OnGameSaved += HandleOnGameSaved;
		BFSingleton<BKGameLoader>.Instance.OnGameLoaded += HandleOnGameLoaded;
		//--------- Player
		BFSingleton<BKPlayer>.Instance.OnPlayerCapturedKitten += HandleOnPlayerCapturedKitten;
		BFSingleton<BKPlayer>.Instance.OnPlayerUnlockedLocation += HandleOnPlayerUnlockedLocation;

		BFSingleton<BKPlayer>.Instance.OnPlayerSelectedGender += HandleOnPlayerSelectedGender;
		BFSingleton<BKPlayer>.Instance.OnPlayerSelectedInitialTeam += HandleOnPlayerSelectedInitialTeam;
		
		//--------- Battle
		BFSingleton<BKBattleController>.Instance.OnRegionSceneOpenedAfterWinningBattle += HandleOnRegionSceneOpenedAfterWinningBattle;
		
		//--------- Scenes
		
		BFSingleton<BKScenesController>.Instance.OnInitialSceneOpened += HandleOnInitialSceneOpened;
	}
	
	/// <summary>
	/// Removes handlers in the reverse order of Initialize. It takes the same handler methods, so
	/// it must run on the same instance that subscribed.
	/// </summary>
	public void TearDown(){
		BFSingleton<BKScenesController>.Instance.OnInitialSceneOpened -= HandleOnInitialSceneOpened;
		BFSingleton<BKBattleController>.Instance.OnRegionSceneOpenedAfterWinningBattle -= HandleOnRegionSceneOpenedAfterWinningBattle;
		BFSingleton<BKPlayer>.Instance.OnPlayerCapturedKitten -= HandleOnPlayerCapturedKitten;
		BFSingleton<BKPlayer>.Instance.OnPlayerSelectedInitialTeam -= HandleOnPlayerSelectedInitialTeam;
		BFSingleton<BKPlayer>.Instance.OnPlayerSelectedGender -= HandleOnPlayerSelectedGender;
		BFSingleton<BKPlayer>.Instance.OnPlayerUnlockedLocation -= HandleOnPlayerUnlockedLocation;
		BFSingleton<BKGameLoader>.Instance.OnGameLoaded -= HandleOnGameLoaded;
		BFSingleton<BKGameLoader>.Instance.OnGameSaved -= HandleOnGameSaved;
	}
	
	#region GameLoader event handling
		
	void HandleOnGameSaved(){
		BFSingleton<BKGoogleCloudDelegate>.Instance.HandleOnGameSaved();
	}

	void HandleOnGameLoaded(){
		BFSingleton<BKGoogleCloudDelegate>.Instance.HandleOnGameLoaded();
	}	
	#endregion
	
	
	#region Player event handling
	
	void HandleOnPlayerCapturedKitten(BKKitten k){
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.PlayerCapturedKitten(k);
	}
	
	void HandleOnPlayerUnlockedLocation(BKLocationDef loc){
		// Writes a warning-level log line on every unlock before the unlock is tracked.
		Debug.LogWarning("Dispatcher HandleOnPlayerUnlockedLocation");
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.PlayerUnlockedLocation(loc);
	}
	
	void HandleOnPlayerSelectedGender(){
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.PlayerSelectedGender();
	}
	
	void HandleOnPlayerSelectedInitialTeam(){
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.PlayerSelectedInitialTeam();
	}
	
	#endregion
	
	#region Battle event
	
	/// <summary>
	/// A won battle that leads back to the region scene is sent to the cloud delegate, not to the
	/// events tracker.
	/// </summary>
	void HandleOnRegionSceneOpenedAfterWinningBattle(){
		BFSingleton<BKGoogleCloudDelegate>.Instance.HandleOnRegionSceneOpenedAfterWinningBattle();
	}
	
	#endregion
	
	#region Scene events
	/// <summary>
	/// The initial scene opening hands control to the game loader behaviour, which is a
	/// MonoBehaviour singleton.
	/// </summary>
	void HandleOnInitialSceneOpened(){
		BFMonobehaviorSingleton<BKGameLoaderBehaviour>.Instance.HandleInitialSceneOpened();
	}
	#endregion
}
