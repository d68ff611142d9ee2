/*
 * Adds a whole-number bonus to speed events sent by the owning kitten, capping the result at 20.
 */
using UnityEngine;

public class BKSpeedBoostPU : BKPowerUp {

	public BKSpeedBoostPU(string parms) : base(parms) {
		// The parsed value is truncated: params 2.5 gives 2, and a speed of 19 then becomes 20.
		SpeedBonus = (uint) (0.0001f + float.Parse (parms, System.Globalization.CultureInfo.InvariantCulture)) ;
	}
	
	private uint SpeedBonus { get; set; }
	
	public override uint ProcessEvent (BKPowerUps.BKPowerUpEventType evnt, BKKitten sender, uint value) {
		if (evnt == BKPowerUps.BKPowerUpEventType.BKPowerUpEventType_speed) {
			if (IsAssociatedToKitten( sender )) {
				value = (uint) Mathf.Min (20.0f, value + SpeedBonus);
			}
		}
		return value;
	}
	
	public override string EffectDescription {
		get {
			return string.Format (Language.Get ("kBreadSpeedBoost"), SpeedBonus);
		}
	}
}
