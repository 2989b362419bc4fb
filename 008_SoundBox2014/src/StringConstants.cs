namespace SoundBox2014
{
    /// <summary>
    /// Fixed strings used by the options grid.
    /// </summary>
    internal static class StringConstants
    {
        /// <summary>
        /// Grid category of the timer window's lower-panel options.
        /// </summary>
        public const string LOWER_PANEL_CATEGORY_NAME = "Lower panel";
    }
}
