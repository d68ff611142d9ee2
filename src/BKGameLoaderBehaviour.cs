/*
 * Starts the game: Start sets up the dispatcher and service delegates, loads the game, then opens
 * the initial scene. If verification fails, the game is reloaded with true and the corrupted-data
 * popup waits for HandleInitialSceneOpened. On pause, the battle layer is told first and then the
 * game is saved.
 */
using UnityEngine;

// The start: held by the first scene beside BKEventsTracker and BKScreenshot.
public class BKGameLoaderBehaviour : BFMonobehaviorSingleton<BKGameLoaderBehaviour>
{
	bool MustShowCorruptedPlayerDataPopup { get; set; }

	protected override void Start()
	{
		base.Start();

		BFSingleton<BKEventsDispatcher>.Instance.Initialize();
		BFSingleton<BKStoreDelegate>.Instance.Initialize();
		BFSingleton<BKChartboostDelegate>.Instance.Initialize();
		BFSingleton<BKTapjoyDelegate>.Instance.Initialize();
		BFSingleton<BKAdColonyDelegate>.Instance.Initialize();
		BFSingleton<BKGoogleCloudDelegate>.Instance.Initialize();

		// Subscribed before the load, so a failure raised during it reaches the handler.
		BFSingleton<BKGameLoader>.Instance.OnGameDataVerificationFailed += HandleGameDataVerificationFailed;
		BFSingleton<BKGameLoader>.Instance.InitAndLoadGame();

		BFSingleton<BKScenesController>.Instance.OpenInitialScene();
	}

	void HandleGameDataVerificationFailed()
	{
		MustShowCorruptedPlayerDataPopup = true;
		BFSingleton<BKGameLoader>.Instance.InitAndLoadGame(true);
	}

	public void HandleInitialSceneOpened()
	{
		if (MustShowCorruptedPlayerDataPopup)
		{
			// Cleared first, so the popup opens only once even if this runs again.
			MustShowCorruptedPlayerDataPopup = false;
			BFSingleton<BKScenesController>.Instance.OpenCorruptedPlayerDataFoundPopup();
		}
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			var battleLayer = BFSingleton<BKScenesController>.Instance.BattleLayer;
			if (battleLayer != null)
			{
				battleLayer.ApplicationWillResignActive();
			}
			BFSingleton<BKGameLoader>.Instance.SaveGame();
		}
	}
}
