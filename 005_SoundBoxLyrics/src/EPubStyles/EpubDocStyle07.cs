/*
 * Lines are the paragraphs directly under divs whose class contains "tag21_L". Class "se" opens a
 * chorus, a verse opens at a leading digit or at a class containing "sl", and there are no
 * bridges.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SoundBox.Lyrics.EPubStyles
{
    internal class EpubDocStyle07 : EpubDoc
    {
        public EpubDocStyle07(string epubFile) : base(epubFile)
        {
        }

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
            // Either test is enough, so numbered verses and "sl"-classed paragraphs without a
            // number both open a block.
            return LineStartsWithDigit(line, ns) || LineContainsClass(line, "sl");
        }
    }
}
