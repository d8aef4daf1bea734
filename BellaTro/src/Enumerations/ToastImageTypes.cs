namespace BellaTro.Enumerations
{
    /// <summary>
    /// Picks the icon a toast notification shows beside its message.
    /// </summary>
    public enum ToastImageTypes
    {
        Success,
        Error
    }
}
