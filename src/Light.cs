namespace SpriteTile
{
    /// <summary>
    /// A cell's light: which LightInfo it uses and how bright it is.
    /// </summary>
    public class Light
    {
        public int number;
        public float intensity;

        public Light(int number, float intensity)
        {
            this.number = number;
            this.intensity = intensity;
        }
    }
}
