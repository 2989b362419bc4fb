/*
 * Holds the lines of one verse and can rewrap them. Normalise splits each line longer than a
 * target width once, at the best punctuation mark or space it finds, and keeps the original
 * leading spaces on the second half. Callers add lines with AddLine, may call Normalise, then read
 * the result through Lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SoundBox2014.SongLyrics
{
    internal class LyricVerse
    {
        private List<string> _lines;

        public LyricVerse()
        {
            _lines = new List<string>();
        }

        public int Count => _lines.Count;

        public void AddLine(string line)
        {
            _lines.Add(line);
        }

        /// <summary>
        /// Gives the integer mean of the line lengths, rounded down. With no lines, Count is zero
        /// and the integer division throws DivideByZeroException.
        /// </summary>
        public int GetAverageCharacterLength()
        {
            return _lines.Sum(line => line.Length) / Count;
        }

        /// <summary>
        /// Counts only space characters, so a tab ends the count. A line that is empty or all
        /// spaces returns its full length.
        /// </summary>
        private int GetNumSpacesAtStart(string line)
        {
            for (var i = 0; i < line.Length; i++)
            {
                if (!line[i].Equals(' '))
                    return i;
            }

            return line.Length;
        }

        public void Normalise(int targetCharWidth)
        {
            var changed = false;
            var newLines = new List<string>();
            foreach (var line in _lines)
            {
                if (line.Length > targetCharWidth)
                {
                    // Split points are tried in order: ". ", then "; ", then ", ". Each is
                    // searched from a third of the way in and rejected if it lies past length
                    // minus length/6. For a 60-character line, that allows offsets 20 to 50.
                    var splitOffset = line.IndexOf(". ", line.Length / 3, StringComparison.Ordinal);
                    if (splitOffset == -1 || splitOffset > line.Length - line.Length / 6)
                    {
                        splitOffset = line.IndexOf("; ", line.Length / 3, StringComparison.Ordinal);
                    }

                    if (splitOffset == -1 || splitOffset > line.Length - line.Length / 6)
                    {
                        splitOffset = line.IndexOf(", ", line.Length / 3, StringComparison.Ordinal);
                    }

                    if (splitOffset == -1 || splitOffset > line.Length - line.Length / 6)
                    {
                        // As a last resort, any space from the halfway point is taken, with no
                        // upper bound. If this also returns -1, the line stays whole.
                        splitOffset = line.IndexOf(" ", line.Length / 2, StringComparison.Ordinal);
                    }

                    if (splitOffset > 0)
                    {
                        var leadingSpaces = GetNumSpacesAtStart(line);
                        // The first part keeps the character at the split offset, so a full stop
                        // or comma ends it. A line is split at most once per call, so a half can
                        // still be longer than the width.
                        newLines.Add(line.Substring(0, splitOffset + 1));
                        newLines.Add(new string(' ', leadingSpaces) + line.Substring(splitOffset + 1).Trim());
                        changed = true;
                    }
                    else
                    {
                        newLines.Add(line);
                    }
                }
                else
                {
                    newLines.Add(line);
                }
            }

            // _lines is replaced only when at least one line was split.
            if (changed)
            {
                _lines = newLines;
            }
        }

        public IEnumerable<string> Lines => _lines;
    }
}
