/*
 * Chorus divs open choruses and classes "sl" or "si" open verses. Class "se" opens a bridge, in
 * the songs EpubDoc lists only.
 */
using System.Xml.Linq;

namespace SoundBox.Lyrics.EPubStyles
{
    internal class EpubDocStyle09 : EpubDoc
    {
        public EpubDocStyle09(string epubFile) : base(epubFile)
        {
        }

        protected override bool IsStartOfChorus(XElement line, XNamespace ns)
        {
            return LineHasChorusParentDiv(line, ns);
        }

        protected override bool IsStartOfVerse(XElement line, XNamespace ns)
        {
            return LineContainsClass(line, "sl", "si");
        }

        protected override bool IsStartOfBridge(XElement line, XNamespace ns)
        {
            return LineContainsClass(line, "se");
        }
    }
}
