/*
 * Scales a kitten's hit points by the parsed multiplier when its bread is installed and divides
 * them back out on uninstall. It also scales max-HP events sent by the owning kitten.
 */
using UnityEngine;

public class BKMaxHPBoostPU : BKPowerUp {

	public BKMaxHPBoostPU(string parms) : base(parms) {
		HPBonus = 0.0001f + float.Parse (parms, System.Globalization.CultureInfo.InvariantCulture);
	}

	private float HPBonus { get; set; }
	
	public override uint ProcessEvent (BKPowerUps.BKPowerUpEventType evnt, BKKitten sender, uint value) {
		if (evnt == BKPowerUps.BKPowerUpEventType.BKPowerUpEventType_maxHP) {
			if (IsAssociatedToKitten( sender )) {
				value = (uint) (value * HPBonus);
			}
		}
		return value;
	}
	
	public override string EffectDescription {
		get {
			uint percent  = (uint) (100.0f * (HPBonus - 0.9999f));
			return string.Format (Language.Get ("kBreadHPBoost"), percent );
		}
	}

	public override void Install() {
		BKKitten kitten = PowerUpOwner.BreadOwner;
		uint previousHP = kitten.HitPoints;
		base.Install ();
		// With 100 HP and params 1.2, HP becomes 120. Uninstalling then divides 120 by 1.2001, and
		// the uint cast yields 99.
		kitten.HitPoints = (uint) (previousHP * HPBonus);
	}

	public override void Uninstall() {
		base.Uninstall ();
		BKKitten kitten = PowerUpOwner.BreadOwner;
		kitten.HitPoints = (uint) (kitten.HitPoints / HPBonus);
	}
}
