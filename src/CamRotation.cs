namespace SpriteTile
{
    /// <summary>
    /// The axis a camera is rotated about, or none.
    /// </summary>
    public enum CamRotation
    {
        None,
        X,
        Y,
        Z
    }
}
