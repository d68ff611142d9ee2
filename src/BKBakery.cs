/*
 * Keeps the player's breads and the bakery ovens, loaded from and saved to a JSON dictionary under
 * the breads and ovens keys. CookRecipe spends flour and starts an oven. OvensReady counts ovens
 * whose timer has reached zero. CollectWithOven turns a finished recipe into a stored bread or
 * capture bread, empties the oven and saves the game. LastOvensReady is shared by CollectWithOven
 * and NewOvenReady to detect newly finished ovens.
 */
using System;
using System.Collections.Generic;
using BFObjectExtensions;

// This class handles the ovens and bread related stuff.
public class BKBakery {
	#region Constants
	public const string KBreadsKey = "breads";
	public const string KOvensKey = "ovens";
	#endregion
	
	#region Notifications
	public const string KBKOvenStateChangedNotification = "OvenStateChanged";
	public event Action OnOvenStateChanged;
	#endregion

	#region Properties
	/// <summary>
	/// Ready-oven count seen at the last check, so that NewOvenReady reports only increases.
	/// </summary>
	private uint LastOvensReady { get; set; }
	public List<BKBread> BreadsArray { get; set; }
	public List<BKOven> Ovens { get; private set; }
	#endregion
	
	#region Constructor
	public BKBakery(JSON dict) {
		// Breads whose definition cannot be resolved are dropped on load, and Serialize then never
		// writes them back; ovens are kept regardless.
		JSON[] breadArray = dict.ToArray<JSON>( KBreadsKey );
		BreadsArray = new List<BKBread>();
		foreach (var item in breadArray) {
			var breadItem = new BKBread( item );
			
			if ( breadItem.Definition != null ) {
				BreadsArray.Add( breadItem );
			}
		}

		JSON[] ovensArray = dict.ToArray<JSON>( KOvensKey );
		Ovens = new List<BKOven>();
		foreach (var item in ovensArray) {
			Ovens.Add( new BKOven( item ) );
		}
	}
	#endregion
	
	#region Serialization
	public JSON Serialize() {
		JSON ret = new JSON();
		
		JSON[] breadArray = new JSON[BreadsArray.Count];
		int i = 0;
		foreach (var item in BreadsArray) {
			breadArray[i++] = item.Serialize();
		}
		ret[KBreadsKey] = breadArray;
		
		JSON[] ovensArray = new JSON[Ovens.Count];
		i = 0;
		foreach (var item in Ovens) {
			ovensArray[i++] = item.Serialize();
		}
		ret[KOvensKey] = ovensArray;
	
		return ret;
	}
	#endregion
	
	#region Bread definitions

	public void AddBread( BKBread bread ) {
		BreadsArray.Add( bread );
	}
	
	public void RemoveUsedBread( BKBread bread ) {
		BreadsArray.Remove( bread );
	}
	
	public bool HasUnlocked(BKBreadDef recipe) {
		return BFSingleton<BKPlayer>.Instance.HasCompletedRegion( recipe.UnlockAfterRegion );
	}
	
	public bool HasBreadWithDefinition( BKBreadDef breadDef ) {
		return BreadsArray.Find( b => b.Definition == breadDef ) != null;
	}
	
	public BKBread BreadWithDefinition( BKBreadDef breadDef ) {
		return BreadsArray.Find( b => b.Definition == breadDef );
	}

	/// <summary>
	/// Builds a new list on each read, holding each distinct definition once in order of first
	/// appearance, so three breads of two kinds count as 2.
	/// </summary>
	public List<BKBreadDef> BreadDefinitions {
		get { 
			List<BKBreadDef> allBreads = new List<BKBreadDef>(); 
			foreach( var bread in BreadsArray ) {
				BKBreadDef breadDef = bread.Definition;
				if ( breadDef != null && !allBreads.Contains( breadDef ) ) {
					allBreads.Add( breadDef );
				}
			}

			return allBreads;
		}
	}

	public uint CountBreadsByDefinition() {
		return (uint) BreadDefinitions.Count;
	}

	public uint CountBreadsWithDefinition( BKBreadDef def ) {
		return (uint) BreadsArray.FindAll(o => o.Definition == def).Count;
	}
	
	/// <summary>
	/// Returns the first definition with the same Type one level higher, or null when the bread is
	/// already at its top level.
	/// </summary>
	public BKBreadDef UpgradeFor( BKBreadDef breadDef ) {
		
		var nextLevel = breadDef.Level + 1;
		
		foreach (var item in BFGameObjectDef.AllDefinitions<BKBreadDef>()) {
			if (item.Type.Equals(breadDef.Type) && item.Level == nextLevel) {
				return item;
			}
		}
		
		return null;
	}
	#endregion

	#region Ovens management
	public BKOven EmptyOven {
		get {
			// Returns the first unlocked oven without a recipe, or null when every oven is busy or
			// locked.
			return Ovens.Find (o => o.Unlocked && o.CurrentRecipe == null);
		}
	}
	
	public void CookRecipe(BKBreadDef recipe, BKOven oven) {
		
		int flourCost = (int) recipe.CookFlourCost;
		BFSingleton<BKPlayer>.Instance.AddFlour( -flourCost );
		if (oven == null) {
			oven = EmptyOven;
		}
		oven.StartCooking( recipe );
		
		// Capture bread is told apart from other breads only by its Type string.
		if ( recipe.Type.Equals( "BKCaptureBread" ) ) {
			BFMonobehaviorSingleton<BKEventsTracker>.Instance.PlayerCookedCaptureBread();
		} else {
			BFMonobehaviorSingleton<BKEventsTracker>.Instance.PlayerCookedArmorBread( recipe.Type );
		}
		
		BFSingleton<BKGameLoader>.Instance.SaveGame();
	}
	#endregion
	
	#region Oven
	
	public void CollectWithOven(BKOven oven) { // ovens are the places where bread is baked.

		if( oven.CurrentRecipe != null && oven.CurrentRecipe.Type.Equals ("BKCaptureBread") ) {
			// Capture bread is never stored as a bread item; the integer in its Params string is
			// the amount given to the player.
			int capBreadAmount = int.Parse(oven.CurrentRecipe.Params);
			BFSingleton<BKPlayer>.Instance.AddCaptureBread( capBreadAmount );
		}
		else if ( oven.CurrentRecipe != null ) {
			BKBread collectedBread = new BKBread( oven.CurrentRecipe );
			
			if ( collectedBread.Definition != null ) {
				AddBread( collectedBread );
			}
		}

		oven.Clean();
		// Resyncing after Clean matters: with two ovens ready, collecting one stores 1, so the
		// next oven to finish makes NewOvenReady true again, whereas a stale 2 would hide it.
		LastOvensReady = OvensReady;
		this.Notify(OnOvenStateChanged);
		BFSingleton<BKGameLoader>.Instance.SaveGame();
	}
	
	public uint OvensReady { // This function returns the number of ovens which are ready for collecting.
		
		get {
			return (uint) Ovens.FindAll (
					delegate(BKOven o) {
						return o.CurrentRecipe != null && o.TimeLeft == 0;
					}
				).Count;
		}
	}

	public bool NewOvenReady {
		get {
			// Each read updates LastOvensReady, so a rise from 1 to 2 ready ovens returns true
			// once, and an immediate second read returns false.
			uint ovensReady = OvensReady;
			bool result = LastOvensReady < ovensReady;
			LastOvensReady = ovensReady;
			return result;
		}
	}
	#endregion
}
