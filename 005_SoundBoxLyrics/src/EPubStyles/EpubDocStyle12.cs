/*
 * A paragraph whose trimmed text is exactly "(PIEDZIEDĀJUMS)" marks a chorus and is itself left
 * out of the output. Digit-led paragraphs open verses.
 */
using System.Xml.Linq;

namespace SoundBox.Lyrics.EPubStyles
{
    internal class EpubDocStyle12 : EpubDoc
    {
        public EpubDocStyle12(string epubFile) : base(epubFile)
        {
        }

        protected override bool IsStartOfChorus(XElement line, XNamespace ns)
        {
            return line.Value.Trim().Equals("(PIEDZIEDĀJUMS)");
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
