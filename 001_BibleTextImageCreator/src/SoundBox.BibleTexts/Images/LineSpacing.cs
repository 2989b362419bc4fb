namespace SoundBox.BibleTexts.Images
{
    /// <summary>
    /// Distance between the body's lines: Normal is the font's own; LineNNN is NNN % of the font size.
    /// Options stores the member's name.
    /// </summary>
    public enum LineSpacing
    {
        Normal,
        Line100,
        Line115,
        Line125,
        Line150,
        Line200
    }

    /// <summary>
    /// Where the title (the scripture reference) stands on the image.
    /// </summary>
    public enum TitlePosition
    {
        Top,
        Bottom
    }
}
