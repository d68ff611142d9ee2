/*
 * Multiplies the actor's local scale by a factor vector over the duration. Start computes the
 * target as current scale times delta on each axis and applies axis locks to it. It then stores
 * path as target minus current. Step adds path × dt/duration, so the scale changes linearly in
 * value. Reverse uses reciprocal factors, so (2,0.5,1) is undone by (0.5,2,1).
 */
using System.Collections.Generic;
using UnityEngine;

namespace coa4u
{
    public class ActionScaleBy : ActionInterval
    {
        protected Vector3 delta;
        protected Vector3 path;
		
        public ActionScaleBy() : base(0) 
        {
        }

        public ActionScaleBy(Vector3 targetDelta, float targetDuration) : base(targetDuration) 
        {
            this.delta = targetDelta;
        }

        public ActionScaleBy(Vector2 targetValue, float targetDuration) : this((Vector3)targetValue, targetDuration)
        {
            this.locks = Axises.z;
        }

        public override void LoadFromDictionary(Dictionary<string, object> dictionary, bool mirrored = false)
        {
            float duration = (float)(double)dictionary[ActionsConstants.kActionDuration];
            float sx = (float)(double)dictionary[ActionsConstants.kActionSX];
            float sy = (float)(double)dictionary[ActionsConstants.kActionSY];
            // Only the X factor goes through the mirroring helper. The Z factor is 0, and Z is
            // locked.
            Vector3 deltaTarget = new Vector3(FIXEDMIRROR(mirrored, sx),sy, 0);
            this.delta = deltaTarget;
            this.locks = Axises.z;
            this.duration = duration;
        }

        public override ActionInstant Clone()
        {
            return new ActionScaleBy(delta, duration) { locks = locks };
        }

        public override ActionInstant Reverse()
        {
            return new ActionScaleBy(new Vector3(1 / delta.x, 1 / delta.y, 1 / delta.z), duration) { locks = locks };
        }

        public override void Start()
        {
            base.Start();
			
			Vector3 targetScale = transform.localScale;
			
            // For a RectTransform the starting scale is read from it, replacing the Transform
            // value read above.
            if(RectTransform != null) {
				targetScale = RectTransform.localScale;
				targetScale.x *= delta.x;
				targetScale.y *= delta.y;
				targetScale.z *= delta.z;
				if(locks != Axises.free)
				{
					LockAxises(ref targetScale);
				}
                // Example: scale (1,1,1) with delta (2,3,1) gives target (2,3,1) and path (1,2,0),
                // and half the duration adds (0.5,1,0).
                path = targetScale - RectTransform.localScale;
            }
			else {
				targetScale.x *= delta.x;
				targetScale.y *= delta.y;
				targetScale.z *= delta.z;
				if(locks != Axises.free)
				{
					LockAxises(ref targetScale);
				}
                path = targetScale - transform.localScale;
			}
        }

        public override void Step(float dt)
        {
			float step = dt / duration;

			Vector3 newDelta = path * step;
            if(RectTransform != null) {
                RectTransform.localScale += newDelta;;
            }
			else {
				transform.localScale += newDelta;
			}
        }

        public override void Stop()
		{
            base.Stop();
        }
    }
}
