/*
 * Scales the capture chance by a multiplier parsed from the bread's params. This applies only
 * while the player's active kitten owns the bread, not the event sender, and the result is capped
 * at 100.
 */
using UnityEngine;

public class BKCaptureBoostPU : BKPowerUp {

	public BKCaptureBoostPU(string parms) : base(parms) {
		CaptureBonus = 0.0001f + float.Parse (parms, System.Globalization.CultureInfo.InvariantCulture);
	}
	
	private float CaptureBonus { get; set; }
	
	public override uint ProcessEvent (BKPowerUps.BKPowerUpEventType evnt, BKKitten sender, uint value) {
		if (evnt == BKPowerUps.BKPowerUpEventType.BKPowerUpEventType_captureChance) {
			BKKitten kitten = BFSingleton<BKPlayer>.Instance.ActiveKitten;
			if (IsAssociatedToKitten( kitten )) {
				// Example: params 1.5 gives a bonus of 1.5001, and a chance of 40 becomes 60.
				value = (uint) (Mathf.Min(100.0f, (value * CaptureBonus)));
			}
		}
		return value;
	}

	public override string EffectDescription {
		get {
			return string.Format (Language.Get ("kBreadCaptureBoost"), CaptureBonus);
		}
	}
}
