/*
 * A chorus opens at a class containing "se" or "sv", and a verse at a class containing "sa" or
 * "sl". Bridges are never detected.
 */
using System.Xml.Linq;

namespace SoundBox.Lyrics.EPubStyles
{
    internal class EpubDocStyle02 : EpubDoc
    {
        public EpubDocStyle02(string epubFile) : base(epubFile)
        {
        }

        protected override bool IsStartOfChorus(XElement line, XNamespace ns)
        {
            return LineContainsClass(line, "se", "sv");
        }

        protected override bool IsStartOfBridge(XElement line, XNamespace ns)
        {
            return false;
        }

        protected override bool IsStartOfVerse(XElement line, XNamespace ns)
        {
            return LineContainsClass(line, "sa", "sl");
        }
    }
}
