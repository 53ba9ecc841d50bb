namespace SpriteTile
{
    /// <summary>
    /// A layer's lock state, saved as an int.
    /// </summary>
    public enum LayerLock
    {
    }
}
