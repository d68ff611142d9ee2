/*
 * Multiplies damage in hit-enemy events by the parsed bonus when the player's active kitten owns
 * the bread, with no upper cap.
 */
using UnityEngine;

public class BKDamageBoostPU : BKPowerUp {

	public BKDamageBoostPU(string parms) : base(parms) {
		DamageBonus = 0.0001f + float.Parse (parms, System.Globalization.CultureInfo.InvariantCulture);
	}
	
	private float DamageBonus { get; set; }
	
	public override uint ProcessEvent (BKPowerUps.BKPowerUpEventType evnt, BKKitten sender, uint value) {
		if (evnt == BKPowerUps.BKPowerUpEventType.BKPowerUpEventType_hitEnemy) {
			BKKitten kitten = BFSingleton<BKPlayer>.Instance.ActiveKitten;
			if (IsAssociatedToKitten( kitten )) {
				value = (uint)(value * DamageBonus);
			}
		}
		return value;
	}
	
	public override string EffectDescription {
		get {
			// Params 1.5 gives a bonus of 1.5001, and 100 × 0.5002 truncates to a 50 percent
			// increase.
			uint percent  = (uint) (100.0f * (DamageBonus - 0.9999f));
			return string.Format (Language.Get ("kBreadDamageBoost"), percent );
		}
	}
}
