/*
 * Turns chapter and verse text into a chapter number and a sorted list of verse ranges. The verse
 * list is first expanded into single numbers in a SortedSet, which drops repeats and sorts them.
 * Those numbers are then joined back into runs of consecutive verses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SoundBox.BibleTexts.Models
{
    /// <summary>
    /// A chapter and its verses as written after the book name, e.g. " 3:16,17" or " 1:1-3,5".
    /// </summary>
    public class ChapterAndVerses
    {
        public int Chapter { get; private set; }

        /// <summary>
        /// Sorted ranges; numbers that follow each other are one range, so "16,17" is 16-17.
        /// </summary>
        public List<VerseRange> Ranges { get; } = new List<VerseRange>();

        public static ChapterAndVerses Parse(string text)
        {
            // Exactly one ':' is required, so "3" or "3:1:2" throws.
            var parts = text.Trim().Split(':');
            if (parts.Length != 2)
                throw new FormatException("Expected chapter:verses, got \"" + text + "\"");

            var result = new ChapterAndVerses { Chapter = int.Parse(parts[0], CultureInfo.InvariantCulture) };
            var verses = new SortedSet<int>();
            foreach (var item in parts[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var ends = item.Split('-');
                int first = int.Parse(ends[0], CultureInfo.InvariantCulture);
                // Only the first and last ends of an item count: "5" gives 5 to 5, and "7-5" adds
                // no verse.
                int last = int.Parse(ends[ends.Length - 1], CultureInfo.InvariantCulture);
                for (int verse = first; verse <= last; verse++)
                    verses.Add(verse);
            }

            foreach (var verse in verses)
            {
                // Trace "1:3,1-2,5": the set {1,2,3,5} gives the ranges 1-3 and 5-5.
                if (result.Ranges.Count > 0 && result.Ranges[result.Ranges.Count - 1].LastVerse + 1 == verse)
                    result.Ranges[result.Ranges.Count - 1].LastVerse = verse;
                else
                    result.Ranges.Add(new VerseRange { FirstVerse = verse, LastVerse = verse });
            }
            return result;
        }
    }
}
