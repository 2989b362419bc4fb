/*
 * Records where a downloaded book was saved, with its culture and style.
 */
namespace SoundBox.Lyrics
{
    internal class LocalEpubInfo
    {
        public string Path { get; set; }
        public string Culture { get; set; }
        public int Style { get; set; }
    }
}
