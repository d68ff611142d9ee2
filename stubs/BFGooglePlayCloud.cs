// Stands in for the maker's wrapper of the sign-in and saved-games service (BFGooglePlayCloud) and
// its delegate interfaces. The service can't be had here: the player is never signed in,
// Authenticate fails at once, save and load report failure through the delegate's HandleFailure,
// and the playing time of saved games is never fetched (no callback), as nothing can be fetched
// without signing in.
using System;

public interface IBFSocialCloudDelegate {
	void HandleFailure();
}

public interface IBFGooglePlaySocialCloudDelegate : IBFSocialCloudDelegate {
}

public class BFGooglePlayCloud {
	private static BFGooglePlayCloud _Instance;

	public static BFGooglePlayCloud Instance {
		get {
			if (_Instance == null) {
				_Instance = new BFGooglePlayCloud();
			}
			return _Instance;
		}
	}

	private IBFSocialCloudDelegate CloudDelegate;

	public bool IsAuthenticated {
		get { return false; }
	}

	public bool IsAutoSaveOn { get; set; }

	public void Initialize(IBFSocialCloudDelegate cloudDelegate) {
		CloudDelegate = cloudDelegate;
	}

	public void Authenticate(Action success, Action failure) {
		failure();
	}

	public void SignOut() {
	}

	public void OpenSaveOrLoadUI() {
		CloudDelegate.HandleFailure();
	}

	public void SaveGame() {
		CloudDelegate.HandleFailure();
	}

	public void LoadGame() {
		CloudDelegate.HandleFailure();
	}

	public void SaveGameUsingAutosaveFilename() {
		CloudDelegate.HandleFailure();
	}

	public void FetchPlayingTimeOfSavedGame(string filename, Action<TimeSpan> success) {
	}

	public void FetchLongestSavedPlayingTime(Action<TimeSpan> success) {
	}
}
