/// <summary>
/// Reads a video-reward definition from JSON: the provider, how many videos to watch, and the prize
/// resource and quantity granted. Integer fields are cast to uint, so a negative value wraps to a
/// large number.
/// </summary>
public class BKVideoFromProviderDef : BFGameObjectDef {
	private const string kPrizeResouceKey = "prizeResource";
	private const string kPrizeQuantityKey = "prizeQuantity";
	private const string kProviderKey = "provider";
	private const string kTotalKey = "totalToWatch";

	public BKVideoFromProviderDef (JSON dict) : base(dict) {
		PrizeResource = dict.ToString (kPrizeResouceKey);
		Provider = dict.ToString (kProviderKey);
		TotalToWatch = (uint) dict.ToInt (kTotalKey);
		PrizeQuantity = (uint) dict.ToInt (kPrizeQuantityKey);
	}

	public string PrizeResource { get; private set; }
	public string Provider { get; private set; }
	public uint TotalToWatch { get; private set; }
	public uint PrizeQuantity { get; private set; }

}
