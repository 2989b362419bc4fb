/*
 * Sends one page-view hit per process to an analytics service when the user has allowed it. The
 * hit tags the OS, the app version, whether the media and timer monitors are in use, and the media
 * language. A per-install random id, the first-visit time and a visit count persist in user
 * settings and are read when the session is first built.
 */
using System;
using System.Reflection;
using Gappalytics.Core;
using SoundBox2014.AppOptions;
using SoundBox2014.Properties;

namespace SoundBox2014
{
    /// <summary>
    /// Only the first call to Log per process sends anything, because _logged is static.
    /// </summary>
    class GaAnalytics
    {
        /// <summary>
        /// Built lazily by Init on the first event that is actually sent, not in the constructor.
        /// </summary>
        private AnalyticsSession _session;

        private static readonly object _locker = new object();
        /// <summary>
        /// Static, so at most one send failure per process reaches the event log.
        /// </summary>
        private static bool _loggedError;
        private static bool _logged;

        public GaAnalytics()
        {}

        /// <summary>
        /// Double-checked locking: the second null test inside the lock stops two threads that both
        /// passed the first test from building two sessions.
        /// </summary>
        private void Init()
        {
            if (_session == null)
            {
                lock (_locker)
                {
                    if (_session == null)
                    {
                        int randomNumber = Settings.Default.GARandomNumber;

                        // A stored 0 marks a first run. The id is then generated once and saved
                        // with the first-visit time.
                        if (randomNumber == 0)
                        {
                            randomNumber = (new Random()).Next(1, Int32.MaxValue); // Keep it +ve for the analytics
                            Settings.Default.GARandomNumber = randomNumber;
                            Settings.Default.GAFirstVisit = DateTime.UtcNow;
                        }
                        // Incremented and saved each time a session is built, so each launch that
                        // sends a hit counts as one visit.
                        Settings.Default.GAVisitCount = Settings.Default.GAVisitCount + 1;
                        Settings.Default.Save();

                        _session = new AnalyticsSession(String.Empty, // no clientDeviceId
                                                "UA-XXXXXXXX-X",
                                                Settings.Default.GARandomNumber,
                                                Settings.Default.GAVisitCount,
                                                Settings.Default.GAFirstVisit);
                    }
                }
            }
        }

        /// <summary>
        /// Maps NT 6.0–6.3 and major version 10 to names. Anything else, including 6.4, falls
        /// through to "Unknown" followed by the raw version string.
        /// </summary>
        private string GetFriendlyOSName()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                if (Environment.OSVersion.Version.Major == 6)
                {
                    switch (Environment.OSVersion.Version.Minor)
                    {
                        case 0:
                            return "Vista";
                        case 1:
                            return "Windows 7";
                        case 2:
                            return "Windows 8";
                        case 3:
                            return "Windows 8.1";
                    }
                }
                else if (Environment.OSVersion.Version.Major == 10)
                {
                    return "Windows 10";
                }
            }
            return "Unknown (" + Environment.OSVersion.VersionString + ")";
        }

        public void Log()
        {
            if (!_logged)
            {
                _logged = true;
                LogEvent("/Root/Music", "Music");
            }
        }

        private void LogEvent(String url, string pageTitle)
        {
            // When analytics is turned off, nothing is initialised or sent and the settings
            // counters are left alone.
            if (ApplicationOptions.Instance.UseAnalytics)
            {
                try
                {
                    Init();

                    IAnalyticsPageViewRequest request = _session.CreatePageViewRequest(url, pageTitle);

                    Version version = Assembly.GetEntryAssembly().GetName().Version;

                    request.SetCustomVariable(1, "OS", GetFriendlyOSName());
                    request.SetCustomVariable(2, "SB Ver", version.ToString());

                    // A monitor index of 0 means that display is not in use, so any positive index
                    // reports "true".
                    request.SetCustomVariable(3, "Using media", ApplicationOptions.Instance.MediaGeneral.VideoMonitorIndex > 0 ? "true" : "false");
                    request.SetCustomVariable(4, "Using timer display", ApplicationOptions.Instance.TimerWindow.TimerMonitorIndex > 0 ? "true" : "false");
                    request.SetCustomVariable(5, "Media Language", MediaCulture.CurrentMediaCulture.EnglishName);

                    request.Send();
                }
                catch (Exception ex)
                {
                    // Ignore the exception: one per session is enough
                    if (!_loggedError)
                    {
                        SoundBoxEventLog.WriteEventLogError(ex.ToString());
                        _loggedError = true;
                    }
                }
            }
        }
    }
}
