using System;
using System.Collections.Generic;
using System.Linq;
using LiteDB;

namespace SoundBox.LocalDatabase.Models
{
    /// <summary>
    /// The timings of one meeting: start, planned and actual end (times of day), and the start and
    /// stop of each song, video and timed part. One program session records one meeting.
    /// </summary>
    public class MeetingTimes
    {
        public MeetingTimes()
        {
            Session = Guid.NewGuid();
            MeetingDate = DateTime.Today;
            Songs = new List<TimedItem>();
            Videos = new List<TimedItem>();
            Parts = new List<TimedItem>();
        }

        [BsonId]
        public Guid Session { get; set; }

        public DateTime MeetingDate { get; set; }

        public TimeSpan MeetingStart { get; set; }

        public TimeSpan MeetingPlannedEnd { get; set; }

        public TimeSpan MeetingActualEnd { get; set; }

        public List<TimedItem> Songs { get; set; }

        public List<TimedItem> Videos { get; set; }

        public List<TimedItem> Parts { get; set; }

        /// <summary>
        /// Actual end less planned end (negative when the meeting ended early); zero until both
        /// are known.
        /// </summary>
        public TimeSpan GetMeetingOvertime()
        {
            if (MeetingPlannedEnd == default(TimeSpan) || MeetingActualEnd == default(TimeSpan))
            {
                return TimeSpan.Zero;
            }
            return MeetingActualEnd - MeetingPlannedEnd;
        }

        /// <summary>
        /// Forgets everything recorded so far, so that the next meeting starts afresh.
        /// </summary>
        public void Purge()
        {
            MeetingDate = DateTime.Today;
            MeetingStart = default(TimeSpan);
            MeetingPlannedEnd = default(TimeSpan);
            MeetingActualEnd = default(TimeSpan);
            Songs.Clear();
            Videos.Clear();
            Parts.Clear();
        }

        public void InsertMeetingStart(DateTime start)
        {
            MeetingDate = start.Date;
            MeetingStart = start.TimeOfDay;
        }

        public void InsertPlannedMeetingEnd(DateTime plannedEnd)
        {
            MeetingPlannedEnd = plannedEnd.TimeOfDay;
        }

        public void InsertActualMeetingEnd()
        {
            MeetingActualEnd = DateTime.Now.TimeOfDay;
        }

        public void InsertSongStart(string description)
        {
            Songs.Add(new TimedItem { Description = description, Start = DateTime.Now.TimeOfDay });
        }

        public void InsertSongStop(string description)
        {
            Stop(Songs, description);
        }

        public void InsertVideoStart(string description)
        {
            Videos.Add(new TimedItem { Description = description, Start = DateTime.Now.TimeOfDay });
        }

        public void InsertVideoStop(string description)
        {
            Stop(Videos, description);
        }

        public void InsertTimerStart(string description, bool isStudentTalk, TimeSpan plannedDuration, TimeSpan adaptedDuration)
        {
            Parts.Add(new TimedItem
            {
                Description = description,
                IsStudentTalk = isStudentTalk,
                PlannedDuration = plannedDuration,
                AdaptedDuration = adaptedDuration,
                Start = DateTime.Now.TimeOfDay
            });
        }

        public void InsertTimerStop(string description, bool isStudentTalk)
        {
            Stop(Parts.Where(p => p.IsStudentTalk == isStudentTalk), description);
        }

        private static void Stop(IEnumerable<TimedItem> items, string description)
        {
            // The latest unfinished item of that description; a stop without a start is ignored.
            var item = items.LastOrDefault(i => i.Description == description && i.End == null);
            if (item != null)
            {
                item.End = DateTime.Now.TimeOfDay;
            }
        }
    }

    /// <summary>
    /// A song, video or timed part: start and end as times of day; the planned and adapted
    /// durations apply to parts.
    /// </summary>
    public class TimedItem
    {
        public string Description { get; set; }

        public bool IsStudentTalk { get; set; }

        public TimeSpan PlannedDuration { get; set; }

        public TimeSpan AdaptedDuration { get; set; }

        public TimeSpan Start { get; set; }

        public TimeSpan? End { get; set; }

        public TimeSpan? GetDuration()
        {
            return End - Start;
        }
    }
}
