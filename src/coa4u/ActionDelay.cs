/*
 * A wait action that changes nothing on each step. Its length can be fixed or picked at random
 * each time it starts. durationMin and durationMax hold the range. When durationMax is positive,
 * Start replaces duration with a value drawn between them, so a fixed delay of 2 gives 2 on every
 * run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace coa4u
{
    public class ActionDelay : ActionInterval
    {
        protected float durationMin;
        protected float durationMax;

        public ActionDelay() : base(0) {	}

        public ActionDelay(float targetDuration) : base(targetDuration)
        {
            this.durationMin = targetDuration;
            this.durationMax = targetDuration;
        }

        public ActionDelay(float targetDuration, float targetDurationMax) : base(targetDuration)
        {
            this.durationMin = targetDuration;
            this.durationMax = targetDurationMax;
        }

        public override void LoadFromDictionary(Dictionary<string, object> dictionary, bool mirrored = false)
        {
            double duration = (double)dictionary[ActionsConstants.kActionDuration];
            this.durationMin = (float)duration;
            this.durationMax = (float)duration;
        }

        public override void Start()
        {
            base.Start();
            // With durationMax at 0 (parameterless constructor) the base duration stays. A delay
            // loaded from a dictionary gets its duration only here, because LoadFromDictionary
            // fills in just the range.
            if(durationMax > 0) {
                duration = Random.Range(durationMin, durationMax);
            }
        }
    }
}
