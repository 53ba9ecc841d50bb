namespace SpriteTile
{
    /// <summary>
    /// A light's style, saved as one byte.
    /// </summary>
    public enum LightStyle
    {
    }
}
