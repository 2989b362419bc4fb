/*
 * Rules for a book that numbers songs and verses with full-width digit characters. Lines come from
 * paragraphs directly inside divs whose class contains "tag21_L", chorus starts carry class "se",
 * and verse starts begin with a full-width digit. Song numbers are converted to ASCII digits
 * before parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace SoundBox.Lyrics.EPubStyles
{
    internal class EpubDocStyle03 : EpubDoc
    {
        /// <summary>
        /// Maps full-width '０' to '９' onto ASCII digits and serves both to detect numbers and to
        /// convert them.
        /// </summary>
        private readonly Dictionary<char, char> _chineseDigits = new Dictionary<char, char>
        {
            {'０', '0'},
            {'１', '1'},
            {'２', '2'},
            {'３', '3'},
            {'４', '4'},
            {'５', '5'},
            {'６', '6'},
            {'７', '7'},
            {'８', '8'},
            {'９', '9'}
        };

        public EpubDocStyle03(string epubFile) : base(epubFile)
        {
        }

        /// <summary>
        /// Unlike the default, this never returns null for a present body, so a song with no
        /// matching paragraphs still yields its title alone.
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
            var lineTxt = line.Value;
            return
                !string.IsNullOrEmpty(lineTxt) &&
                IsChineseDigit(lineTxt[0]);
        }

        /// <summary>
        /// Every character of the first token must be a full-width digit, or the result is 0. "１２
        /// Title" becomes "12" and then 12, while an ASCII "12" gives 0.
        /// </summary>
        protected override int ParseSongNum(string title)
        {
            var songNum = 0;
            //have to first translate chinese digits
            var songNumTxt = title.Split(' ')[0].Trim();
            var sb = new StringBuilder { };
            foreach (var cd in songNumTxt)
            {
                if (!_chineseDigits.ContainsKey(cd))
                    return 0;//can bail out early
                sb.Append(_chineseDigits[cd]);
            }

            if (sb.Length > 0)
                int.TryParse(sb.ToString(), out songNum);

            return songNum;
        }

        /// <summary>
        /// Splits at the first ASCII space only, so a number followed by a no-break space, or by
        /// nothing, stays in the text.
        /// </summary>
        protected override string StripVerseNumber(string line)
        {
            if (IsChineseDigit(line[0]))
            {
                var indexOfSpace = line.IndexOf(" ", StringComparison.Ordinal);
                if (indexOfSpace > 0)
                    return line.Substring(indexOfSpace).Trim();
            }
            return line;
        }

        private bool IsChineseDigit(char c)
        {
            return _chineseDigits.ContainsKey(c);
        }
    }
}
