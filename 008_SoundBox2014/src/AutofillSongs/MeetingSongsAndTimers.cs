using System.Collections.Generic;
using System.Linq;

namespace SoundBox2014.AutofillSongs
{
    /// <summary>
    /// One meeting's song numbers, in the order they are sung, and its timer lengths keyed by
    /// timer name (timerL1, timerL2, timerM1 ...).
    /// </summary>
    internal class MeetingSongsAndTimers
    {
        public MeetingSongsAndTimers(IEnumerable<int> songNos, IDictionary<string, TimerValueAndBellFlag> timerValues)
        {
            SongNos = songNos.ToList();
            TimerValues = new Dictionary<string, TimerValueAndBellFlag>(timerValues);
        }

        public IEnumerable<int> SongNos { get; }

        public int SongCount => SongNos.Count();

        public IReadOnlyDictionary<string, TimerValueAndBellFlag> TimerValues { get; }

        public int TimersCount => TimerValues.Count;
    }
}
