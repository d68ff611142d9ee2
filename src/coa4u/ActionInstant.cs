using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace coa4u
{
    // Base of every action. An instant action does its work in Start and never counts as running.
    public class ActionInstant
    {
        protected Actor target;
        protected Transform transform;
        protected RectTransform RectTransform;
        protected Graphic TargetGraphic;
        protected Axises locks;

        public float duration { get; protected set; }
        public bool running { get; protected set; }
        public float dtr { get; protected set; }

        public virtual bool IsFinite
        {
            get { return true; }
        }

        public virtual ActionInstant Clone()
        {
            return new ActionInstant();
        }

        public virtual ActionInstant Reverse()
        {
            return Clone();
        }

        public void SetActor(Actor actor)
        {
            target = actor;
            transform = actor.transform;
            RectTransform = actor.RectTransform;
            TargetGraphic = actor.GraphicForActions;
        }

        public virtual void Start()
        {
            dtr = 0;
        }

        public virtual void Stop()
        {
            running = false;
        }

        public virtual void StepTimer(float dt)
        {
        }

        public virtual void Step(float dt)
        {
        }

        public virtual void LoadFromDictionary(Dictionary<string, object> dictionary, bool mirrored)
        {
        }

        // Builds an action from an entry of the animations file: "actionName" is the class name in coa4u.
        public static ActionInstant ActionFromDictionary(Dictionary<string, object> dictionary, bool mirrored)
        {
            string name = (string)dictionary[ActionsConstants.kActionName];
            Type type = Type.GetType("coa4u." + name);
            ActionInstant action = (ActionInstant)Activator.CreateInstance(type);
            action.LoadFromDictionary(dictionary, mirrored);
            return action;
        }

        protected void LockAxises(ref Vector3 v)
        {
            if(locks == Axises.z)
            {
                if(this is ActionScaleTo || this is ActionScaleBy)
                {
                    v.z = transform.localScale.z;
                }
                else
                {
                    v.z = transform.localPosition.z;
                }
            }
            else if(locks == Axises.rxy)
            {
                v.x = 0;
                v.y = 0;
            }
        }

        // The animations file uses a 480x320 screen with the origin at the bottom left;
        // the canvas has its origin at the centre. Mirrored animations are flipped horizontally.
        protected float FIXEDABSOLUTECOORD(bool mirrored, float x)
        {
            return FIXEDMIRROR(mirrored, x - 240f);
        }

        protected float FIXEDABSOLUTECOORD_Y(float y)
        {
            return y - 160f;
        }

        protected float FIXEDERELATIVECOORD(bool mirrored, float x)
        {
            return mirrored ? -x : x;
        }

        protected float FIXEDMIRROR(bool mirrored, float value)
        {
            return mirrored ? -value : value;
        }

        // The file's angles turn clockwise, the canvas turns counter-clockwise.
        protected float FIXEDANGLE(bool mirrored, float angle)
        {
            return mirrored ? angle : -angle;
        }
    }
}
