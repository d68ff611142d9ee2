/*
 * Moves the actor by a fixed offset spread over the duration. It works on the RectTransform's
 * local position when there is one, and uses Transform.Translate otherwise. Each step adds delta ×
 * dt/duration, so the total movement depends only on the summed dt. Reverse negates the offset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace coa4u
{
    public class ActionMoveBy : ActionInterval
    {
        protected Vector3 delta;

		
        public ActionMoveBy() : base(0) {
        }

        public ActionMoveBy(Vector3 targetDelta, float targetDuration) : base(targetDuration) {
            this.delta = targetDelta;
        }

        public ActionMoveBy(Vector2 targetValue, float targetDuration) : this((Vector3)targetValue, targetDuration)
        {
        }
		
        public override void LoadFromDictionary(Dictionary<string, object> dictionary, bool mirrored = false)
        {
            double duration = (double)dictionary[ActionsConstants.kActionDuration];
            double posx = (double)dictionary[ActionsConstants.kActionPositionX];
            double posy = (double)dictionary[ActionsConstants.kActionPositionY];
            // Only X goes through the mirroring helper for relative values. Y is used as read.
            float posX = FIXEDERELATIVECOORD(mirrored, (float)posx);
            float posY = (float)posy;
            Vector3 deltaTarget = new Vector3(posX,posY,0);
            this.delta = deltaTarget;
			this.locks = Axises.z;
            this.duration = (float)duration;
        }

        public override ActionInstant Clone()
        {
            return new ActionMoveBy(delta, duration);
        }

        public override ActionInstant Reverse()
        {
            return new ActionMoveBy(delta * -1, duration);
        }

        public override void Step(float dt)
        {
			float factor = 1;
			// With a zero duration factor stays 1, so the whole offset is applied in a single
			// step.
			if(duration != 0)
            {
				factor = dt / duration;
			}

            if(RectTransform != null) {
                RectTransform.localPosition = RectTransform.localPosition + (delta * factor);
            }
            else {
                // Translate moves in the transform's own space by default, so a rotated object
                // moves along its rotated axes.
                transform.Translate(delta * factor);
            }
        }
    }
}
