using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SoundBox.Lyrics2017.Display;

namespace SoundBox.Lyrics2017
{
    /// <summary>
    /// One song of the 2017 songbook: its title page and its timed paragraphs (verses and
    /// choruses), which GetLyricQueue cuts into blocks that fit the lyrics screen.
    /// </summary>
    public class SongLyricFile
    {
        private const int MAX_LINES_PER_BLOCK = 4;
        /// <summary>
        /// A pause in the singing at least this long after a block makes the block fade out.
        /// </summary>
        private const int MIN_GAP_FOR_FADE_MS = 2000;

        public SongLyricFile(int number, string title, string theme, IEnumerable<LyricBlock> paragraphs)
        {
            Number = number;
            Title = title;
            Theme = theme;
            Paragraphs = paragraphs.OrderBy(x => x.StartMs).ToList();
        }

        public int Number { get; }
        public string Title { get; }
        public string Theme { get; }

        /// <summary>
        /// One block per songbook paragraph, with all its lines, in singing order.
        /// </summary>
        internal IReadOnlyList<LyricBlock> Paragraphs { get; }

        /// <summary>
        /// Splits a line in two at a sentence break (". "), else "; ", else ", ", each found from a
        /// third of the way in and not in the last sixth; else at the first space from the middle.
        /// Returns null when there is no such place.
        /// </summary>
        public static Tuple<string, string> SplitLine(string line)
        {
            if (string.IsNullOrEmpty(line))
            {
                return null;
            }

            var splitOffset = -1;
            foreach (var separator in new[] { ". ", "; ", ", " })
            {
                splitOffset = line.IndexOf(separator, line.Length / 3, StringComparison.Ordinal);
                if (splitOffset != -1 && splitOffset <= line.Length - line.Length / 6)
                {
                    break;
                }
                splitOffset = -1;
            }

            if (splitOffset == -1)
            {
                splitOffset = line.IndexOf(" ", line.Length / 2, StringComparison.Ordinal);
            }

            if (splitOffset <= 0)
            {
                return null;
            }

            // The first half keeps the separator character.
            var first = line.Substring(0, splitOffset + 1).Trim();
            var second = line.Substring(splitOffset + 1).Trim();
            return second.Length == 0 ? null : Tuple.Create(first, second);
        }

        /// <summary>
        /// Cuts the paragraphs into blocks of at most four lines that fit widthPc by heightPc
        /// percent of the screen in the text block's font: a line too wide is split in two, and if
        /// a block is still too big the text block's font size is reduced. A paragraph's time is
        /// shared among its blocks by their number of lines. maxSize is the largest block's size.
        /// </summary>
        public Queue<LyricBlock> GetLyricQueue(Size screenSize, TextBlock textBlock, CultureInfo culture,
            double widthPc, double heightPc, out Size maxSize)
        {
            var maxWidth = screenSize.Width * widthPc / 100.0;
            var maxHeight = screenSize.Height * heightPc / 100.0;

            Func<string, Size> measure = s => Utils.MeasureLyricsString(s, textBlock.FontFamily,
                textBlock.FontStyle, textBlock.FontWeight, textBlock.FontSize, culture);

            var blocks = new List<LyricBlock>();
            foreach (var paragraph in Paragraphs)
            {
                var lines = new List<string>();
                foreach (var line in paragraph.Lines)
                {
                    var halves = measure(line).Width > maxWidth ? SplitLine(line) : null;
                    if (halves == null)
                    {
                        lines.Add(line);
                    }
                    else
                    {
                        lines.Add(halves.Item1);
                        lines.Add(halves.Item2);
                    }
                }

                AddBlocks(blocks, lines, paragraph.StartMs, paragraph.EndMs);
            }

            for (var n = 0; n < blocks.Count; ++n)
            {
                var next = n + 1 < blocks.Count ? blocks[n + 1] : null;
                blocks[n].FadeOut = next == null || next.StartMs - blocks[n].EndMs >= MIN_GAP_FOR_FADE_MS;
            }

            double width = 0, height = 0;
            foreach (var block in blocks)
            {
                var size = measure(block.ToString());
                // The gap between two pairs of lines is half a line (see LyricDisplay).
                var spacing = block.SpacingNeeded ? textBlock.FontSize / 2 : 0;
                width = Math.Max(width, size.Width);
                height = Math.Max(height, size.Height + spacing);
            }

            var scale = (width > 0 && height > 0) ? Math.Min(1.0, Math.Min(maxWidth / width, maxHeight / height)) : 1.0;
            if (scale < 1.0)
            {
                textBlock.FontSize *= scale;
            }

            maxSize = new Size(width * scale, height * scale);
            return new Queue<LyricBlock>(blocks);
        }

        private static void AddBlocks(List<LyricBlock> blocks, List<string> lines, int startMs, int endMs)
        {
            var duration = endMs - startMs;
            for (var first = 0; first < lines.Count; first += MAX_LINES_PER_BLOCK)
            {
                var count = Math.Min(MAX_LINES_PER_BLOCK, lines.Count - first);
                var blockStart = startMs + duration * first / lines.Count;
                var blockEnd = startMs + duration * (first + count) / lines.Count;
                blocks.Add(new LyricBlock(lines.GetRange(first, count), blockStart, blockEnd)
                {
                    SpacingNeeded = count == MAX_LINES_PER_BLOCK
                });
            }
        }
    }
}
