namespace BellaTro.Constants
{
    /// <summary>
    /// App-wide values that are not network or design settings.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The picture a profile has until its owner picks one: a blank placeholder, as a base64
        /// data URI.
        /// </summary>
        public const string USERAVATAR = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR42mP4//8/AAX+Av4zEpUUAAAAAElFTkSuQmCC";
    }
}
