using System.Collections.Generic;

// The boosts sold in the store for Meowbux. A boost lasts Time seconds: an XP boost doubles the
// experience won in battle, a loot boost the drops. The first one is the boost the tutorial gives.
public class BKBoost {

	// Saved as its integer: 0 is no boost.
	public enum BKBoostType {
		KBKBoostTypeNone = 0,
		KBKBoostTypeXP,
		KBKBoostTypeLoot
	}

	public const uint KBoostTime = 3600;
	public const uint KBoostPrice = 50;

	private static List<BKBoost> _AllBoosts;

	public static List<BKBoost> AllBoosts {
		get {
			if (_AllBoosts == null) {
				_AllBoosts = new List<BKBoost>();
				_AllBoosts.Add(new BKBoost(BKBoostType.KBKBoostTypeXP, KBoostPrice, KBoostTime, "kBoostXPDesc", "icon_boost_xp"));
				_AllBoosts.Add(new BKBoost(BKBoostType.KBKBoostTypeLoot, KBoostPrice, KBoostTime, "kBoostLootDesc", "icon_boost_loot"));
			}
			return _AllBoosts;
		}
	}

	public BKBoost(BKBoostType type, uint price, uint time, string textKey, string iconName) {
		TypeOfBoost = type;
		Price = price;
		Time = time;
		TextKey = textKey;
		IconName = iconName;
	}

	private string TextKey { get; set; }

	public BKBoostType TypeOfBoost { get; private set; }

	public uint Price { get; private set; }

	public uint Time { get; private set; }

	public string IconName { get; private set; }

	public string Name {
		get { return Language.Get(TextKey); }
	}

	public string DescriptionText {
		get { return Language.Get(TextKey); }
	}
}
