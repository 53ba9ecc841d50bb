namespace SpriteTile
{
    /// <summary>
    /// A light's shadow type, saved as one byte.
    /// </summary>
    public enum ShadowType
    {
    }
}
