/*
 * Chorus divs open choruses and digit-led paragraphs open verses. One more verse start is
 * recognised by a fixed phrase anywhere in the paragraph.
 */
using System;
using System.Xml.Linq;

namespace SoundBox.Lyrics.EPubStyles
{
    internal class EpubDocStyle10 : EpubDoc
    {
        public EpubDocStyle10(string epubFile) : base(epubFile)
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
            return LineStartsWithDigit(line, ns) || CatalanSong36Verse2(line.Value);
        }

        /// <summary>
        /// For that phrase the text up to the first space is cut, so "2. La Paraula de Déu ..."
        /// becomes "La Paraula de Déu ..."; all other lines use the base rule.
        /// </summary>
        protected override string StripVerseNumber(string lineTxt)
        {
            if (CatalanSong36Verse2(lineTxt))
            {
                var indexOfSpace = lineTxt.IndexOf(" ", StringComparison.Ordinal);
                if (indexOfSpace > 0)
                    return lineTxt.Substring(indexOfSpace).Trim();
            }
            else
            {
                lineTxt = base.StripVerseNumber(lineTxt);
            }
            return lineTxt;
        }

        /// <summary>
        /// A plain, case-sensitive substring test.
        /// </summary>
        private bool CatalanSong36Verse2(string lineTxt)
        {
            if (lineTxt.Contains("2. La Paraula de Déu"))
                return true;
            return false;
        }
    }
}
