/*
 * Holds one extracted song's number and output lines, title first.
 */
using System.Collections.Generic;

namespace SoundBox.Lyrics
{
    public class ASongLyrics
    {
        public int SongNum { get; set; }

        public List<string> Lines { get; set; }
    }
}
