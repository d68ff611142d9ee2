// Represents state of a location.
public class BKLocationState {
	public const string KLocationWonKey = "won";
	public const string KLocationUnlockedKey = "unlocked";
	public const string KLocationBossBeatenKey = "bossBeaten";
	public const string KLocationStarsKey = "stars";
	public const string KLocationElitePlaysKey = "elitePlays";

	/// <summary>
	/// Leaves each value at its default: locked, boss not beaten, zero stars and zero elite plays.
	/// </summary>
	public BKLocationState() {
	}

	/// <summary>
	/// Reads the same four keys that Serialize writes, so a serialized state can be rebuilt. Stored
	/// integers are cast to uint unchecked.
	/// </summary>
	public BKLocationState(JSON dict) {
		this.Unlocked = dict.ToBoolean (KLocationUnlockedKey);
		this.BossBeaten = dict.ToBoolean (KLocationBossBeatenKey);
		this.Stars = (uint)dict.ToInt (KLocationStarsKey);
		this.ElitePlays = (uint)dict.ToInt (KLocationElitePlaysKey);

	}

	public bool BossBeaten { get; set;}
	public bool Unlocked { get; set;}
	public uint Stars { get; set; }
	public uint ElitePlays { get; set; } //times this location has been played on elite
	

	/// <summary>
	/// Produces a new JSON object on each call, holding the four values that the JSON constructor
	/// reads back.
	/// </summary>
	public JSON Serialize() {
		JSON state = new JSON ();
	
		state [KLocationUnlockedKey] = Unlocked;
		state [KLocationBossBeatenKey] = BossBeaten;
		state [KLocationStarsKey] = Stars;
		state [KLocationElitePlaysKey] = ElitePlays;
	
		
		return state;
	}
}
