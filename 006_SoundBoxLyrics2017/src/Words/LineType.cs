namespace SoundBox.Lyrics2017.Words
{
    // ReSharper disable once CheckNamespace
    public enum LineType
    {
        /// <summary>
        /// Default for a line whose kind was not identified.
        /// </summary>
        Unknown,
        StartOfVerse,
        StartOfChorus
    }


}
