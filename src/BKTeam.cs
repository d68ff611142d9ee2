/*
 * Holds the kitten list, a size-limit constant and a selected current kitten. Adding or removing
 * members passes OnTeamChanged to the Notify helper. It installs each equipped bread's power-up
 * and later uninstalls them, dividing out each kitten's HP bonus.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BKTeam {

	public const int KMaxTeamSize = 3;

	public BKKitten CurrentKitten { get; private set; }
	public List<BKKitten> Kittens { get; private set; }

	public const string kTeamKittensKey = "kittens";

	public event Action OnTeamChanged;

	public BKTeam() {
		Kittens = new List<BKKitten> ();
	}

	public BKTeam (List<BKKitten> kittens) {
		Kittens = new List<BKKitten> (kittens);
	}

	/// <summary>
	/// Zeroes every kitten's energy and clears the selection, but keeps the members.
	/// </summary>
	public void Reset() {
		foreach (BKKitten kitten in Kittens) {
			kitten.Energy = 0;
		}

		CurrentKitten = null;
	}

	public void SelectKitten( BKKitten kitten ) {
		CurrentKitten = kitten;
	}

	public void AddKitten( BKKitten kitten ) {
		Kittens.Add( kitten );
		BFObjectExtensions.ObjectExtensions.Notify (this, OnTeamChanged);
	}

	public void RemoveKitten( BKKitten kitten ) {
		Kittens.Remove( kitten );

		// Removing the selected kitten clears the selection. The notification is sent even if the
		// kitten was not in the list.
		if(CurrentKitten != null && CurrentKitten.Equals(kitten))
		{
			CurrentKitten = null;
		}

		BFObjectExtensions.ObjectExtensions.Notify (this, OnTeamChanged);
	}

	public bool HasAliveKitten {
		get {
			bool ret = false;
			foreach( BKKitten kitten in Kittens ) 
			{
				if(kitten.HitPoints > 0 ){
					ret = true;
				}
			}
			return ret;
		}
	}

	public bool IsFull {
		get {
			// Tests for equality with KMaxTeamSize, not at-least. AddKitten appends without
			// checking it.
			return this.Kittens.Count == KMaxTeamSize;
		}
	}

	public bool ContainsKitten( BKKitten kitten ) {
		return Kittens.Contains( kitten );
	}

	public BKKitten KittenAtIndex( int index ) {
		// Only the upper bound is checked: an index past the end returns null, while a negative
		// index throws.
		if( index < Kittens.Count )
		{
			return Kittens[index];
		}

		return null;
	}

	private int IndexOfKitten( BKKitten kitten ) {
		return Kittens.IndexOf( kitten );
	}

	private int NumberOfKittens {
		get {
			return Kittens.Count; 
		}
	}

	public int CurrentKittenIdx {
		get {
			// Returns -1 when nothing is selected or the selection is not in the list.
			return this.Kittens.IndexOf (CurrentKitten);
		}
	}

	public void InstallPowerUps() {
		foreach( BKKitten kitten in Kittens ) {
			if( kitten.EquippedBread != null ) {
				kitten.EquippedBread.Install();
			}
		}
	}

	public void UninstallPowerUPs() {
		foreach( BKKitten kitten in Kittens ) {
			kitten.UninstallEquippedBread();
			kitten.HitPoints = (uint) (kitten.HitPoints / kitten.HpBonus);
			kitten.HpBonus = 1.0f;
		}
	}

	private BKKitten _DefaultKitten;

	public BKKitten DefaultKitten {
		get {
			// Falls back to the first kitten, or to null for an empty team, when the stored
			// default is not a member.
			if( Kittens.Contains( _DefaultKitten ) ) {
				return _DefaultKitten;
			}
			return KittenAtIndex( 0 );
		}
		set {
			_DefaultKitten = value;
		}
	}

	public uint MaxKittenLevel {
		get {
			// Starts at 1, so an empty team reports level 1. Levels 2 and 5 give 5.
			uint theMaxLevel = 1;
			foreach( BKKitten kitten in Kittens ) {
				theMaxLevel = (uint) Mathf.Max((int) kitten.Level, (int) theMaxLevel);
			}
			return theMaxLevel;
		}
	}
}
