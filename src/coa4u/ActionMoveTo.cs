/*
 * Moves the actor to an absolute position. Start applies any axis locks to the target and then
 * fixes path from the current position: local position for a RectTransform, world position
 * otherwise. Step adds path × dt/duration, or snaps to the target when duration is 0. Because path
 * is fixed at start, moving the object by other means during the action shifts where it ends up.
 */
using System.Collections.Generic;
using UnityEngine;

namespace coa4u
{
    public class ActionMoveTo : ActionInterval
    {
        protected Vector3 value;
        protected Vector3 path;


        public ActionMoveTo() : base(0) 
        {
        }

        public ActionMoveTo(Vector3 targetValue, float targetDuration) : base(targetDuration)
        {
            this.value = targetValue;
        }
		
        public ActionMoveTo(Vector2 targetValue, float targetDuration) : this((Vector3)targetValue, targetDuration)
        {
            // A 2D target has z 0, so Z is locked.
            this.locks = Axises.z;
        }

        public override void LoadFromDictionary(Dictionary<string, object> dictionary, bool mirrored = false)
        {
            double duration = (double)dictionary[ActionsConstants.kActionDuration];
            double posx = (double)dictionary[ActionsConstants.kActionPositionX];
            double posy = (double)dictionary[ActionsConstants.kActionPositionY];
            // X goes through the mirroring helper and Y through its own helper before they become
            // the target.
            float posX = FIXEDABSOLUTECOORD(mirrored, (float)posx);
            float posY = FIXEDABSOLUTECOORD_Y((float)posy);
            Vector3 targetValue = new Vector3(posX,posY,0);
            this.value = targetValue;
            this.locks = Axises.z;
            this.duration = (float)duration;
        }

        public override ActionInstant Clone()
        {
            // locks is copied because the Vector3 constructor doesn't set it.
            return new ActionMoveTo(value, duration) { locks = locks };
        }

        public override void Start()
        {
            base.Start();

			if(locks != Axises.free) 
			{
				// LockAxises takes the field itself by ref, so any change it makes stays in value
				// for later starts and clones.
				LockAxises(ref value);
			}
			
            if(RectTransform != null) 
            {
                // Example: local position (10,0,0) with target (40,20,0) gives path (30,20,0), and
                // a step of a quarter of the duration moves (7.5,5,0).
                path = value - RectTransform.localPosition;
            }
            else 
            {
                path = value - transform.position;
            }
        }

        public override void Step(float dt)
        {
            float step = dt;
            if(duration != 0)
            {
                step = dt / duration;
                if(RectTransform != null) {
                    RectTransform.localPosition = RectTransform.localPosition + (path * step);
                }
                else {
                    transform.position = transform.position + (path * step);
                }
            }
            else {
                // Zero duration: one step places the actor exactly at the target.
                if(RectTransform != null) {
                    RectTransform.localPosition = value;
                }
                else {
                	transform.position = value;
                }
            }
        }
    }
}
