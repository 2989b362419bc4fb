/*
 * Writes each message both to a log4net logger and to the Windows Application event log under the
 * source "SoundBox".
 */
using System.Diagnostics;
using System.Reflection;
using log4net;

namespace SoundBox2014;

internal static class SoundBoxEventLog
{
    private const string EVENT_LOG_SOURCE = "SoundBox";
    private const string EVENT_LOG_NAME = "Application";

    private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Registers the event source only when it is missing, so repeated calls do nothing.
    /// </summary>
    public static void CreateEventLog()
    {
        if (!EventLog.SourceExists(EVENT_LOG_SOURCE))
        {
            _log.Debug("Creating event source");
            EventLog.CreateEventSource(EVENT_LOG_SOURCE, EVENT_LOG_NAME);
        }
    }

    public static void WriteEventLogInfo(string msg)
    {
        // Null, empty or whitespace-only messages are dropped before either log sees them. The
        // error writer below does the same.
        if (string.IsNullOrWhiteSpace(msg)) return;

        _log.Info(msg);
        EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, EventLogEntryType.Information);
    }

    public static void WriteEventLogError(string msg)
    {
        if (string.IsNullOrWhiteSpace(msg)) return;

        _log.Error(msg);
        EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, EventLogEntryType.Error);
    }
}
