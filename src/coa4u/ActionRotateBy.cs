/*
 * Rotates the actor by a fixed Euler-angle offset over the duration. It works on the
 * RectTransform's local rotation when there is one, and on the world rotation otherwise. Each step
 * rebuilds the rotation from the current Euler angles plus delta × dt/duration. Reverse negates
 * the offset. Offsets from a dictionary or from the single-angle constructor set only Z, and the
 * dictionary angle goes through the mirroring helper.
 */
using System.Collections.Generic;
using UnityEngine;

namespace coa4u
{
    public class ActionRotateBy : ActionInterval
    {
        protected Vector3 delta;

		
        public ActionRotateBy() : base(0) {
        }

        public ActionRotateBy(Vector3 targetDelta, float targetDuration) : base(targetDuration) {
            this.delta = targetDelta;
        }

        public ActionRotateBy(float angle, float targetDuration) : this(new Vector3(0, 0, angle), targetDuration) {
			// A Z-only rotation locks the X and Y rotation axes.
			this.locks = Axises.rxy;
		}
		
        public override void LoadFromDictionary(Dictionary<string, object> dictionary, bool mirrored = false)
        {
            float duration = (float)(double)dictionary[ActionsConstants.kActionDuration];
            float angle = (float)(double)dictionary[ActionsConstants.kActionAngle];
            Vector3 deltaTarget = new Vector3(0,0,FIXEDANGLE(mirrored, angle));
            this.delta = deltaTarget;
            this.locks = Axises.rxy;
            this.duration = duration;
        }

        public override ActionInstant Clone()
        {
            return new ActionRotateBy(delta, duration);
        }

        public override ActionInstant Reverse()
        {
            return new ActionRotateBy(delta * -1, duration);
        }

        public override void Step(float dt)
        {
            float step = dt;
            Vector3 newDelta;
            if(duration != 0)
            {
                step = dt / duration;
                newDelta = delta * step;
            }
            else {
                // Zero duration: the whole offset is applied in one step.
                newDelta = delta;
            }

            if(RectTransform != null) {
                // eulerAngles comes back in the 0–360 range, and Quaternion.Euler accepts any
                // angle, so the sum passing 360 needs no wrapping here.
                RectTransform.localRotation = Quaternion.Euler(RectTransform.localRotation.eulerAngles + newDelta);
            }
            else {
                transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + newDelta);
            }
        }
    }
}
