using System.Collections.Generic;
using UnityEngine;

namespace coa4u
{
    /// <summary>
    /// Runs one interval action again and again, either a set number of times or forever. Start
    /// starts the inner action and resets counter. StepTimer advances the inner action with dt
    /// scaled by timeScale. When the inner action stops, StepTimer restarts it while runs remain,
    /// or else stops itself and passes the inner leftover up as its own dtr. counter counts
    /// restarts, not runs. forever is set when no count is given or when the dictionary has no
    /// times key.
    /// </summary>
    public class ActionRepeat : ActionInterval
    {
        protected ActionInterval action;
        protected int count;
        protected int counter;
        protected bool forever;


        public ActionRepeat() : base(0) {	}

        public ActionRepeat(ActionInterval targetAction, int targetCount) : base(0)
        {
            this.action = targetAction;
            this.count = targetCount;
            this.counter = 0;
            this.forever = false;
        }

        public ActionRepeat(ActionInterval targetAction) : base(0)
        {
            this.action = targetAction;
            this.count = 0;
            this.counter = 0;
            this.forever = true;
        }

        public override void LoadFromDictionary(Dictionary<string, object> dictionary, bool mirrored = false)
        {
            Dictionary<string, object> actionDictionary = dictionary[ActionsConstants.kActionAction] as Dictionary<string, object>;
            ActionInterval action = (ActionInterval)ActionInstant.ActionFromDictionary(actionDictionary, mirrored);
            bool forever = false;
            int count = 0;
            if(!dictionary.ContainsKey(ActionsConstants.kActionTimes)) {
                forever = true;
            }
            else {
                // 0.01 is added before truncating, so a stored value such as 2.9999999 becomes 3
                // and not 2.
                count = (int)(0.01 + (double)dictionary[ActionsConstants.kActionTimes]);
            }

            this.action = action;
            this.count = count;
            this.forever = forever;
            this.counter = 0;
        }

        public override ActionInstant Clone()
        {
            if(forever) {
                return new ActionRepeat((ActionInterval)action.Clone());
            }
            return new ActionRepeat((ActionInterval)action.Clone(), count);
        }

        public override ActionInstant Reverse()
        {
            if(forever) {
                return new ActionRepeat((ActionInterval)action.Reverse());
            }
            return new ActionRepeat((ActionInterval)action.Reverse(), count);
        }

        public override void Start()
        {
            base.Start();
            action.SetActor(target);
            action.Start();
            counter = 0;
        }

        public override void StepTimer(float dt)
        {
            dt *= timeScale;
            
            if(action.running) {
                action.StepTimer(dt);
            }

            // Example with count 3: the first finish restarts (counter 1), the second restarts
            // (counter 2), and the third sees 2 ≥ 2 and stops. A count of 0 or 1 gives a single
            // run.
            if(!action.running && (forever || counter < count - 1)) 
            {
                // The time past the end of the finished run is applied to the new run at once.
                // Example: a 1 s action at 0.9 s stepped by 0.3 restarts already 0.2 s in.
                float restTimer = action.dtr;
                action.Start();
                if(restTimer > 0) 
                {
                    action.StepTimer(restTimer);
                }
                counter++;
            }
            else if(!action.running && counter >= count - 1) 
            {
                dtr = action.dtr;
                Stop();
            }
        }

        public override void Stop()
        {
            base.Stop();
            if(action.running) 
            {
                action.Stop();
            }
        }
        
        public override bool IsFinite
        {
            // Finite only when built with a count, whatever the inner action is.
            get { return !forever; }
        }
    }
}
