/*
 * Moves a graphic's RGBA colour toward a target over the duration. Targets are given as 0–255
 * channel values and multiplied by coeff into Color's 0–1 range. The dictionary and Vector3
 * constructor set alpha to 255, which becomes about 1. Start stores path as target minus current
 * per channel. Step adds path × dt/duration.
 */
using System.Collections.Generic;
using UnityEngine;

namespace coa4u
{
    public class ActionTintTo : ActionInterval
    {
        /// <summary>
        /// Scales 0–255 channels into the 0–1 range: 255 × coeff ≈ 1.
        /// </summary>
        protected const float coeff = 0.003921569f;
        protected Vector4 color;

        protected Vector4 path;


        public ActionTintTo() : base(0) {
        }

        public ActionTintTo(Vector4 targetColor, float targetDuration) : base(targetDuration)
        {
            // Example: (255,128,0,255) becomes about (1, 0.502, 0, 1).
            this.color = targetColor * coeff;
            path = new Vector4();
        }
		
        public ActionTintTo(Vector3 targetColor, float targetDuration) : this(new Vector4(targetColor.x, targetColor.y, targetColor.z, 255),targetDuration)
        {
        }
		
        public override void LoadFromDictionary(Dictionary<string, object> dictionary, bool mirrored = false)
        {
            float duration = (float)(double)dictionary[ActionsConstants.kActionDuration];
            float R = (float)(double)dictionary[ActionsConstants.kActionRed];
            float G = (float)(double)dictionary[ActionsConstants.kActionGreen];
            float B = (float)(double)dictionary[ActionsConstants.kActionBlue];
            Vector4 targetColor = new Vector4(R,G,B,255);
            this.color = targetColor * coeff;
            this.path = new Vector4();
            this.duration = duration;
        }

        public override ActionInstant Clone()
        {
            // Divided back to 0–255 because the constructor multiplies by coeff again.
            return new ActionTintTo(color / coeff, duration);
        }

        public override void Start()
        {
            base.Start();
            Color targetColor = TargetGraphic.color;
            // Set at start from the graphic's current colour, so a clone on another graphic tints
            // from that graphic's own colour.
            path[0] = color[0] - targetColor[0];
            path[1] = color[1] - targetColor[1];
            path[2] = color[2] - targetColor[2];
            path[3] = color[3] - targetColor[3];
        }

        public override void Step(float dt)
        {
            float step = dt / duration;
            Vector4 newColor = path * step;
            Color tgcolor = TargetGraphic.color;
            tgcolor[0] += newColor[0];
            tgcolor[1] += newColor[1];
            tgcolor[2] += newColor[2];
            tgcolor[3] += newColor[3];
            TargetGraphic.color = tgcolor;
        }
    }
}
