/*
 * Tracks one oven's lock state, recipe and start time, deriving the remaining time from the
 * recipe's cook seconds minus the time elapsed since the start, as measured by UnbiasedTime.
 */
using System;
using UnityEngine;

// This is a class repsonsible for the ovens at the bakery.
public class BKOven {
	#region Constants
	public const string KOvenUnlockedKey = "unlocked";
	public const string KOvenStartTimeKey = "startTime";
	public const string KOvenRecipeKey = "lastUpd";
	

	#endregion
	
	#region Private members
	DateTime StartTimestamp { get; set; }
	#endregion
	
	#region Properties
	public bool Unlocked { get; set; }
	public BKBreadDef CurrentRecipe { get; private set; }
	#endregion
	
	#region Public
	public BKOven( JSON dict ) {
		Unlocked = dict.ToBoolean( KOvenUnlockedKey );
	
		// The start time is stored as DateTime ticks, and a zero or missing value falls back to
		// now; a recipe code of 0 means the oven is empty.
		long startTicks = dict.ToLong( KOvenStartTimeKey );
		if (startTicks > 0) {
			StartTimestamp = new DateTime( startTicks );
		} else {
			StartTimestamp = UnbiasedTime.Instance.Now();
		}

		uint recipeCode = (uint) dict.ToInt(KOvenRecipeKey);
		if ( recipeCode > 0 ) {
			CurrentRecipe = BFGameObjectDef.DefinitionWithCode<BKBreadDef>( recipeCode );
		}
	}
	
	public JSON Serialize() {
		JSON ret = new JSON();
		
		ret[KOvenUnlockedKey] = Unlocked;
		if ( CurrentRecipe != null ) {
			ret[KOvenRecipeKey] = CurrentRecipe.Code;
		}
		ret[KOvenStartTimeKey] = StartTimestamp.Ticks;
		
		return ret;
	}
	
	public uint TimeLeft {
		get {
			if ( CurrentRecipe == null ) {
				return 0;
			}
			// Whole elapsed seconds are clamped at 0, so a 300-second recipe started 320 seconds
			// ago reports 0.
			int timeElapsed = (int) UnbiasedTime.Instance.Now().Subtract( StartTimestamp ).TotalSeconds;
			int timeLeft = (int) ( CurrentRecipe.CookTimeSecs - timeElapsed );
			
			return (uint)Mathf.Max(0, timeLeft);
		}
	}

	public void Clean() {
		CurrentRecipe = null;
		StartTimestamp = UnbiasedTime.Instance.Now();
	}

	public void StartCooking(BKBreadDef recipe) {
		CurrentRecipe = recipe;
		StartTimestamp = UnbiasedTime.Instance.Now();
	}

	public uint SpeedUpCost {
		get {
			// Minutes left plus one, truncated: 150 seconds gives 2.5 + 1 = 3.5, so 3; an idle
			// oven costs 0.
			float timeLeftMinutes = TimeLeft;
			if ( timeLeftMinutes > 0) {
				timeLeftMinutes /= 60 * BKConstants.KMinutesForAMeowbux;
				timeLeftMinutes += 1;
			}
			return (uint) timeLeftMinutes;
		}
	}

	public void SpeedUp() {

		var speedUpCost = (int) SpeedUpCost;
		BFSingleton<BKPlayer>.Instance.AddMeowBux( -speedUpCost );
		BFSingleton<BKPlayer>.Instance.SpeedUpTimes++;
		// A start time far in the past exceeds any cook time, so TimeLeft becomes 0 and the oven
		// counts as ready.
		StartTimestamp = new DateTime( 1999, 1, 1 );
	}
	#endregion
}
