using System;
using System.Collections.Generic;

namespace coa4u
{
    /// <summary>
    /// Runs several child actions on the same actor at once, and finishes when none of them is
    /// still running. Start gives each child the actor and starts them in array order. StepTimer
    /// scales dt by this action's timeScale and advances every running child by it. It then checks
    /// whether all are done. When they are, it stops itself and sets dtr to the largest leftover
    /// among the children, so a parent sequence or repeat can carry that time forward. Clone and
    /// Reverse build new parallels from copied or reversed children, in the same order.
    /// </summary>
    public class ActionParallel : ActionInterval
    {
        protected ActionInstant[] actions;

        public ActionParallel() : base(0) {	}

        public ActionParallel(ActionInstant action1, ActionInstant action2) : base(0)
        {
            this.actions = new ActionInstant[] { action1, action2 };
        }

        public ActionParallel(params ActionInstant[] actionsList) : base(0)
        {
            this.actions = actionsList;
        }
		
        public override void LoadFromDictionary(Dictionary<string, object> dictionary, bool mirrored = false)
        {
            List<object> actionsDictionary = dictionary[ActionsConstants.kActionActions] as List<object>;
            List<ActionInstant> actions = new List<ActionInstant>();
            // Each list element is cast to a dictionary by the foreach, so an element of another
            // type throws InvalidCastException.
            foreach(Dictionary<string, object> actionDic in actionsDictionary) {
                ActionInstant action = ActionInstant.ActionFromDictionary(actionDic, mirrored);
                actions.Add(action);
            }
            this.actions = actions.ToArray();
        }

        public override ActionInstant Clone()
        {
            ActionInstant[] actionsCopy = new ActionInstant[actions.Length];
            for(int a = 0; a < actions.Length; a++) {
                actionsCopy[a] = actions[a].Clone();
            }
            return new ActionParallel(actionsCopy);
        }

        public override ActionInstant Reverse()
        {
            ActionInstant[] actionsCopy = new ActionInstant[actions.Length];
            for(int a = 0; a < actions.Length; a++) {
                actionsCopy[a] = actions[a].Reverse();
            }
            return new ActionParallel(actionsCopy);
        }

        public override void Start()
        {
            base.Start();

            for(int a = 0; a < actions.Length; a++) {
                actions[a].SetActor(target);
                actions[a].Start();
            }
        }
		
		public override void StepTimer(float dt)
        {
            // Children receive time already scaled by this action's timeScale.
            dt *= timeScale;

            for(int a = 0; a < actions.Length; a++) {
                if(actions[a].running) {
                    actions[a].StepTimer(dt);
                }
            }
            bool finish = true;
            float exceedTimer = 0;
            for(int a = 0; a < actions.Length; a++) {
                if(actions[a].running) {
                    finish = false;
                }
                // Example: children that ended with leftovers 0.01 and 0.03 give this action a dtr
                // of 0.03.
                exceedTimer = System.Math.Max(actions[a].dtr, exceedTimer);
            }
            if(finish) {
                Stop();
                dtr = exceedTimer;
            }
        }

        public override void Stop()
        {
            base.Stop();
            for(int a = 0; a < actions.Length; a++) {
                // Only children still running are stopped, so finished ones aren't stopped a
                // second time.
                if(actions[a].running) {
                    actions[a].Stop();
                }
            }
        }
        
        public override bool IsFinite
        {
            get {
                // A single child that isn't finite, such as a repeat without a count, makes the
                // whole parallel not finite. An empty array counts as finite.
                foreach(ActionInstant action in actions) {
                    if(!action.IsFinite) return false;
                }
                return true;
            }
        }
    }
}
