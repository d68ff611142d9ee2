/*
 * Wraps another interval action and reshapes its time with a power curve. Each step takes this
 * action's elapsed fraction timer/duration and raises it to Rate. It scales the result back to
 * seconds and passes the inner action only the difference from the previous mapped time, so the
 * increments add up to the inner action's full duration. Start gives the inner action the actor
 * and starts it, and Stop stops it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace coa4u
{
    public class ActionEaseIn : ActionInterval
    {
        protected ActionInterval Other;
        protected float Rate;
        protected float LastTimer;

        public ActionEaseIn() : base(0) {	}

        public ActionEaseIn(ActionInterval other, float rate) : base(other.duration)
        {
            Other = other;
            Rate = rate;
            this.duration = other.duration;
        }


        public override void LoadFromDictionary(Dictionary<string, object> dictionary, bool mirrored = false)
        {
            Dictionary<string, object> intervalDictionary = dictionary[ActionsConstants.kActionActionToEase] as Dictionary<string, object>;
            ActionInterval interval = (ActionInterval)ActionInstant.ActionFromDictionary(intervalDictionary, mirrored);
            float rate = (float)(double)dictionary[ActionsConstants.kActionRate];
            this.Rate = rate;
            this.Other = interval;
            this.duration = interval.duration;
        }
        
        public override void Start()
        {
            base.Start();
            Other.SetActor(target);
            Other.Start();
            // Reset on every start so that a restarted action doesn't hand the inner action a
            // negative difference.
            LastTimer = 0;
        }

        public override void Stop()
        {
            base.Stop();
            Other.Stop();
        }

        public override void Step(float dt)
        {
            float interval = timer / duration;
            // Clamped so that time overshooting the end on the last step can't drive the inner
            // action past its end.
            if(interval > 1)
            {
                interval = 1;
            }
            // Example: Rate 2, duration 1, timer 0.5 gives 0.25 mapped seconds, so progress starts
            // slow and speeds up.
            interval = Mathf.Pow(interval, Rate);
            interval *= duration;
            float dif = interval - LastTimer;
            LastTimer = interval;
            Other.Step(dif);
        }
    }
}
