using System.Collections.Generic;

namespace SoundBox2014.SongLyrics
{
    /// <summary>
    /// Control timing of lyrics due to special circumstances. For a
    /// list of reasons, see fudgeScrollingDelays.
    /// </summary>
    internal static class SongTimings
    {
        private const int DEFAULT_LEN_SECS = 10;

        /// <summary>
        /// Returns the per-song adjustment to the scrolling delay, in seconds; positive or
        /// negative, and 0 for any song not listed.
        /// </summary>
        public static int GetFudgeSecs(int songNum)
        {
            if (fudgeScrollingDelays.ContainsKey(songNum))
            {
                return fudgeScrollingDelays[songNum];
            }

            return 0;
        }

        /// <summary>
        /// Song numbers are 1-based, so song 1 reads introLengths[0]; any number outside
        /// 1..introLengths.Length, including 0 and negatives, gets the 10-second default.
        /// </summary>
        public static int GetIntroSecs(int songNum)
        {
            var result = DEFAULT_LEN_SECS;
            if (songNum > 0 && songNum <= introLengths.Length)
            {
                result = introLengths[songNum - 1];
            }

            return result;
        }

        /// <summary>
        /// Intro length in seconds, one entry per song in song-number order; the trailing comment
        /// gives the song number of each row's first entry. Inserting or removing an entry shifts
        /// every later song.
        /// </summary>
        private static readonly int[] introLengths = new[]
        {
            10, 23, 15, 10, 14, 15, // 1
            14, 18, 10, 15, 13, 10, // 7
            16, 13, 15, 12, 13, 13, // 13
            14, 15, 15, 16, 15, 11, // 19
            16, 13, 11, 8, 19, 10, // 25
            10, 13, 14, 16, 16, 21, // 31
            16, 13, 11, 10, 13, 14, // 37
            12, 11, 10, 10, 18, 14, // 43
            14, 14, 9, 10, 10, 10, // 49
            12, 18, 14, 16, 11, 14, // 55
            16, 19, 11, 10, 14, 13, // 61
            13, 17, 17, 13, 18, 16, // 67
            14, 9, 9, 12, 14, 12, // 73
            13, 10, 15, 17, 20, 14, // 79
            12, 13, 15, 11, 14, 14, // 85
            13, 10, 10, 12, 11, 13, // 91
            10, 16, 10, 9, 14, 11, // 97
            11, 6, 13, 11, 13, 10, // 103
            20, 15, 15, 18, 9, 15, // 109
            11, 12, 18, 19, 12, 13, // 115
            13, 10, 13, 14, 14, 12, // 121
            12, 13, 12, 15, 9, 11, // 127
            9, 14, 10, 10, 8, 10, // 133
            11, 10, 10, 14, 14, 11, // 139
            10, 14, 16, 12, 15, 14, // 145
            10, 13, 9, 19                  // 151
        };

        /// <summary>
        /// Keyed by song number, value in seconds added to the scrolling delay. Negative values
        /// shorten it.
        /// </summary>
        private static readonly Dictionary<int, int> fudgeScrollingDelays =
            new Dictionary<int, int>
            {
                // Song 2: Some lines are not scrolled.
                { 2, 4 },

                // Song 28: Lower audio latency in intro
                { 28, 4 },

                // Song 29: Some lines are not scrolled
                { 29, 3 },

                // Song 33: Intro and last line missing
                { 33, -3 },

                // Song 34: one line not being scrolled
                { 34, 3 },

                // Song 56: There's a big delay/latency in the audio attack.
                { 56, 3 },

                // Song 65 end is too slow
                { 65, -4 },

                // Song 71, 72 & 81: There's a big delay/latency in the audio attack.
                { 71, 4 },
                { 72, 4 },
                { 81, 4 },

                // Song 88, 118: There's a big delay/latency in the audio attack.
                { 88, 4 },
                { 118, 4 },

                // Song 126
                { 126, 2 },

                // Song 129
                { 129, -3 },

                // Song 132, two words sung without scrolling
                { 132, 7 },

                // Song 152 missing scroll
                { 152, 4 }
            };
    }
}
