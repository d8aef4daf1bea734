namespace BellaTro.Enumerations
{
    /// <summary>
    /// Which stored sign-in token a request carries; None sends no Authorization header.
    /// </summary>
    public enum ESITokenTypes
    {
        None,
        Authorization,
        Refresh
    }
}
