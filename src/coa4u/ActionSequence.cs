/*
 * Runs child actions one after another on the same actor, with index pointing at the current
 * child. Start starts the first child and moves past any child that isn't running right after
 * Start, so leading instant actions all fire at once. StepTimer advances the current child with dt
 * scaled by timeScale. When that child stops, its leftover time is handed to the children started
 * after it. Once the last child isn't running, the sequence stops and reports that leftover as its
 * own dtr.
 */
using System.Collections.Generic;

namespace coa4u
{
    public class ActionSequence : ActionInterval
    {
        protected ActionInstant[] actions;
        protected int index;

        public ActionSequence() : base(0) {	}

        public ActionSequence(ActionInstant action1, ActionInstant action2) : base(0)
        {
            this.actions = new ActionInstant[] { action1, action2 };
        }

        public ActionSequence(params ActionInstant[] actionsList) : base(0)
        {
            this.actions = actionsList;
        }

        public override void LoadFromDictionary(Dictionary<string, object> dictionary, bool mirrored = false)
        {
            List<object> actionsDictionary = dictionary[ActionsConstants.kActionActions] as List<object>;
            List<ActionInstant> actions = new List<ActionInstant>();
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
            return new ActionSequence(actionsCopy);
        }

        public override ActionInstant Reverse()
        {
            ActionInstant[] actionsCopy = new ActionInstant[actions.Length];
            for(int a = 0; a < actions.Length; a++) {
                // Order and each child are both reversed: [A,B,C] becomes [C',B',A'].
                actionsCopy[actions.Length - 1 - a] = actions[a].Reverse();
            }
            return new ActionSequence(actionsCopy);
        }

        public override void Start()
        {
            base.Start();
            index = 0;
            // Needs at least one child, because an empty array throws on actions[0].
            actions[0].SetActor(target);
            actions[0].Start();
            // index < Length − 1 keeps the loop from running past the last child.
            while(!actions[index].running && index < actions.Length - 1)
            {
                index++;
                actions[index].SetActor(target);
                actions[index].Start();
            }
        }

        public override void StepTimer(float dt)
        {
            dt *= timeScale;
			
			float restTimer = 0;
            if(actions[index].running) 
            {
                actions[index].StepTimer(dt);
                if(!actions[index].running) 
                {
                    // Time past the end of the finished child, kept to give to the next one.
                    restTimer = actions[index].dtr;
                }
            }

            while(!actions[index].running && index < actions.Length - 1)
            {
                index++;
                actions[index].SetActor(target);
                actions[index].Start();
                // Example: a 1 s child at 0.9 s stepped by 0.3 ends with 0.2 left, and the next
                // child starts already 0.2 s in.
                if(actions[index].running && restTimer > 0) 
                {
                    actions[index].StepTimer(restTimer);
                }
            }
            
            if(!actions[index].running) 
            {
                Stop();
                dtr = restTimer;
            }
        }

        public override void Stop()
        {
            base.Stop();

            // Only the child at index can be running, so it is the only one stopped.
            if(actions[index].running) 
            {
                actions[index].Stop();
            }
        }		
    }
}
