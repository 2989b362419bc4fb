/*
 * Reads and removes the listing code at the start of a media item name, and sorts names so that
 * those with codes come first. It also maps a code to its mid-week or weekend meeting and to a
 * part of that meeting. The part mappings look only at the first two characters, so they accept
 * any string beginning with those characters.
 */
using System;

namespace SoundBox2014
{
    static class MediaListingCode
    {
        public static string StripListingCode(string s)
        {
            var code = GetListingCode(s);
            if (string.IsNullOrEmpty(code)) return s;
            // For example, " M1-235  Song " is trimmed, the 6-character code is cut off, and the
            // rest is trimmed again, which gives "Song".
            return s.Trim().Substring(code.Length).Trim();
        }

        public static string GetListingCode(string s)
        {
            string result = null;
            s = s?.Trim();
            // More than 7 characters are required, so after the code and its space at least one
            // more character must follow. "M1-235" on its own has no code.
            if (!string.IsNullOrEmpty(s) && s.Length > 7)
            {
                if (s[6] == ' ') // listing code has format "Xn-nnn ", e.g. "M1-235 " or "W2-234 "
                {
                    if (s[0] == 'M' || s[0] == 'W')
                    {
                        if (char.IsDigit(s[1]) && s[2] == '-' && char.IsDigit(s[3]) &&
                            char.IsDigit(s[4]) && char.IsDigit(s[5]))
                        {
                            result = s.Substring(0, 6);
                        }
                    }
                }
            }
            return result;
        }

        public static int CompareMediaItems(string s1, string s2)
        {
            var listingCode1 = GetListingCode(s1);
            var listingCode2 = GetListingCode(s2);
            // Names with codes sort before names without one. Two names in the same group are
            // compared whole, ignoring case, in the media culture.
            if (listingCode1 != null && listingCode2 == null) return -1;
            if (listingCode1 == null && listingCode2 != null) return 1;
            return string.Compare(s1, s2, true, MediaCulture.CurrentMediaCulture);
        }

        public static MidWeekOrWeekend MidWeekOrWeekend(string listingCode)
        {
            var result = SoundBox2014.MidWeekOrWeekend.Unknown;
            if (!string.IsNullOrEmpty(listingCode))
            {
                // Only the first character is checked, so a string that is not a valid listing
                // code but starts with 'M' or 'W' is still classified.
                switch (listingCode[0])
                {
                    case 'M':
                        return SoundBox2014.MidWeekOrWeekend.MidWeek;
                    case 'W':
                        return SoundBox2014.MidWeekOrWeekend.Weekend;
                }
            }
            return result;
        }

        public static WeekendPart GetWeekendPart(string listingCode)
        {
            var result = WeekendPart.Unknown;
            if (!string.IsNullOrEmpty(listingCode) && listingCode[0] == 'W' && listingCode.Length > 1)
            {
                switch (listingCode[1])
                {
                    case '1':
                        result = WeekendPart.PublicTalk;
                        break;
                    case '2':
                        result = WeekendPart.WtStudy;
                        break;
                }
            }
            return result;
        }

        public static MidWeekPart GetMidWeekPart(string listingCode)
        {
            var result = MidWeekPart.Unknown;
            if (!string.IsNullOrEmpty(listingCode) && listingCode[0] == 'M' && listingCode.Length > 1)
            {
                switch (listingCode[1])
                {
                    case '1':
                        result = MidWeekPart.Treasures;
                        break;
                    case '2':
                        result = MidWeekPart.Ministry;
                        break;
                    case '3':
                        result = MidWeekPart.Living;
                        break;
                }
            }
            return result;
        }
    }
}
