using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using log4net;
using SoundBox.Core;
using SoundBox2014.SongAndLyricInstallation.Models;

namespace SoundBox2014.AutofillSongs
{
    /// <summary>
    /// Finds a day's meeting songs and timer lengths in the data file mtg_songs_1.xml, loaded from
    /// the data-file mirrors (StaticWebDataFiles.MtgSongsUrl1/2). The file holds one element per
    /// meeting day; the songs are listed per song book (a SongTypeInstalled name) and the timers by
    /// the names TalkTimers.SetAutoTimers reads:
    /// <code>
    /// &lt;mtgSongs&gt;
    ///   &lt;meeting date="2017-11-08"&gt;
    ///     &lt;songs book="New2017"&gt;24,89,127&lt;/songs&gt;
    ///     &lt;songs book="Old"&gt;12,45,78&lt;/songs&gt;
    ///     &lt;timer name="timerL1" minutes="10" /&gt;
    ///     &lt;timer name="timerL2" minutes="5" /&gt;
    ///     &lt;timer name="timerM1" minutes="2" bell="true" /&gt;
    ///   &lt;/meeting&gt;
    /// &lt;/mtgSongs&gt;
    /// </code>
    /// date is yyyy-MM-dd; bell is optional (false when absent).
    /// </summary>
    internal class MeetingSongsAndTimersFinder
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly SongTypeInstalled _songBook;

        public MeetingSongsAndTimersFinder(SongTypeInstalled songBook)
        {
            _songBook = songBook;
        }

        /// <summary>
        /// The songs and timers of the meeting on the date (today when the date is default), or
        /// null when the file lists no meeting that day. Throws when the file can't be loaded.
        /// </summary>
        public MeetingSongsAndTimers GetSongNumbersAndTimersForToday(DateTime date)
        {
            var day = date == default(DateTime) ? DateTime.Today : date.Date;
            var doc = WebLoad.XDocLoadWithUserAgent(StaticWebDataFiles.MtgSongsUrl1, StaticWebDataFiles.MtgSongsUrl2);

            var meeting = doc.Root?.Elements("meeting").FirstOrDefault(m =>
                DateTime.TryParseExact((string)m.Attribute("date"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) &&
                d == day);
            if (meeting == null)
            {
                _log.Debug($"No meeting songs for {day:yyyy-MM-dd}");
                return null;
            }

            var songs = meeting.Elements("songs")
                .FirstOrDefault(s => string.Equals((string)s.Attribute("book"), _songBook.ToString(), StringComparison.OrdinalIgnoreCase));
            var songNos = ((string)songs ?? string.Empty)
                .Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(n => int.Parse(n, CultureInfo.InvariantCulture));

            var timers = new Dictionary<string, TimerValueAndBellFlag>();
            foreach (var timer in meeting.Elements("timer"))
            {
                timers[(string)timer.Attribute("name")] = new TimerValueAndBellFlag
                {
                    TimerMinutes = (int)timer.Attribute("minutes"),
                    UseBell = (bool?)timer.Attribute("bell") ?? false
                };
            }

            return new MeetingSongsAndTimers(songNos, timers);
        }
    }
}
