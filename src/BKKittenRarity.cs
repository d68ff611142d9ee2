/*
 * Wraps a rarity level and maps it to each value that varies by rarity: HUD icon name, localized
 * name and abbreviation, display color, capture rate, XP multiplier, special attack animation and
 * buy cost. Each property is a switch over the five enum values with a fallback for any other
 * value. Rarities are ordered by their numeric enum value.
 */
using UnityEngine;

public class BKKittenRarity {

	/// <summary>
	/// Values start at 1 and rise with rarity; IsMoreImportantThanRarity relies on this numeric
	/// order.
	/// </summary>
	public enum BKKittenRarityType {
		KBKKittenRarity_common = 1,
		KBKKittenRarity_uncommon = 2,
		KBKKittenRarity_rare = 3,
		KBKKittenRarity_veryRare = 4,
		KBKKittenRarity_unique = 5,
	}

	/// <summary>
	/// Animation names handed out by SpecialAttackAnimation, one per rarity.
	/// </summary>
	public const string KBKAttackAnimationPounce = "attack-pounce";
	public const string KBKAttackAnimationRoll = "attack-roll";
	public const string KBKAttackAnimationStomp = "attack-stomp";
	public const string KBKAttackAnimationSuper = "attack-super";
	public const string KBKAttackAnimationBreadshot = "attack-breadshot";

	public BKKittenRarity (BKKittenRarityType rarity) {
		this.RarityType = rarity;
	}

	/// <summary>
	/// Fixed at construction; the constructor accepts any integer cast to the enum, not just the
	/// five named values.
	/// </summary>
	public BKKittenRarityType RarityType { get; private set; }
	
	public string IconFile {
		get{
			// Stays null for a value outside the enum, as do the abbreviation, name and animation
			// properties below.
			string iconFile = null;
			switch (RarityType) {
			case BKKittenRarityType.KBKKittenRarity_common:
				// The suffix number matches the enum value, so rare (3) gives
				// "battle_hud_rarity_3".
				iconFile = "battle_hud_rarity_1";
				break;
			case BKKittenRarityType.KBKKittenRarity_uncommon:
				iconFile = "battle_hud_rarity_2";
				break;
			case BKKittenRarityType.KBKKittenRarity_rare:
				iconFile = "battle_hud_rarity_3";
				break;
			case BKKittenRarityType.KBKKittenRarity_veryRare:
				iconFile = "battle_hud_rarity_4";
				break;
			case BKKittenRarityType.KBKKittenRarity_unique:
				iconFile = "battle_hud_rarity_5";
				break;
			}
			return iconFile;
		}
	}

	public string NameAbbreviation {
		get{
			string rarityAbbreviationText = null;
			switch (RarityType) {
			case BKKittenRarityType.KBKKittenRarity_common:
				// Returns what Language.Get yields for a fixed key per rarity; only the key is
				// chosen here.
				rarityAbbreviationText = Language.Get("kRarityAbreviationCommon");
				break;
			case BKKittenRarityType.KBKKittenRarity_uncommon:
				rarityAbbreviationText = Language.Get("kRarityAbreviationUncommon");
				break;
			case BKKittenRarityType.KBKKittenRarity_rare:
				rarityAbbreviationText = Language.Get("kRarityAbreviationRare");
				break;
			case BKKittenRarityType.KBKKittenRarity_veryRare:
				rarityAbbreviationText = Language.Get("kRarityAbreviationVeryRare");
				break;
			case BKKittenRarityType.KBKKittenRarity_unique:
				rarityAbbreviationText = Language.Get("kRarityAbreviationUnique");
				break;
			}
			return rarityAbbreviationText;
		}
	}

	public string Name {
		get{
			string rarityNameText = null;
			switch (RarityType) {
			case BKKittenRarityType.KBKKittenRarity_common:
				rarityNameText = Language.Get("kRarityCommon");
				break;
			case BKKittenRarityType.KBKKittenRarity_uncommon:
				rarityNameText = Language.Get("kRarityUncommon");
				break;
			case BKKittenRarityType.KBKKittenRarity_rare:
				rarityNameText = Language.Get("kRarityRare");
				break;
			case BKKittenRarityType.KBKKittenRarity_veryRare:
				rarityNameText = Language.Get("kRarityVeryRare");
				break;
			case BKKittenRarityType.KBKKittenRarity_unique:
				rarityNameText = Language.Get("kRarityUnique");
				break;
			}
			return rarityNameText;
		}
	}

