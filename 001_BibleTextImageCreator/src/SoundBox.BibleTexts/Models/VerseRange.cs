namespace SoundBox.BibleTexts.Models
{
    /// <summary>
    /// A run of consecutive verses of one chapter, first and last included.
    /// </summary>
    public class VerseRange
    {
        public int FirstVerse { get; set; }
        public int LastVerse { get; set; }
    }
}
