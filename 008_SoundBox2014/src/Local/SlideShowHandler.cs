namespace SoundBox2014.Local
{
    /// <summary>
    /// Names shared by the image-folder slideshow options.
    /// </summary>
    internal static class SlideShowHandler
    {
        /// <summary>
        /// Grid category of the slideshow transition options.
        /// </summary>
        public const string TransitionLocalizationKey = "Transition";
    }
}
