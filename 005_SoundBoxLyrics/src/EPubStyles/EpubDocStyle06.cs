/*
 * A chorus opens at the first paragraph of a chorus div, and a verse at a paragraph whose class
 * contains "sf". No bridges.
 */
using System.Xml.Linq;

namespace SoundBox.Lyrics.EPubStyles
{
    internal class EpubDocStyle06 : EpubDoc
    {
        public EpubDocStyle06(string epubFile) : base(epubFile)
        {
        }

        protected override bool IsStartOfBridge(XElement line, XNamespace ns)
        {
            return false;
        }

        protected override bool IsStartOfVerse(XElement line, XNamespace ns)
        {
            return LineContainsClass(line, "sf");
        }

        protected override bool IsStartOfChorus(XElement line, XNamespace ns)
        {
            return LineHasChorusParentDiv(line, ns);
        }
    }
}
