/*
 * Rotates the actor to absolute Euler angles. Start reads the current angles, local for a
 * RectTransform and world otherwise. For each axis it picks the direction whose turn stays within
 * 180 degrees, then applies axis locks to the resulting path. Step adds path × dt/duration, or the
 * whole path when duration is 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace coa4u
{
    public class ActionRotateTo : ActionInterval
    {
        protected Vector3 value;
        protected Vector3 path;
		
        public ActionRotateTo() : base(0) {
        }

        public ActionRotateTo(Vector3 targetValue, float targetDuration) : base(targetDuration)
        {
            this.value = targetValue;
        }

        public ActionRotateTo(float angle, float targetDuration) : this(new Vector3(0, 0, angle), targetDuration) 
		{
			this.locks = Axises.rxy;
		}

        public override void LoadFromDictionary(Dictionary<string, object> dictionary, bool mirrored = false)
        {
            float duration = (float)(double)dictionary[ActionsConstants.kActionDuration];
            float angle = (float)(double)dictionary[ActionsConstants.kActionAngle];
            Vector3 targetValue = new Vector3(0,0,FIXEDANGLE(mirrored, angle));
            this.value = targetValue;
            this.locks = Axises.rxy;
            this.duration = duration;
        }

        public override ActionInstant Clone()
        {
            // locks is copied because the Vector3 constructor doesn't set it.
            return new ActionRotateTo(value, duration) { locks = locks };
        }

        public override void Start() 
        {
            base.Start();
            path = new Vector3();
            for(int x = 0; x < 3; x++)
            {
                float val = value[x];
                float current = transform.rotation.eulerAngles[x];
                if(RectTransform != null) {
                    current = RectTransform.localRotation.eulerAngles[x];
                }
                
                // Example: current 350, target 10 gives 340, above 180, so path is −340 + 360 =
                // 20, a short turn through 0. This holds for targets given within 0–360.
                if(current - val <= 180 && current - val >= -180)
                {
                    path[x] = val - current;
                }
                else if(current - val > 180)
                {
                    path[x] = (val - current) + 360;
                }
                else if(current - val < -180)
                {
                    // Example: current 10, target 350 gives −340, so path is 340 − 360 = −20.
                    path[x] = (val - current) - 360;
                }
            }

            if(locks != Axises.free) 
            {
                // Locks are applied to the path here rather than to the target, unlike the move
                // and scale actions.
                LockAxises(ref path);
            }
        }

        public override void Step(float dt)
        {
            Vector3 newDelta;
            float step = dt;
            if(duration != 0)
            {
                step = dt / duration;
                newDelta = path * step;
            }
            else {
                newDelta = path;
            }

            if(RectTransform != null) {
                RectTransform.localRotation = Quaternion.Euler(RectTransform.localRotation.eulerAngles + newDelta);
            }
            else {
                transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + newDelta);
            }
        }
    }
}
