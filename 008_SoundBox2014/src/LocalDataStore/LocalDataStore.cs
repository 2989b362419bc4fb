/*
 * Keeps the local timing database and the current meeting's timing record as static state. Init
 * opens LocalData and starts a MeetingTimes record. The Insert methods log songs, videos, timed
 * parts and the meeting start and end into that record, and Save writes it out. Start calls
 * remember their description so the matching stop can pass the same one, and the stop then clears
 * it. Most methods catch any exception and write its message to the event log instead of throwing,
 * and the Insert methods do nothing before a successful Init.
 */
using System;
using System.Globalization;
using System.Reflection;
using log4net;
using SoundBox.LocalDatabase;
using SoundBox.LocalDatabase.Models;
using SoundBox.TimingReport;
using SoundBox2014.FolderManagement;

namespace SoundBox2014.LocalDataStore
{
    #region LocalDataStore

    static class LocalDataStore
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static LocalData _localData;
        private static String _currentSongDescription;
        private static String _currentVideoDescription;
        private static String _currentPartDescription;
        private static Boolean _currentPartIsStudentTalk;
        private static MeetingTimes _mtgTimes;
        /// <summary>
        /// Limit, in minutes, on the absolute meeting overtime that ValidCurrentMeetingTimes
        /// accepts.
        /// </summary>
        private static Int32 MTG_MINS_OUT_OF_RANGE = 20;

        /// <summary>
        /// A failure is only logged and leaves the fields unassigned. The null-conditional calls
        /// below then turn every Insert into a no-op.
        /// </summary>
        public static void Init(String dbFile)
        {
            try
            {
                _localData = new LocalData(dbFile);
                _mtgTimes = new MeetingTimes();
            }
            catch (Exception e)
            {
                SoundBoxEventLog.WriteEventLogError(e.Message);
            }
        }

        /// <summary>
        /// The description is kept so InsertSongStop can close the same song; a second start before
        /// a stop replaces it.
        /// </summary>
        public static void InsertSongStart(String description)
        {
            try
            {
                _currentSongDescription = description;
                _mtgTimes?.InsertSongStart(_currentSongDescription);
            }
            catch (Exception e)
            {
                SoundBoxEventLog.WriteEventLogError(e.Message);
            }
        }

        /// <summary>
        /// Passes the remembered description, which is null if no start was recorded, then clears
        /// it so a repeated stop passes null.
        /// </summary>
        public static void InsertSongStop()
        {
            try
            {
                _mtgTimes?.InsertSongStop(_currentSongDescription);
                _currentSongDescription = null;
            }
            catch (Exception e)
            {
                SoundBoxEventLog.WriteEventLogError(e.Message);
            }
        }

        public static void InsertVideoStart(String description)
        {
            try
            {
                _currentVideoDescription = description;
                _mtgTimes?.InsertVideoStart(_currentVideoDescription);
            }
            catch (Exception e)
            {
                SoundBoxEventLog.WriteEventLogError(e.Message);
            }
        }

        public static void InsertVideoStop()
        {
            try
            {
                _mtgTimes?.InsertVideoStop(_currentVideoDescription);
                _currentVideoDescription = null;
            }
            catch (Exception e)
            {
                SoundBoxEventLog.WriteEventLogError(e.Message);
            }
        }

        public static void InsertPlannedMeetingEnd(DateTime plannedEnd)
        {
            try
            {
                _mtgTimes?.InsertPlannedMeetingEnd(plannedEnd);
            }
            catch (Exception e)
            {
                SoundBoxEventLog.WriteEventLogError(e.Message);
            }
        }

        public static void InsertMeetingStart(DateTime value)
        {
            try
            {
                _mtgTimes?.InsertMeetingStart(value);
            }
            catch (Exception e)
            {
                SoundBoxEventLog.WriteEventLogError(e.Message);
            }
        }

        public static void InsertActualMeetingEnd()
        {
            try
            {
                _mtgTimes?.InsertActualMeetingEnd();
            }
            catch (Exception e)
            {
                SoundBoxEventLog.WriteEventLogError(e.Message);
            }
        }

        /// <summary>
        /// The description and the student-talk flag are kept for InsertTimerStop; both durations
        /// go straight to the meeting record.
        /// </summary>
        public static void InsertTimerStart(String description, Boolean isStudentTalk, TimeSpan plannedDuration, TimeSpan adaptedDuration)
        {
            try
            {
                _currentPartDescription = description;
                _currentPartIsStudentTalk = isStudentTalk;
                _mtgTimes?.InsertTimerStart(description, isStudentTalk, plannedDuration, adaptedDuration);
            }
            catch (Exception e)
            {
                SoundBoxEventLog.WriteEventLogError(e.Message);
            }
        }

