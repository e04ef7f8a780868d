namespace TalviVan
{
    /// <summary>
    /// Names of the analytics events sent through PlatformHelper.SetUserEvent.
    /// </summary>
    public static class EventParam
    {
        public const string THEME_ENTER = "theme_enter";

        /// <summary>
        /// Followed by the spin count of the milestone, e.g. "spin_500".
        /// </summary>
        public const string SPIN = "spin_";
    }
}
