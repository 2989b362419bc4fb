namespace SoundBox.Lyrics2017.Display
{
    // The values are the codes that the folio lyrics options store.

    public enum LyricColorThemeCode
    {
        /// <summary>
        /// The aubergine gradient background with glowing text.
        /// </summary>
        Plasma = 0,
        Dark = 1
    }

    public enum LyricHorzAlignCode
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    public enum LyricVertAlignCode
    {
        Top = 0,
        Middle = 1,
        Bottom = 2
    }
}
