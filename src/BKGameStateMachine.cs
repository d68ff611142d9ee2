using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

// The battle's state machine. Its table comes from BattleStateMachineJson:
// {"initial": state, "states": {state: {transition: next state}}}. Each change of state is
// handed to BKBattleController, which runs the Handle_<state> method of the new state.
public class BKGameStateMachine
{
	private Dictionary<string, object> States;

	public string State { get; private set; }

	public BKGameStateMachine()
	{
		TextAsset file = (TextAsset)Resources.Load(BKConstants.KBattleStateMachineFileNameWithNoExt, typeof(TextAsset));
		Dictionary<string, object> json = (Dictionary<string, object>)Json.Deserialize(file.text);
		States = (Dictionary<string, object>)json["states"];
		State = (string)json["initial"];
	}

	// A transition the current state does not have leaves the state as it is.
	public void UpdateStateWithTransition(string transition)
	{
		Dictionary<string, object> transitions = (Dictionary<string, object>)States[State];
		if (!transitions.ContainsKey(transition))
		{
			BFDebug.LogWarning("Battle state " + State + " has no transition " + transition);
			return;
		}

		// The state is set before the handler runs: a handler may send the next transition itself.
		State = (string)transitions[transition];
		BFSingleton<BKBattleController>.Instance.HandleStateMachineChange(State);
	}
}
