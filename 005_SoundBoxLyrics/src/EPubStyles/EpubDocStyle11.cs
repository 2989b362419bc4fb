/*
 * Chorus divs open choruses and class "se" opens bridges. A verse starts where the paragraph's
 * text begins with two spaces.
 */
using System.Xml.Linq;

namespace SoundBox.Lyrics.EPubStyles
{
    internal class EpubDocStyle11 : EpubDoc
    {
        public EpubDocStyle11(string epubFile) : base(epubFile)
        {
        }

        protected override bool IsStartOfChorus(XElement line, XNamespace ns)
        {
            return LineHasChorusParentDiv(line, ns);
        }

        protected override bool IsStartOfVerse(XElement line, XNamespace ns)
        {
            return LineStartsWithSpaces(line);
        }

        /// <summary>
        /// Checks the untrimmed text, so a single leading space or a tab doesn't count.
        /// </summary>
        private bool LineStartsWithSpaces(XElement line)
        {
            return line.Value.StartsWith("  ");
        }

        protected override bool IsStartOfBridge(XElement line, XNamespace ns)
        {
            return LineContainsClass(line, "se");
        }
    }
}
