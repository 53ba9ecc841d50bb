using UnityEngine;

namespace SpriteTile
{
    /// <summary>
    /// How one kind of light looks: its style, size, colour, intensities and shadows.
    /// </summary>
    public class LightInfo
    {
        public LightStyle style;
        public Int2 size;
        public Color32 color;
        public float innerIntensity;
        public float outerIntensity;
        public ShadowType shadowType;

        public LightInfo(LightStyle style, Int2 size, Color32 color, float innerIntensity, float outerIntensity, ShadowType shadowType)
        {
            this.style = style;
            this.size = size;
            this.color = color;
            this.innerIntensity = innerIntensity;
            this.outerIntensity = outerIntensity;
            this.shadowType = shadowType;
        }
    }
}
