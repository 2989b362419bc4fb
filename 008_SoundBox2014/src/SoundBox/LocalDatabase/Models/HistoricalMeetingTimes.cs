using System;
using System.Collections.Generic;

namespace SoundBox.LocalDatabase.Models
{
    /// <summary>
    /// Meetings stored before a given day, newest first, for comparison in the timing report.
    /// </summary>
    public class HistoricalMeetingTimes
    {
        public HistoricalMeetingTimes(IEnumerable<MeetingTimes> meetings)
        {
            Meetings = new List<MeetingTimes>(meetings);
        }

        public List<MeetingTimes> Meetings { get; }
    }
}
