/*
 * Base power-up: it registers with the BKPowerUps singleton on Install, passes event values
 * through unchanged and has no description. Subclasses override these.
 */
using UnityEngine;

public class BKPowerUp {

	public BKPowerUp(string parms) {
		BFDebug.NotUsed (parms);
	}

	public BKBread PowerUpOwner { get; set; }

	public virtual void Install() {
		BFSingleton<BKPowerUps> .Instance.Install (this);
	}
	
	public virtual void Uninstall() {
		BFSingleton<BKPowerUps> .Instance.Uninstall (this);
	}

	public bool IsAssociatedToKitten( BKKitten kitten ) {
		// Throws if the owner bread or its BreadOwner is null.
		return this.PowerUpOwner.BreadOwner.Equals (kitten);
	}

	public virtual uint ProcessEvent (BKPowerUps.BKPowerUpEventType evnt, BKKitten sender, uint value) {
		BFDebug.NotUsed (evnt);
		BFDebug.NotUsed (sender);
		return value;
	}

	public virtual string EffectDescription {
		get {
			return null;
		}
	}
}
