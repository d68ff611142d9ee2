// Network reachability. There is no network on this build, so it is never available.
public static class BFNetwork {

	public static bool IsInternetAvailable {
		get {
			return false;
		}
	}
}
