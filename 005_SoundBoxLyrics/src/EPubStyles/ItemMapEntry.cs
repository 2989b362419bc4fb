/*
 * Carries one manifest item's id, href, media type and path within the archive.
 */
namespace SoundBox.Lyrics.EPubStyles
{
    public class ItemMapEntry
    {
        public string Id { get; set; }
        public string Href { get; set; }
        public string MediaType { get; set; }
        public string FullPath { get; set; }
    }
}
