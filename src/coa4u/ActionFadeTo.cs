/*
 * Moves a graphic's alpha from its value at start to a target value. Start records delta as target
 * minus current alpha. Each Step adds delta × dt/duration, so steps covering the whole duration
 * add exactly delta. With a zero duration the alpha is set straight to the target.
 */
using System.Collections.Generic;
using UnityEngine;

namespace coa4u
{
    public class ActionFadeTo : ActionInterval
    {
        protected float value;

        protected float delta;

        public ActionFadeTo() : base(0) {
        }

        public ActionFadeTo(float targetValue, float targetDuration) : base(targetDuration)
        {
            this.value = targetValue;
        }

        public override void LoadFromDictionary(Dictionary<string, object> dictionary, bool mirrored = false)
        {
            float duration = (float)(double)dictionary[ActionsConstants.kActionDuration];
            float val = (float)(double)dictionary[ActionsConstants.kActionOpacity];

            this.value = val;
            this.duration = duration;
        }

        public override ActionInstant Clone()
        {
            return new ActionFadeTo(value, duration);
        }

        public override void Start()
        {
            base.Start();
            // Measured at start rather than at construction, so a clone run on another graphic
            // fades from that graphic's own alpha. Example: alpha 1 toward 0.2 over 2 s gives
            // delta −0.8, and a 0.5 s step removes 0.2.
            delta = value - TargetGraphic.color.a;
        }

        public override void Step(float dt)
        {
            Color col = TargetGraphic.color;
            float step = dt;
            if(duration != 0) {
                step = dt / duration;
                col[3] += delta * step;
            }
            else {
                col[3] = value;
            }
            TargetGraphic.color = col;
        }
    }
}
