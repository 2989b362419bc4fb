/*
 * A chorus opens at the first paragraph of a chorus div, and a verse at a paragraph whose text
 * starts with a digit. No bridges.
 */
using System.Xml.Linq;

namespace SoundBox.Lyrics.EPubStyles
{
    internal class EpubDocStyle05 : EpubDoc
    {
        public EpubDocStyle05(string epubFile) : base(epubFile)
        {
        }

        protected override bool IsStartOfChorus(XElement line, XNamespace ns)
        {
            return LineHasChorusParentDiv(line, ns);
        }

        protected override bool IsStartOfBridge(XElement line, XNamespace ns)
        {
            return false;
        }

        protected override bool IsStartOfVerse(XElement line, XNamespace ns)
        {
            return LineStartsWithDigit(line, ns);
        }
    }
}
