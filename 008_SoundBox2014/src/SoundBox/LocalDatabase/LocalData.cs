/*
 * Stores each meeting's timings as one LiteDB document keyed by its session Guid, with TimeSpan
 * values mapped to ticks. The constructor indexes the meeting date, which the twelve-week history
 * query filters on.
 */
using System;
using System.Linq;
using LiteDB;
using SoundBox.LocalDatabase.Models;

namespace SoundBox.LocalDatabase
{
    /// <summary>
    /// The local LiteDB store of meeting timings, one document per meeting session. The file is
    /// opened for each call, so nothing stays locked between calls.
    /// </summary>
    public class LocalData
    {
        private const string MEETINGS_COLLECTION = "meetings";
        private const int HISTORY_WEEKS = 12;

        private readonly string _dbFile;
        private readonly BsonMapper _mapper;

        public LocalData(string dbFile)
        {
            _dbFile = dbFile;
            _mapper = new BsonMapper();
            // TimeSpan is saved as its Int64 tick count and read back with FromTicks; for example,
            // 19:30 becomes 702,000,000,000 ticks.
            _mapper.RegisterType<TimeSpan>(ts => ts.Ticks, b => TimeSpan.FromTicks(b.AsInt64));

            using (var db = Open())
            {
                db.GetCollection<MeetingTimes>(MEETINGS_COLLECTION).EnsureIndex(m => m.MeetingDate);
            }
        }

        public MeetingTimes GetMeetingTimes(Guid session)
        {
            using (var db = Open())
            {
                return db.GetCollection<MeetingTimes>(MEETINGS_COLLECTION).FindById(session);
            }
        }

        public void Save(MeetingTimes meetingTimes)
        {
            using (var db = Open())
            {
                // Inserts a new session or replaces the document with the same Session id, so
                // repeated saves during one meeting keep a single document.
                db.GetCollection<MeetingTimes>(MEETINGS_COLLECTION).Upsert(meetingTimes);
            }
        }

        /// <summary>
        /// The meetings of the twelve weeks before today, newest first.
        /// </summary>
        public HistoricalMeetingTimes GetHistoricalTimingData(DateTime today)
        {
            // This is 84 days before midnight today; the filter's upper bound of today.Date leaves
            // today's own meetings out.
            var from = today.Date.AddDays(-7 * HISTORY_WEEKS);
            using (var db = Open())
            {
                var meetings = db.GetCollection<MeetingTimes>(MEETINGS_COLLECTION)
                    .Find(m => m.MeetingDate >= from && m.MeetingDate < today.Date)
                    .OrderByDescending(m => m.MeetingDate)
                    .ToList();
                return new HistoricalMeetingTimes(meetings);
            }
        }

        private LiteDatabase Open()
        {
            // Passing the shared mapper makes every connection use the same TimeSpan mapping.
            return new LiteDatabase(new ConnectionString { Filename = _dbFile }, _mapper);
        }
    }
}
