/*
 * Multiplies the critical value by the parsed bonus when the player's active kitten owns the
 * bread, capping it at 100. The description shows the bonus cast to a whole number.
 */
using UnityEngine;

public class BKCritBoostPU : BKPowerUp {

	public BKCritBoostPU(string parms) : base(parms) {
		// Params is parsed with the invariant culture, so a dot is the decimal separator.
		CritBonus = 0.0001f + float.Parse (parms, System.Globalization.CultureInfo.InvariantCulture);
	}

	private float CritBonus { get; set; }

	public override uint ProcessEvent (BKPowerUps.BKPowerUpEventType evnt, BKKitten sender, uint value) {
		if( evnt == BKPowerUps.BKPowerUpEventType.BKPowerUpEventType_critical ) {
			BKKitten kitten = BFSingleton<BKPlayer>.Instance.ActiveKitten;
			if( IsAssociatedToKitten( kitten ) ) {
				value =  (uint) (Mathf.Min (100.0f, (value * CritBonus)));
			}
		}
		return value;
	}
	
	public override string EffectDescription {
		get {
			return string.Format (Language.Get ("kBreadCritBoost"), (uint) CritBonus);
		}
	}
}
