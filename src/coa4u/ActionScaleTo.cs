/*
 * Scales the actor to an absolute local scale. Start applies axis locks to the target and sets
 * path to target minus current scale, taken from the RectTransform when there is one. Step adds
 * path × dt/duration, or sets the target directly when duration is 0. Because path is fixed at
 * start, changing the scale elsewhere during the action shifts the end result.
 */
using System.Collections.Generic;
using UnityEngine;

namespace coa4u
{
    public class ActionScaleTo : ActionInterval
    {
        protected Vector3 value;
        protected Vector3 path;


        public ActionScaleTo() : base(0) {
        }

        /// <summary>
        /// A uniform float goes through the Vector2 constructor, so the target has z 0 and Z is
        /// locked.
        /// </summary>
        public ActionScaleTo(float scale, float targetDuration) : this(new Vector2(scale, scale), targetDuration) 
        {
        }

        public ActionScaleTo(Vector3 targetValue, float targetDuration) : base(targetDuration)
        {
            this.value = targetValue;
        }

        public ActionScaleTo(Vector2 targetValue, float targetDuration) : this((Vector3)targetValue, targetDuration) 
        {
            this.locks = Axises.z;
        }

        public override void LoadFromDictionary(Dictionary<string, object> dictionary, bool mirrored = false)
        {
            float duration = (float)(double)dictionary[ActionsConstants.kActionDuration];
            float sx = (float)(double)dictionary[ActionsConstants.kActionSX];
            float sy = (float)(double)dictionary[ActionsConstants.kActionSY];
            // Loaded targets use Z 1, and only X goes through the mirroring helper.
            Vector3 targetValue = new Vector3(FIXEDMIRROR(mirrored, sx),sy, 1);
            this.value = targetValue;
            this.locks = Axises.z;
            this.duration = duration;
        }

        public override ActionInstant Clone()
        {
            return new ActionScaleTo(value, duration) { locks = locks };
        }

        public override void Start()
        {
            base.Start();
			
            if(locks != Axises.free) 
            {
                // LockAxises works on the field by ref, so any change it makes stays in value for
                // later starts and clones.
                LockAxises(ref value);
            }
			
            if(RectTransform != null) {
                // Example: scale (1,1,1) toward (2,2,1) gives path (1,1,0), and a quarter of the
                // duration adds (0.25,0.25,0).
                path = value - RectTransform.localScale;
            }
            else {
                path = value - transform.localScale;
            }
        }

        public override void Step(float dt)
        {
			float step = dt;
			if(duration != 0)
            {
				step = dt / duration;
                if(RectTransform != null) {
                    RectTransform.localScale += path * step;
                }
                else {
                    transform.localScale += path * step;
                }
            }
			else {
                if(RectTransform != null) {
                    RectTransform.localScale = value;
                }
                else {
                	transform.localScale = value;
                }
			}
        }
    }
}
