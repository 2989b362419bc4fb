using System.Collections.Generic;

namespace SoundBox.Lyrics2017.Timings
{
    /// <summary>
    /// One song's paragraph timings, in the order the API lists them.
    /// </summary>
    public class SongTimingRecord
    {
        private readonly List<SongLineTiming> _lineTimings = new List<SongLineTiming>();

        public int SongNumber { get; set; }
        public string SongTitle { get; set; }
        /// <summary>
        /// Identifies the song's document in the songbook EPUB.
        /// </summary>
        public string DocId { get; set; }

        public IEnumerable<SongLineTiming> LineTimings => _lineTimings;

        public void Add(SongLineTiming timing)
        {
            _lineTimings.Add(timing);
        }
    }
}
