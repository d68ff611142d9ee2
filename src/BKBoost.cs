using System.Collections.Generic;

// The boosts sold in the store for 50 Meowbux. A boost lasts an hour: an XP boost doubles the
// experience won in battle, a loot boost the drops. The first one is the boost the tutorial gives.
public class BKBoost
{
	// Saved as its integer: 0 is no boost.
	public enum BKBoostType
	{
		KBKBoostTypeNone = 0,
		KBKBoostTypeXP,
		KBKBoostTypeLoot
	}

	// Seconds.
	public const uint KBoostTime = 3600;

	public static readonly List<BKBoost> AllBoosts = new List<BKBoost>
	{
		new BKBoost(BKBoostType.KBKBoostTypeXP, "kBoostXPDesc", "icon_boost_xp"),
		new BKBoost(BKBoostType.KBKBoostTypeLoot, "kBoostLootDesc", "icon_boost_loot")
	};

	BKBoost(BKBoostType type, string textKey, string iconName)
	{
		TypeOfBoost = type;
		TextKey = textKey;
		IconName = iconName;
	}

	private string TextKey { get; set; }

	public BKBoostType TypeOfBoost { get; private set; }

	public uint Price
	{
		get { return 50; }
	}

	public uint Time
	{
		get { return KBoostTime; }
	}

	public string IconName { get; private set; }

	public string Name
	{
		get { return Language.Get(TextKey); }
	}

	public string DescriptionText
	{
		get { return Name; }
	}
}
