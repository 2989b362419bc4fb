using System;
using System.Collections.Generic;
using System.Linq;

namespace SoundBox.Lyrics2017
{
    /// <summary>
    /// The lines shown together on the lyrics screen (at most four), and when they are sung.
    /// </summary>
    public class LyricBlock
    {
        private readonly List<string> _lines;

        public LyricBlock(IEnumerable<string> lines, int startMs, int endMs)
        {
            _lines = lines.ToList();
            StartMs = startMs;
            EndMs = endMs;
        }

        public int StartMs { get; }
        public int EndMs { get; }

        /// <summary>
        /// Set on a block followed by a gap in the singing: it fades out before its end.
        /// </summary>
        public bool FadeOut { get; set; }

        /// <summary>
        /// Set when the block's lines are two pairs, shown with a gap between them.
        /// </summary>
        public bool SpacingNeeded { get; set; }

        public IEnumerable<string> Lines => _lines;

        public string GetLine(int index)
        {
            return _lines[index];
        }

        public override string ToString()
        {
            return string.Join(Environment.NewLine, _lines);
        }
    }
}
