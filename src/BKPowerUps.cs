/*
 * Singleton registry that builds power-ups from type names and chains each installed one over a
 * numeric event value.
 */
using System.Collections.Generic;
using System;

public class BKPowerUps : BFSingleton<BKPowerUps> {

	public enum BKPowerUpEventType {
		BKPowerUpEventType_hitEnemy,
		BKPowerUpEventType_maxHP,
		BKPowerUpEventType_captureChance,
		BKPowerUpEventType_critical,
		BKPowerUpEventType_speed
	}

	public BKPowerUps () {
		PowerUpsSet = new HashSet<BKPowerUp> ();
	}

	private HashSet<BKPowerUp> PowerUpsSet { get; set; }

	private Type ClassForPowerUp( string name ) {
		return Type.GetType (name);
	}

	public BKPowerUp PowerUpOfType(string type, string parms) {
		Type powerUpType = ClassForPowerUp (type);
		// The name must resolve to a class with a public one-string constructor. An unknown name
		// yields null, and CreateInstance then throws.
		return (BKPowerUp) Activator.CreateInstance(powerUpType, parms);
	}

	public void Install( BKPowerUp powerUp ) {
		PowerUpsSet.Add (powerUp);
	}

	public void Uninstall( BKPowerUp powerUp ) {
		PowerUpsSet.Remove (powerUp);
	}

	public uint ProcessNumberEvent(BKPowerUpEventType evnt, BKKitten sender, uint value) {
		// Each power-up receives the previous one's output. HashSet order is unspecified, and
		// changing the set mid-loop throws.
		foreach( BKPowerUp powerUp in PowerUpsSet ) {
			value = powerUp.ProcessEvent(evnt, sender, value);
		}
		return value;
	}
}
