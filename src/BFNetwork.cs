using System.Net.NetworkInformation;

// Network reachability: whether the device has a network connection up.
public static class BFNetwork
{
	public static bool IsInternetAvailable
	{
		get
		{
			return NetworkInterface.GetIsNetworkAvailable();
		}
	}
}
