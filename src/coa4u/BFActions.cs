/*
 * Builds animation actions by name from a JSON resource that is loaded once when the singleton is
 * constructed. Built actions can optionally be bracketed with begin and end calls on
 * DefaultTarget. The class also keeps a table of actions registered under string ids, and
 * ActionsConstants holds string keys for action dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using coa4u;
using MiniJSON;

public class BFActions : BFSingleton<BFActions>
{
	Dictionary<string, ActionInstant> ActionsWithId;
	Dictionary<string, object> Animations;
	public AnimationPerformer DefaultTarget{get;set;}
	public BFActions(){
		ActionsWithId = new Dictionary<string, ActionInstant>();
		// The resource must exist at this path. Each top-level key of the parsed object is an
		// animation name, and its value is the dictionary passed to ActionFromDictionary.
		TextAsset scenario = (TextAsset)Resources.Load("JSON Files/AnimationsJson", typeof(TextAsset));
		Animations = Json.Deserialize(scenario.text) as Dictionary<string, object>; 
	}

	/// <summary>
	/// Defaults reportBeginEnd to true.
	/// </summary>
	public ActionInstant ActionWithName(string name, bool mirrored)
	{
		return ActionWithName(name,mirrored, true);
	}
	
	public ActionInstant ActionWithName(string name, bool mirrored, bool reportBeginEnd)
	{
		// An unknown name throws KeyNotFoundException from the dictionary indexer.
		Dictionary<string,object> dict = (Dictionary<string,object>)Animations[name];
		ActionInstant ret = null;
		ActionInstant theAction = ActionInstant.ActionFromDictionary(dict,mirrored);
		// Replaces the id table after the action is built, dropping every earlier registration,
		// including any made during ActionFromDictionary above.
		ActionsWithId = new Dictionary<string, ActionInstant>();
		// Only finite actions get the begin and end calls; infinite ones are returned unwrapped.
		// DefaultTarget's current value is passed in now, so changing it later does not affect
		// this sequence.
		if(reportBeginEnd && theAction.IsFinite)
		{
			ActionCallFunc<AnimationPerformer> begin = new ActionCallFunc<AnimationPerformer>(DefaultTarget, delegate(AnimationPerformer x) {
				x.AnimationBegin();
			});	
			ActionCallFunc<AnimationPerformer> end = new ActionCallFunc<AnimationPerformer>(DefaultTarget, delegate(AnimationPerformer x) {
				x.AnimationEnd();
			});
			ret = new ActionSequence(new ActionInstant[]{begin,theAction,end});
		}
		else
		{
			ret = theAction;
		}
		return ret;
	}
	public void AddAction(ActionInstant action, string actionId)
	{
		// Overwrites any existing entry with the same id.
		ActionsWithId[actionId] = action;
	}
	public ActionInstant ActionWithId(string actionId)
	{
		// Throws KeyNotFoundException for an id not in the current table.
		return ActionsWithId[actionId];
	}
}


namespace coa4u
{
	/// <summary>
	/// String keys for fields of action dictionaries.
	/// </summary>
	public class ActionsConstants
	{
		public static string kActionParams = "params";
		public static string kActionName = "actionName";
		public static string kActionId = "actionId";
		public static string kActionDuration = "duration";
		public static string kActionPositionX = "positionX";
        public static string kActionPositionY = "positionY";
		public static string kActionActions = "actions";
		public static string kActionToReverseId = "actionToReverseId";
		public static string kActionAction = "action";
		public static string kActionTimes = "times";
		public static string kActionHeight = "height";
		public static string kActionJumps = "jumps";
		public static string kActionAngle = "angle";
		public static string kActionRed = "red";
		public static string kActionGreen = "green";
		public static string kActionBlue = "blue";
		public static string kActionSX = "sx";
		public static string kActionSY = "sy";
		public static string kActionOpacity = "opacity";
		public static string kActionRadius = "radius";
		public static string kActionDeltaRadius = "deltaRadius";
		public static string kActionAngleZ = "angleZ";
		public static string kActionDeltaAngleZ = "deltaAngleZ";
		public static string kActionAngleX = "angleX";
		public static string kActionDeltaAngleX = "deltaAngleX";
		public static string kActionWaves = "waves";
		public static string kActionAmplitude = "amplitude";
		public static string kActionHorizontal = "horizontal";
		public static string kActionVertical = "vertical";
		public static string kActionGridSizeX = "gridSizeX";
		public static string kActionGridSizeY = "gridSizeY";
		public static string kActionActionToEase = "actionToEase";
		public static string kActionPeriod = "period";
		public static string kActionRange = "range";
		public static string kActionShakeZ = "shakeZ";
		public static string kActionRate = "rate";
	}
}
