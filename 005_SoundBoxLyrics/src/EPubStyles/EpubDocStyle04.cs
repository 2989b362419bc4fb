/*
 * Lines are the paragraphs directly inside divs whose class contains "tag21_L". Class "se" opens a
 * chorus, a leading ASCII digit opens a verse, and there are no bridges.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SoundBox.Lyrics.EPubStyles
{
    internal class EpubDocStyle04 : EpubDoc
    {
        public EpubDocStyle04(string epubFile) : base(epubFile)
        {
        }

        /// <summary>
        /// Returns an empty sequence rather than null when nothing matches, so the song still keeps
        /// its title.
        /// </summary>
        protected override IEnumerable<XElement> GetAllLines(XElement body, XNamespace ns)
        {
            if (body == null)
                return null;


            return body.Descendants(ns + "p").Where(element =>
                element.Parent != null &&
                element.Parent.Name.LocalName.Equals("div") &&
                element.Parent.Attribute("class") != null &&
                ((string)element.Parent.Attribute("class")).Contains("tag21_L"));
        }

        protected override bool IsStartOfChorus(XElement line, XNamespace ns)
        {
            return LineContainsClass(line, "se");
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
