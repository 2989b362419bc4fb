/*
 * Downloads one JSON list of song media records and keeps only the songs with a positive track
 * number and a markers object. Each kept song number maps to a record of per-paragraph line
 * timings, with feed times converted to milliseconds. Every public query calls Load first, which
 * fills the shared dictionary under a lock with a double null check. The first caller pays for the
 * network request, and later callers read the cached dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using SoundBox.Core;

namespace SoundBox.Lyrics2017.Timings
{
    public class Lyric2017Timings
    {
        private readonly string _apiUrl;
        private readonly string _jwLangCode;

        /// <summary>
        /// Volatile, so a thread that sees a non-null value past the outer check also sees the
        /// fully built dictionary, which is assigned only after filling.
        /// </summary>
        private volatile Dictionary<int, SongTimingRecord> _timingRecords;
        /// <summary>
        /// Static, so loads from all instances, whatever their language, run one at a time.
        /// </summary>
        private static readonly object _locker = new object();

        public Lyric2017Timings(string jwLangCode)
        {
            _jwLangCode = jwLangCode;

            // SOUNDBOX_MEDIA_LINKS_API points the media-links API at another host (a local server in tests).
            var apiHome = Environment.GetEnvironmentVariable("SOUNDBOX_MEDIA_LINKS_API") ?? "https://www.jw.org/apps/GETPUBMEDIALINKS";
            _apiUrl = apiHome + "?output=json" +
                      "&pub=sjjm" +
                      "&fileformat=MP3" +
                      "&alllangs=0" +
                      "&langwritten=" + jwLangCode;
        }

        public bool TimingsExist()
        {
            Load();
            // Any failure in Load propagates from here instead of returning false, and the cache
            // stays null, so the next call tries the download again.
            return _timingRecords.Any();
        }

        public IEnumerable<int> GetSongNumbers()
        {
	        var nums = new List<int>();
	        Load();
	        foreach (var timingRecord in _timingRecords)
	        {
		        var songNum = timingRecord.Key;
		        nums.Add(songNum);
	        }
            return nums;
        }

        public SongTimingRecord GetTiming(int songNum)
        {
            Load();

			// Returns null when the song has no timing record.
			_timingRecords.TryGetValue(songNum, out SongTimingRecord value);
			return value;
        }

        private void Load()
        {
            if (_timingRecords == null)
            {
                lock (_locker)
                {
                    if (_timingRecords == null)
                    {
                        var timingRecords = new Dictionary<int, SongTimingRecord>();

		             using (var wc = new WebClient())
		             {
			             wc.Encoding = Encoding.UTF8;
			             wc.Headers.Add("user-agent", WebLoad.GetUserAgentString());
			             var json = wc.DownloadString(_apiUrl);
			             dynamic rootToken = JToken.Parse(json);
			             // Dynamic access picks the file list under the language code given to the
			             // constructor.
			             var series = rootToken.files[_jwLangCode].MP3;
			             foreach (var songRecord in series)
			             {
				             int songNum = Convert.ToInt32(songRecord.track.Value);
				             if (songNum > 0)
				             {
					             var markers = songRecord.markers;
					             if (markers != null)
					             {
						             var songTimingRecord = new SongTimingRecord();
						             songTimingRecord.SongNumber = songNum;
						             songTimingRecord.SongTitle = songRecord.title;
						             songTimingRecord.DocId = songRecord.docid.Value.ToString();
						             var timings = markers.markers;
						             foreach (var timing in timings)
						             {
							             int parId = Convert.ToInt32(timing.mepsParagraphId.Value);
							             var songTiming = new SongLineTiming
							             {
							                 ParaId = parId,
							                 StartTimeMs = StringToMillisecs(timing.startTime.Value),
							                 DurationMs = StringToMillisecs(timing.duration.Value),
							             };
							             songTimingRecord.Add(songTiming);
						             }
						             // A repeated track number makes Add throw, which aborts the
						             // whole load before anything is cached.
						             timingRecords.Add(songNum, songTimingRecord);
					             }
				             }
			             }
		             }

		             // Publishing only the finished local dictionary keeps readers from seeing a
		             // partly filled one.
		             _timingRecords = timingRecords;
	                }
                }
            }
        }

        /// <summary>
        /// Expects exactly four fields split on colon, dot or comma, and the first field is not
        /// used. For example, "00:01:23.450" gives 1*60000 + 23*1000 + 450 = 83450.
        /// </summary>
        private int StringToMillisecs(string time)
        {
            var parts = time.Split(':', '.', ',');
            if (parts.Length != 4)
            {
                throw new ArgumentException("Could not parse time: " + time);
            }
            var minutes = Convert.ToInt32(parts[1]);
            var seconds = Convert.ToInt32(parts[2]);
            var millisecs = Convert.ToInt32(parts[3]);
            return minutes * 60 * 1000 + seconds * 1000 + millisecs;
        }
    }
}
