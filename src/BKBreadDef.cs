/*
 * Reads one bread's static data from a JSON dictionary and derives image names and a player-facing
 * effect text from it. The capture type gets its text directly. Any other type gets it from a
 * temporary BKBread, whose power-up supplies the wording. ToString returns that same text.
 */
using System;

public class BKBreadDef : BFGameObjectDef {

	public const string KBreadNameKey = "name";
	public const string KBreadTypeKey = "type";
	public const string KBreadParamsKey = "params";
	public const string KBreadLevelKey = "level";
	public const string KBreadUnlockCostKey = "unlockMeowbuxCost";
	public const string KBreadCookCostKey = "cookFlourCost";
	public const string KBreadCookTimeSecs = "cookTimeSecs";
	public const string KBreadUnlockAfterRegion = "unlockAfterRegion";

	/// <summary>
	/// These are filled by string.Format: with Code 7 and type 2 the equipped name is 7_bread_2,
	/// and the recipe icon becomes 7_bread_icon.
	/// </summary>
	public const string KEquipedName = "{0}_bread_{1}";
	public const string KRecipeName = "{0}_bread_icon";

	public BKBreadDef(JSON dict) : base(dict) {
		Name = dict.ToString (KBreadNameKey);
		Type = dict.ToString (KBreadTypeKey);
		Params = dict.ToString (KBreadParamsKey);
		Level = (uint) dict.ToInt (KBreadLevelKey);
		UnlockMeowbuxCost = (uint) dict.ToInt (KBreadUnlockCostKey);
		CookFlourCost = (uint) dict.ToInt (KBreadCookCostKey);
		CookTimeSecs = (uint) dict.ToInt (KBreadCookTimeSecs);

		// A region code of 0 means no unlock requirement and leaves UnlockAfterRegion null. Any
		// other code is looked up among the region definitions.
		uint theRegionCode = (uint) dict.ToInt (KBreadUnlockAfterRegion);
		if( theRegionCode > 0 ) {
			UnlockAfterRegion = BFGameObjectDef.DefinitionWithCode<BKRegionDef> (theRegionCode);
		}
	}

	public string Name { get; private set; }
	public string Type { get; private set; }
	public string Params { get; private set; }
	public uint Level { get; private set; }
	public uint UnlockMeowbuxCost { get; private set; }
	public uint CookFlourCost { get; private set; }
	public uint CookTimeSecs { get; private set; }
	public BKRegionDef UnlockAfterRegion { get; private set; }
	public string RecipeBreadImageName { get { return string.Format( KRecipeName, Code ); } }
	public string EquippedImageNameWithType(uint type) {
		return string.Format (KEquipedName, Code, type);
	}
	
	public string EffectDescription {
		get {
			string description = null;
			// For the capture type, the text is Params followed by the localized text, and no
			// power-up is constructed.
			if (Type.Equals("BKCaptureBread")) {
				description = string.Format( "{0} {1}", Params,  Language.Get ("kBreadCapture"));
			} else {
				// The temporary bread is never installed, so its power-up is not registered with
				// BKPowerUps.
				BKBread bread = new BKBread( this );
				description = bread.EffectDescription;
				bread = null;
			}
			return description;
		}
	}

	public override string ToString() {
		return EffectDescription;
	}
}
