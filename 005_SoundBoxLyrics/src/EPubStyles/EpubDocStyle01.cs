/*
 * A chorus opens at the first paragraph of a chorus div, a verse at a class containing "sl". A
 * bridge opens at a class containing "se", but only in EpubDoc's bridge songs.
 */
using System.Xml.Linq;

namespace SoundBox.Lyrics.EPubStyles
{
    internal class EpubDocStyle01 : EpubDoc
    {
        public EpubDocStyle01(string epubFile) : base(epubFile)
        {
        }

        protected override bool IsStartOfChorus(XElement line, XNamespace ns)
        {
            //has a parent div with class="chorus"
            return LineHasChorusParentDiv(line, ns);
        }

        protected override bool IsStartOfVerse(XElement line, XNamespace ns)
        {
            return LineContainsClass(line, "sl");
        }

        protected override bool IsStartOfBridge(XElement line, XNamespace ns)
        {
            return LineContainsClass(line, "se");
        }
    }
}