	public Color32 Color {
		get{
			// A default Color32 is (0,0,0,0), so an unknown rarity yields fully transparent black.
			// Each listed color is opaque with alpha 255.
			Color32 rarityColor = new Color32();
			switch (RarityType) {
			case BKKittenRarityType.KBKKittenRarity_common:
				rarityColor = new Color32(0, 153, 0, 255);
				break;
			case BKKittenRarityType.KBKKittenRarity_uncommon:
				rarityColor = new Color32(51,102,255, 255);
				break;
			case BKKittenRarityType.KBKKittenRarity_rare:
				rarityColor = new Color32(153,0,255, 255);
				break;
			case BKKittenRarityType.KBKKittenRarity_veryRare:
				rarityColor = new Color32(204,0,0, 255);
				break;
			case BKKittenRarityType.KBKKittenRarity_unique:
				rarityColor = new Color32(255,102,0, 255);
				break;
			}
			return rarityColor;
		}
	}

	public float CaptureRate {
		get{
			// An unknown rarity gives a capture rate of 0. The per-rarity rates come from
			// BKConstants.
			float captureProbability = 0f;
			switch (RarityType) {
			case BKKittenRarityType.KBKKittenRarity_common:
				captureProbability = BKConstants.KCatchRateCommon;
				break;
			case BKKittenRarityType.KBKKittenRarity_uncommon:
				captureProbability = BKConstants.KCatchRateUncommon;
				break;
			case BKKittenRarityType.KBKKittenRarity_rare:
				captureProbability = BKConstants.KCatchRateRare;
				break;
			case BKKittenRarityType.KBKKittenRarity_veryRare:
				captureProbability = BKConstants.KCatchRateVeryRare;
				break;
			case BKKittenRarityType.KBKKittenRarity_unique:
				captureProbability = BKConstants.KCatchRateUnique;
				break;
			}
			return captureProbability;
		}
	}

	public float XPMultiplier {
		get{
			// Falls back to 0 for an unknown rarity, which zeroes any product it is multiplied
			// into.
			float xpMultiplier = 0f;
			switch (RarityType) {
			case BKKittenRarityType.KBKKittenRarity_common:
				xpMultiplier = BKConstants.KXpBaseCommon;
				break;
			case BKKittenRarityType.KBKKittenRarity_uncommon:
				xpMultiplier = BKConstants.KXpBaseUncommon;
				break;
			case BKKittenRarityType.KBKKittenRarity_rare:
				xpMultiplier = BKConstants.KXpBaseRare;
				break;
			case BKKittenRarityType.KBKKittenRarity_veryRare:
				xpMultiplier = BKConstants.KXpBaseVeryRare;
				break;
			case BKKittenRarityType.KBKKittenRarity_unique:
				xpMultiplier = BKConstants.KXpBaseUnique;
				break;
			}
			return xpMultiplier;
		}
	}

	public string SpecialAttackAnimation {
		get {
			// The animation order does not follow the constant order: common maps to stomp,
			// uncommon to pounce, rare to roll, very rare to breadshot and unique to super.
			string specialAttackAnimation = null;
			switch (RarityType) {
			case BKKittenRarityType.KBKKittenRarity_common:
				specialAttackAnimation = KBKAttackAnimationStomp;
				break;
			case BKKittenRarityType.KBKKittenRarity_uncommon:
				specialAttackAnimation = KBKAttackAnimationPounce;
				break;
			case BKKittenRarityType.KBKKittenRarity_rare:
				specialAttackAnimation = KBKAttackAnimationRoll;
				break;
			case BKKittenRarityType.KBKKittenRarity_veryRare:
				specialAttackAnimation = KBKAttackAnimationBreadshot;
				break;
			case BKKittenRarityType.KBKKittenRarity_unique:
				specialAttackAnimation = KBKAttackAnimationSuper;
				break;
			}
			return specialAttackAnimation;
		}
	}

	/// <summary>
	/// Compares enum values strictly: unique (5) beats rare (3), equal rarities return false, and a
	/// null argument throws NullReferenceException.
	/// </summary>
	public bool IsMoreImportantThanRarity(BKKittenRarity r){
		return this.RarityType > r.RarityType;
	}

	public uint BuyCost {
		get {
			// Unlike the other numeric properties, an unknown rarity falls back to a cost of 100
			// rather than to zero.
			uint toReturn = 100;
			switch (RarityType) {
			case BKKittenRarityType.KBKKittenRarity_common:
				toReturn = BKConstants.KCatchCostCommon;
				break;
			case BKKittenRarityType.KBKKittenRarity_uncommon:
				toReturn = BKConstants.KCatchCostUncommon;
				break;
			case BKKittenRarityType.KBKKittenRarity_rare:
				toReturn = BKConstants.KCatchCostRare;
				break;
			case BKKittenRarityType.KBKKittenRarity_veryRare:
				toReturn = BKConstants.KCatchCostVeryRare;
				break;
			case BKKittenRarityType.KBKKittenRarity_unique:
				toReturn = BKConstants.KCatchCostUnique;
				break;
			}
			return toReturn;
		}
	}
}