        /// <summary>
        /// Passes the values kept by InsertTimerStart, then resets them to null and false.
        /// </summary>
        public static void InsertTimerStop()
        {
            try
            {
                _mtgTimes?.InsertTimerStop(_currentPartDescription, _currentPartIsStudentTalk);
                _currentPartDescription = null;
                _currentPartIsStudentTalk = false;
            }
            catch (Exception e)
            {
                SoundBoxEventLog.WriteEventLogError(e.Message);
            }
        }

        /// <summary>
        /// Looks the session up through LocalData instead of returning _mtgTimes itself. Returns
        /// null before Init or on any error.
        /// </summary>
        public static MeetingTimes GetCurrentMeetingTimes()
        {
            try
            {
                return _localData?.GetMeetingTimes(_mtgTimes.Session);
            }
            catch (Exception e)
            {
                SoundBoxEventLog.WriteEventLogError(e.Message);
            }
            return null;
        }

        /// <summary>
        /// Valid only when start and actual end are both set (not a zero TimeSpan) and the absolute
        /// overtime is under MTG_MINS_OUT_OF_RANGE. An overtime of 25 or -25 minutes fails, while
        /// 19.5 passes. Each failed condition is logged as a warning. Unlike the Insert methods,
        /// this needs _mtgTimes from a successful Init.
        /// </summary>
        public static Boolean ValidCurrentMeetingTimes()
        {
            var valid = _mtgTimes.MeetingStart != default(TimeSpan) &&
                   _mtgTimes.MeetingActualEnd != default(TimeSpan) &&
                   Math.Abs(_mtgTimes.GetMeetingOvertime().TotalMinutes) < MTG_MINS_OUT_OF_RANGE;

            if (!valid)
            {
                if (_mtgTimes.MeetingStart == default(TimeSpan))
                {
                    _log.Warn("Meeting Start not set");
                }
                if (_mtgTimes.MeetingActualEnd == default(TimeSpan))
                {
                    _log.Warn("Meeting End not set");
                }
                var overTime = Math.Abs(_mtgTimes.GetMeetingOvertime().TotalMinutes);
                if (overTime >= MTG_MINS_OUT_OF_RANGE)
                {
                    _log.Warn(String.Format("Meeting duration is out of range ({0} overtime)", overTime));
                }
            }
            return valid;
        }

        /// <summary>
        /// Needs _mtgTimes from Init and has no exception handling of its own.
        /// </summary>
        public static void PurgeCurrentMeetingTimes()
        {
            _mtgTimes.Purge();
        }

        /// <summary>
        /// Writes the in-memory meeting record through LocalData. Any failure, including a call
        /// before Init, is logged rather than thrown.
        /// </summary>
        public static void Save()
        {
            try
            {
                _localData.Save(_mtgTimes);
            }
            catch (Exception e)
            {
                SoundBoxEventLog.WriteEventLogError(e.Message);
            }
        }

        /// <summary>
        /// Historical data is requested relative to today's date.
        /// </summary>
        public static HistoricalMeetingTimes GetHistoricalMeetingTimes()
        {
            try
            {
                return _localData?.GetHistoricalTimingData(DateTime.Today);
            }
            catch (Exception e)
            {
                SoundBoxEventLog.WriteEventLogError(e.Message);
            }
            return null;
        }
    }
    #endregion

    #region Generate Timing Report

    static class TimingReportGeneration
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns what PdfTimingReport.Execute returns, or null when the report folder is missing
        /// or there are no current meeting times. The year subfolder name is the local clock's
        /// year, formatted in the invariant culture.
        /// </summary>
        public static String Execute(String congName)
        {
            var reportFolder = FolderManager.GetTimingReportsFolder(congName, allowCreate: true);
            _log.Debug("Timer report output folder = " + reportFolder);

            if (!String.IsNullOrEmpty(reportFolder) && System.IO.Directory.Exists(reportFolder))
            {
                var yearFolder = System.IO.Path.Combine(reportFolder, DateTime.Now.Year.ToString(CultureInfo.InvariantCulture));
                System.IO.Directory.CreateDirectory(yearFolder);
                if (System.IO.Directory.Exists(yearFolder))
                {
                    // Current times come back null before Init or after a database error, and then
                    // no report is made.
                    var currentMeetingTimes = LocalDataStore.GetCurrentMeetingTimes();
                    if (currentMeetingTimes != null)
                    {
                        var historicalMeetingTimes = LocalDataStore.GetHistoricalMeetingTimes();

                        var timingReport = new PdfTimingReport(currentMeetingTimes,
                                                               historicalMeetingTimes,
                                                               yearFolder);
                        return timingReport.Execute();
                    }
                }
            }

            return null;
        }
    }

    #endregion
}
