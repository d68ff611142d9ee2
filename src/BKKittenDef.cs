/*
 * Builds a kitten definition from a JSON dictionary. The base class is constructed first, then the
 * name, rarity, region, bread placement and combat stats are read by key and kept read-only. A
 * star may be added to the name depending on the code. Image asset names are formatted from the
 * code, and equality and hashing use the code alone.
 */
using UnityEngine;

public class BKKittenDef : BFGameObjectDef {

	public const string KLargeImageFormat = "{0}_cat_lg";
	public const string KSmallImageFormat = "{0}_cat_sm";
	public const string KLargeDarkImageFormat = "{0}_cat_dark";
	public const string KLargePieceImageFormat = "{0}_cat_piece_{1}";
	public const string KKeyKittenName = "name";
	public const string KKeyKittenRarityCode = "rarity_code";
	public const string KKeyKittenRegionCode = "region_code";
	public const string KKeyKittenBreadX = "bread_x";
	public const string KKeyKittenBreadY = "bread_y";
	public const string KKeyKittenBreadType = "bread_type";
	public const string KKeyKittenBaseHitPoints = "base_hp";
	public const string KKeyKittenBaseAttack = "base_atk";
	public const string KKeyKittenSpeedRating = "spd_rating";

	/// <summary>
	/// Reads each field by its key constant. Integer values are cast to uint unchecked, so a stored
	/// negative value wraps to a large uint.
	/// </summary>
	public BKKittenDef(JSON dict) : base(dict) {
		Name = dict.ToString (KKeyKittenName);

		// Must run after Name is set. Code is already available here because the base constructor
		// has run.
		FixSpecialName ();

		uint rarityVal = (uint)(dict.ToInt (KKeyKittenRarityCode));
		// Any integer is accepted as the enum value; one outside 1 to 5 falls through every switch
		// in BKKittenRarity to that property's fallback.
		Rarity = new BKKittenRarity ((BKKittenRarity.BKKittenRarityType) rarityVal);

		// define region object
		uint regionCode = (uint)(dict.ToInt (KKeyKittenRegionCode));
		Region = DefinitionWithCode<BKRegionDef> (regionCode);

		BreadType = (uint)(dict.ToInt (KKeyKittenBreadType));
		BreadX = dict.ToFloat (KKeyKittenBreadX);
		BreadY = dict.ToFloat (KKeyKittenBreadY);
		BaseAttack = (uint)(dict.ToInt (KKeyKittenBaseAttack));
		BaseHitPoints = (uint)(dict.ToInt (KKeyKittenBaseHitPoints));
		SpeedRating = (uint)(dict.ToInt (KKeyKittenSpeedRating));
	}

	public string Name {get; private set;}
	
	public BKKittenRarity Rarity {get; private set;}

	public uint BaseAttack { get; private set; }

	public uint BaseHitPoints { get; private set; }

	public uint SpeedRating {get; private set;}
	
	public float BreadX { get; private set; }
	public float BreadY { get; private set; }
	public uint BreadType {get; private set;}

	public BKRegionDef Region { get; private set; }

	private void FixSpecialName() {
		// Adds "*" only when the name is non-null, the code is above 60, the code is none of the
		// five listed exceptions and the name lacks the star. For example, code 61 with "Tom"
		// gives "*Tom", code 60 or 114 keeps "Tom", and a name already starting with "*" is not
		// doubled.
		if (this.Name != null && this.Code > 60 &&
		    this.Code != 114 &&
		    this.Code != 117 &&
		    this.Code != 118 &&
		    this.Code != 119 &&
		    this.Code != 121 &&
		     !this.Name.StartsWith("*")) {
			this.Name = "*" + this.Name;
		}
	}

	public string LargeImageName { 
		get {
			return string.Format (KLargeImageFormat, this.Code);
		}
	}
	public string SmallImageName { 
		get {
			return string.Format (KSmallImageFormat, this.Code);
		}
	}
	public string largeDarkImageName { 
		get {
			return string.Format (KLargeDarkImageFormat, this.Code);
		}
	}
	/// <summary>
	/// Code 7 and piece 2 give "7_cat_piece_2". The other image names follow the same pattern with
	/// a fixed suffix, such as "7_cat_lg".
	/// </summary>
	public string largePieceImageName(uint piece) { 
		return string.Format (KLargePieceImageFormat, this.Code, piece);
	}

	public override string ToString () {
		return string.Format ("[BKKittenDef: Name={0}, Rarity={1}, BaseAttack={2}, BaseHitPoints={3}, SpeedRating={4}, BreadX={5}, BreadY={6}, BreadType={7}]", Name, Rarity, BaseAttack, BaseHitPoints, SpeedRating, BreadX, BreadY, BreadType);
	}
	public override bool Equals (object obj) {
		if (obj == null) {
			return false;
		}
		// Requires the exact same runtime type, so a subclass instance never equals a BKKittenDef
		// with the same code.
		if (obj.GetType () != this.GetType ()) {
			return false;
		}
		BKKittenDef other = (BKKittenDef)obj;
		return other.Code == Code;
	}
	public override int GetHashCode () {
		// Hashes the same value that Equals compares, so equal definitions share a hash.
		return (int) this.Code;
	}
}
