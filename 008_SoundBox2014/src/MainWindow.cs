/*
 * Main-window startup, timing and housekeeping logic. Startup picks a song book, a congregation
 * and settings, builds the title and options hint, and creates the talk timers, song player
 * groups, driver lists and removable-media controls. Timer events then drive the meeting start
 * time, the platform timer window and the bell. Shared fields such as _closingApp, _songPlayer,
 * _lastPurgedFiles and _isTimingATalk link these paths. They gate the periodic purge of media
 * files and timing reports, and the automatic filling of songs and timers. UI updates from other
 * threads go through Dispatcher.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using IMAPI2.MediaItem;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using Microsoft.Win32;
using SoundBox2014.CDBurn;
using SoundBox2014.FolderManagement;
using SoundBox2014.MP3Tags;
using SoundBox2014.POCO;
using SoundBox2014.SongAndLyricInstallation;
using SoundBox2014.SongAndLyricInstallation.Models;
using SoundBox2014.SongAndLyricInstallation.SelectSongBook;
using static System.Windows.Forms.DialogResult;
using Forms=System.Windows.Forms;
using WPF = System.Windows.Controls;
using Settings= SoundBox2014.Properties.Settings;
using AppOptions=SoundBox2014.AppOptions;
using SoundBox2014.AppOptions;
using SoundBox2014.AutofillSongs;
using SoundBox2014.SongAndLyricInstallation.DownloadSongsPage;
using System.Windows.Controls;

namespace SoundBox2014
{
    #region Main Window

    public partial class MainWindow
    {
        #region Auto fill songs

        /// <summary>
        /// Looks up today's song numbers and timer values and applies them on the UI thread. Any
        /// exception is written to the event log and not rethrown, so a failed lookup leaves the
        /// songs and timers unchanged.
        /// </summary>
        private void AutoFillSongsAndTimers()
        {
            try
            {
                // The finder is built for the song book chosen at startup in
                // CheckSongAvailability. default(DateTime) is passed as the date argument; what
                // the finder does with it is up to its own code.
                var finder = new MeetingSongsAndTimersFinder(_songTypeToBeUsed);
                MeetingSongsAndTimers songsAndTimers = finder.GetSongNumbersAndTimersForToday(default(DateTime));
                // Skipped while the app is closing, and when the finder returns null.
                if (!_closingApp && songsAndTimers != null)
                {
                    Dispatcher.Invoke(() =>
                    {
                        // Songs are filled in only if the option is on, at least one number was
                        // found, the -noautosongs switch is absent and all three song boxes are
                        // still empty, so songs the user already typed are never overwritten.
                        if (ApplicationOptions.Instance.Playback.AutoFillSongs && songsAndTimers.SongCount > 0 &&
                            !CommandLineParser.Instance.IsSwitchSet("-noautosongs") && SongsEmpty())
                        {
                            _playerControls.SetSongs(songsAndTimers.SongNos.ToArray(), _toaster);
                            // Focus moves to the background-music button only when exactly three
                            // song numbers were found.
                            if (songsAndTimers.SongCount == 3)
                            {
                                BtnPlayBackground.Focus();
                            }
                        }

                        // Timer values are applied separately from songs: they need the
                        // auto-adjust option, at least one value, and Utils.IsSoundBoxEndOfLife to
                        // return false.
                        if (!Utils.IsSoundBoxEndOfLife() &&
                            ApplicationOptions.Instance.TimerGeneral.AutoAdjustTimers &&
                            songsAndTimers.TimersCount > 0)
                        {
                            _talkTimers.SetAutoTimers(songsAndTimers.TimerValues);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                SoundBoxEventLog.WriteEventLogError(ex.ToString());
            }
        }

        /// <summary>
        /// Asks the player controls whether every song box is empty. Dispatcher.Invoke runs the
        /// lambda synchronously, inline when already on the UI thread as in AutoFillSongsAndTimers,
        /// so the captured value is set before it is returned.
        /// </summary>
        private bool SongsEmpty()
        {
            bool value = false;
            Dispatcher.Invoke(() =>
            {
                value = _playerControls.AllEmpty();
            });
            return value;
        }

        #endregion

        #region Clean Up Thread

        /// <summary>
        /// Runs the purge chores and then restarts the housekeeping timer, so the next interval is
        /// counted from when the chores return.
        /// </summary>
        private void HousekeepingTimerFire(object sender, System.Timers.ElapsedEventArgs e)
        {
            DoPurgeChores();
            _housekeepingTimer.Start();
        }

        /// <summary>
        /// Time left until Utils.SoundBoxEndOfLife(), measured against local time. The value is
        /// negative once that moment has passed.
        /// </summary>
        private TimeSpan UntilSoundBoxEndOfLife()
        {
            return Utils.SoundBoxEndOfLife() - DateTime.Now;
        }

        /// <summary>
        /// Passes the remaining time, negative or not, to the toaster for display.
        /// </summary>
        private void DisplayEndOfLifeToast()
        {
            TimeSpan remaining = UntilSoundBoxEndOfLife();
            _toaster.ShowEndOfLife(remaining);
        }

        /// <summary>
        /// _lastPurgedFiles is stamped before the purge runs, so a purge that throws is not retried
        /// until the 10-hour gap in CanDoPurgeChores has passed again.
        /// </summary>
        private void DoPurgeChores()
        {
            if (CanDoPurgeChores())
            {
                _lastPurgedFiles = DateTime.UtcNow;
                new MediaFilePurgeManager(_congName).Execute();
            }
        }

        /// <summary>
        /// A purge is allowed only when all of these hold. The app is not closing. Recording or
        /// calendar purging is on. More than 10 hours have passed since the last purge, and more
        /// than 2 minutes since startup. The video is hidden. No foreground song is playing.
        /// </summary>
        private bool CanDoPurgeChores()
        {
            if (_closingApp)
                return false;

            if (ApplicationOptions.Instance.Recording.PurgeRecordings ||
                ApplicationOptions.Instance.MediaGeneral.PurgeCalendar)
            {
                // Example: last purge at 08:00 UTC and now 18:30 UTC gives 10.5 hours, which
                // passes; at 17:59 UTC it is 9.98 hours, so nothing is purged yet.
                if ((DateTime.UtcNow - _lastPurgedFiles).TotalHours > 10)
                {
                    if ((DateTime.UtcNow - _appStartTime).TotalMinutes > 2 &&
                        _mediaPageController.VideoState == MediaPageMediaState.Hidden)
                    {
                        // A missing player counts as idle, and background music alone does not
                        // block the purge.
                        return _songPlayer == null ||
                               _songPlayer.PlayerStatus == PlayerStatus.NotPlaying ||
                               _songPlayer.PlayerStatus == PlayerStatus.PlayingBackground;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A meeting counts as finished only after at least one song has ended (_lastSongFinished
        /// set). Then either more than 180 seconds have passed since that song, or background music
        /// is playing. Example: last song ended 200 s ago gives true; 60 s ago with nothing playing
        /// gives false.
        /// </summary>
        private bool IsMeetingFinished()
        {
            if (_lastSongFinished.HasValue)
            {
                bool nothingPlayingInFront = (DateTime.UtcNow - _lastSongFinished.Value).TotalSeconds > 180;    //3 mins
                bool backgroundPlaying = _songPlayer != null && _songPlayer.PlayerStatus == PlayerStatus.PlayingBackground;

                return nothingPlayingInFront || backgroundPlaying;
            }
            
            return false;
        }
        #endregion

        /// <summary>
        /// The value returned by SetThreadExecutionState, the previous execution state, is kept in
        /// _previousExecutionState.
        /// </summary>
        private void PreventHybernation()
        {
            _log.Debug("Prevent hybernation");

            //see MSDN documentation
            //ES_CONTINUOUS | ES_SYSTEM_REQUIRED | ES_DISPLAY_REQUIRED
            _previousExecutionState = NativeMethods.SetThreadExecutionState(NativeMethods.ES_CONTINUOUS | NativeMethods.ES_SYSTEM_REQUIRED | NativeMethods.ES_DISPLAY_REQUIRED);
        }

        #region Startup Methods

        /// <summary>
        /// Returns the path of the per-user config file. If opening it throws a
        /// ConfigurationException, as a corrupt file can, the file name carried by the exception is
        /// returned instead, so the caller still learns which file is at fault.
        /// </summary>
        static string GetDefaultExeConfigPath(ConfigurationUserLevel userLevel)
        {
            try
            {
                return ConfigurationManager.OpenExeConfiguration(userLevel).FilePath;
            }
            catch (ConfigurationException e)
            {
                return e.Filename;
            }
        }

        /// <summary>
        /// Copies settings from the previous version when SettingsUpgradeRequired is set, then
        /// clears the flag and saves so this runs once per version. When the settings file cannot
        /// be read, both paths in the catch end by throwing an exception with a localised message,
        /// so callers must be ready to handle it.
        /// </summary>
        private void UpgradeSettings()
        {
            string settingsPath = null;
            // isDuringUpgrade tells the catch block whether the failure came from Upgrade or Save,
            // or earlier, from merely reading the flag.
            bool isDuringUpgrade = false;
            try
            {
                if (Settings.Default.SettingsUpgradeRequired)
                {
                    _log.Debug("Upgrading settings");
                    isDuringUpgrade = true;

                    // The path is captured before Upgrade so that it is known if Upgrade throws.
                    settingsPath = GetDefaultExeConfigPath(ConfigurationUserLevel.PerUserRoamingAndLocal);
                    Settings.Default.Upgrade();
                    Settings.Default.SettingsUpgradeRequired = false;
                    Settings.Default.Save();

                    _log.Debug("Upgraded settings");
                }
            }
            catch (ConfigurationErrorsException cee)
            {
                SoundBoxEventLog.WriteEventLogInfo(cee.ToString());

                // If the exception was thrown before settingsPath was set, for example by reading
                // SettingsUpgradeRequired, the file name is taken from the inner
                // ConfigurationErrorsException.
                var inner = cee.InnerException as ConfigurationErrorsException;
                if (string.IsNullOrEmpty(settingsPath) && inner != null)
                {
                    settingsPath = inner.Filename;
                }

                //If file exists and not during upgrades (due to version change)
                if (File.Exists(settingsPath) && !isDuringUpgrade)
                {
                    // The corrupt file is deleted so that the next launch starts from defaults,
                    // and the first message is shown.
                    File.Delete(settingsPath??(inner==null?cee.Filename:inner.Filename));
                    throw new Exception(Properties.Resources.CORRUPT_SETTINGS1);
                }

                //File does not exist, or we are doing upgrades (when version changes)
                Settings.Default.Reset();
                Settings.Default.SettingsUpgradeRequired = false;
                Settings.Default.Save();
                throw new Exception(Properties.Resources.CORRUPT_SETTINGS2);
            }
        }

        /// <summary>
        /// Rebuilds the title from scratch: the entry assembly version in white, then the
        /// congregation name if one was chosen, then the F1 help hint. Clearing first keeps
        /// repeated calls from appending duplicates.
        /// </summary>
        private void DisplayTitle()
        {
            TbTitle.Inlines.Clear();

            var assembly = Assembly.GetEntryAssembly();
            Version version = assembly.GetName().Version;

            _log.Debug($"Displaying app title. Version = {version}");

            Run versionPart = new Run($"S o u n d B o x   {version}") 
            { Foreground = new SolidColorBrush(Colors.White) };
            TbTitle.Inlines.Add(versionPart);
            TbTitle.Inlines.Add(string.IsNullOrEmpty(_congName)
                ? $"   ({Properties.Resources.F1_FOR_HELP})"
                : $"   {_congName}   ({Properties.Resources.F1_FOR_HELP})");
        }

        /// <summary>
        /// Driver lists are filled before OnOptionsChange runs, so the options it applies can refer
        /// to the drivers just added.
        /// </summary>
        private void SetOptions()
        {
            _log.Debug("Setting options");
            FillDriverLists();
            OnOptionsChange();

            UpdateOptionsHelpHint();
        }

        /// <summary>
        /// Builds the options hint from a resource string with a {0} placeholder, putting a
        /// clickable link in the placeholder's place. Example: "See {0} for details" becomes "See
        /// ", the link, then " for details", after a leading space. Only the first {0} is replaced.
        /// If the placeholder is missing, the error is logged and the hint is left unchanged.
        /// </summary>
        private void UpdateOptionsHelpHint()
        {
            if (!Properties.Resources.OPTIONS_HELP_HINT1.Contains("{0}"))
            {
                SoundBoxEventLog.WriteEventLogError(
                        $"Cannot parse the resource string: {Properties.Resources.OPTIONS_HELP_HINT1}");
                return;
            }

            Hyperlink hyperlink = new Hyperlink(new Run(Properties.Resources.OPTIONS_HELP_HINT2))
            {
                TextDecorations = null,
                Foreground=new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E5C5D5E4"))
            };

            hyperlink.Click += OnOptionsHelpClick;

            int indexOfBraces = Properties.Resources.OPTIONS_HELP_HINT1.IndexOf("{0}", StringComparison.Ordinal);
            OptionsHelpHint.Inlines.Add(" ");
            OptionsHelpHint.Inlines.Add(Properties.Resources.OPTIONS_HELP_HINT1.Substring(0, indexOfBraces));
            OptionsHelpHint.Inlines.Add(hyperlink);
            OptionsHelpHint.Inlines.Add(Properties.Resources.OPTIONS_HELP_HINT1.Substring(indexOfBraces + "{0}".Length));
        }

        #endregion

        #region Talk Timers

        /// <summary>
        /// Creates the TalkTimers group and registers every timer, tab by tab: midweek Treasures,
        /// Ministry and Living, then Sunday, then Miscellaneous. Each timer gets its button, label,
        /// title, default duration, internal and localised tab names, and localised title. Events
        /// are wired only after all timers are added, and the home-page timer is created only when
        /// its option is on.
        /// </summary>
        private void InitTalkTimers()
        {
            _log.Debug("Initialising timers");

            // From a fixed cutoff year onward, the first-meeting-of-month checkbox is disabled.
            // This matches IsVideoPresentationWeek, which then always returns false.
            if (DateTime.Now.Year>=2018)
            {
                CbFirstMtgOfMonth.IsEnabled = false;
            }

            _talkTimers = new TalkTimers(TbMinsShort, CbFirstMtgOfMonth, CbCircuitVisit, CbCircuitVisitSunday,
                _toaster, _btnBookmarks, _meetingStartTimeFromCmdLine, _eventNotifier);
            #region Midweek


            string tab1Name = (string) TreasuresTimerTab.Header;
            string tab1InternalName = "Treasures";
            _talkTimers.Add(new TalkTimer(
                TimerTreasuresBtn1, TimerTreasuresLbl1, T1Title,
                new TimeSpan(0, 3, 0), false, false)
            {
                Name = "OpeningComments",
                LocalisedTabName = tab1Name,
                InternalTabName = tab1InternalName,
                LocalisedTitle = T1Title.Text
            });
            _talkTimers.Add(new TalkTimer(
                TimerTreasuresBtn2, TimerTreasuresLbl2, T2Title,
                new TimeSpan(0, 10, 00), false, false)
            {
                Name = "TreasuresPart1",
                LocalisedTabName = tab1Name,
                InternalTabName = tab1InternalName,
                LocalisedTitle = T2Title.Text
            });
            _talkTimers.Add(new TalkTimer(
                TimerTreasuresBtn3, TimerTreasuresLbl3, T3Title,
                new TimeSpan(0, 8, 0), false, false)
            {
                Name = "Digging",
                LocalisedTabName = tab1Name,
                InternalTabName = tab1InternalName,
                LocalisedTitle = T3Title.Text
            });
            // Timers flagged IsStudentTalk get different handling in TalkTimersEnd: a shorter
            // quiet period and a stamp in _recentlyEndedStudentTalkTimer.
            _talkTimers.Add(new TalkTimer(
                TimerTreasuresBtn4, TimerTreasuresLbl4, T4Title,
                new TimeSpan(0, 4, 00), true, false)
            {
                Name = "Reading",
                LocalisedTabName = tab1Name,
                InternalTabName = tab1InternalName,
                LocalisedTitle = T4Title.Text,
                IsStudentTalk = true
            });
            

            string tab2Name = (string) MinistryTimerTab.Header;
            string tab2InternalName = "Ministry";
            _talkTimers.Add(new TalkTimer(
                TimerMinistryBtn1, TimerMinistryLbl1, T5Title,
                new TimeSpan(0, 15, 0), false, false)
            {
                Name = "Presentations",
                LocalisedTabName = tab2Name,
                InternalTabName = tab2InternalName,
                LocalisedTitle = T5Title.Text
            });
            // This overload also takes minus and plus buttons, which the opening Treasures timers
            // do not have.
            _talkTimers.Add(new TalkTimer(
                TimerMinistryBtn2, TimerMinistryLbl2, T6Title,
                new TimeSpan(0, 2, 0), TimerMinistryBtnMinus1, TimerMinistryBtnPlus1,
                true, true)
            {
                Name = "InitialCall",
                LocalisedTabName = tab2Name,
                InternalTabName = tab2InternalName,
                LocalisedTitle = T6Title.Text,
                IsStudentTalk = true
            });
            _talkTimers.Add(new TalkTimer(
                TimerMinistryBtn3, TimerMinistryLbl3, T7Title,
                new TimeSpan(0, 4, 0), TimerMinistryBtnMinus2, TimerMinistryBtnPlus2,
                true, true)
            {
                Name = "RV",
                LocalisedTabName = tab2Name,
                InternalTabName = tab2InternalName,
                LocalisedTitle = T7Title.Text,
                IsStudentTalk = true
            });
            _talkTimers.Add(new TalkTimer(
                TimerMinistryBtn4, TimerMinistryLbl4, T8Title,
                new TimeSpan(0, 6, 0), TimerMinistryBtnMinus3, TimerMinistryBtnPlus3,
                true, true)
            {
                Name = "BibleStudy",
                LocalisedTabName = tab2Name,
                InternalTabName = tab2InternalName,
                LocalisedTitle = T8Title.Text,
                IsStudentTalk = true
            });

            string tab3Name = (string) LivingTimerTab.Header;
            string tab3InternalName = "Living";
            _talkTimers.Add(new TalkTimer(
                TimerLivingBtn1, TimerLivingLbl1, T9Title,
                new TimeSpan(0, 10, 0), TimerLivingBtnMinus1, TimerLivingBtnPlus1, 
                false, false)
            {
                Name = "LivingPart1",
                LocalisedTabName = tab3Name,
                InternalTabName = tab3InternalName,
                LocalisedTitle = T9Title.Text,
                IsMidWeekAdaptive = true
            });
            _talkTimers.Add(new TalkTimer(
                TimerLivingBtn2, TimerLivingLbl2, T10Title,
                new TimeSpan(0, 5, 0), TimerLivingBtnMinus2, TimerLivingBtnPlus2,
                false, false)
            {
                Name = "LivingPart2",
                LocalisedTabName = tab3Name,
                InternalTabName = tab3InternalName,
                LocalisedTitle = T10Title.Text,
                IsMidWeekAdaptive = true
            });
            _talkTimers.Add(new TalkTimer(
                TimerLivingBtn3, TimerLivingLbl3, T11Title,
                new TimeSpan(0, 30, 0), TimerLivingBtnMinus3, TimerLivingBtnPlus3, 
                false, false)
            {
                Name = "CongStudy",
                LocalisedTabName = tab3Name,
                InternalTabName = tab3InternalName,
                LocalisedTitle = T11Title.Text,
                IsMidWeekAdaptive = true
            });
            _talkTimers.Add(new TalkTimer(
                TimerLivingBtn4, TimerLivingLbl4, T12Title,
                new TimeSpan(0, 3, 0), TimerLivingBtnMinus4, TimerLivingBtnPlus4, 
                false, false)
            {
                Name = "ConcludingComments",
                LocalisedTabName = tab3Name,
                InternalTabName = tab3InternalName,
                LocalisedTitle = T12Title.Text,
                IsMidWeekAdaptive = true
            });

            #endregion

            #region Sunday

            string tab4Name = (string)SundayTimerTab.Header;
            string tab4InternalName = "Sunday";
            _talkTimers.Add(new TalkTimer(
                SundayTalkBtn, SundayTalkLbl, T13Title,
                new TimeSpan(0, 30, 00), false, false)
            {
                Name = "PublicTalk",
                LocalisedTabName = tab4Name,
                InternalTabName = tab4InternalName,
                LocalisedTitle = T13Title.Text
            });
            _talkTimers.Add(new TalkTimer(
                WTBtn, WTLbl, T14Title,
                new TimeSpan(1, 0, 00), false, false)
            {
                Name = "WT",
                LocalisedTabName = tab4Name,
                LocalisedTitle = T14Title.Text,
                InternalTabName = tab4InternalName,
                IsSundayAdaptive = true
            });

            // The circuit-visit last talk is registered like the others but starts hidden. Its
            // Visibility is set after Add.
            var coLastTalkTimer = new TalkTimer(
                CoLastTalkBtn, CoLastTalkLbl, TTitleCoLastTalk,
                new TimeSpan(0, 30, 00), false, false)
            {
                Name = "CoLastServiceTalk",
                LocalisedTabName = tab4Name,
                LocalisedTitle = TTitleCoLastTalk.Text,
                InternalTabName = tab4InternalName,
                IsSundayAdaptive = true
            };
            _talkTimers.Add(coLastTalkTimer);
            coLastTalkTimer.Visibility = Visibility.Hidden;

            #endregion

            #region Miscellaneous
            string tab5Name = (string)MiscTimerTab.Header;
            string tab5InternalName = "Miscellaneous";
            _talkTimers.Add(new TalkTimer(
                TimerMiscBtn1, TimerMiscLbl1, T15Title,
                new TimeSpan(0, 10, 0), TimerMiscBtnMinus1, TimerMiscBtnPlus1, false, false)
            {
                Name = "Misc1",
                LocalisedTabName = tab5Name,
                InternalTabName = tab5InternalName,
                LocalisedTitle = T15Title.Text
            });
            _talkTimers.Add(new TalkTimer(
                TimerMiscBtn2, TimerMiscLbl2, T16Title,
                new TimeSpan(0, 15, 0), TimerMiscBtnMinus2, TimerMiscBtnPlus2, false, false)
            {
                Name = "Misc2",
                LocalisedTabName = tab5Name,
                InternalTabName = tab5InternalName,
                LocalisedTitle = T16Title.Text
            });
            _talkTimers.Add(new TalkTimer(
                TimerMiscBtn3, TimerMiscLbl3, T17Title,
                new TimeSpan(0, MTG_PREAMBLE_DURATION_SECS, 0), TimerMiscBtnMinus3, TimerMiscBtnPlus3, false, false)
            {
                Name = "Misc3",
                LocalisedTabName = tab5Name,
                InternalTabName = tab5InternalName,
                LocalisedTitle = T17Title.Text
            });
            _talkTimers.Add(new TalkTimer(
                TimerMiscBtn4, TimerMiscLbl4, T18Title,
                new TimeSpan(0, 30, 0), TimerMiscBtnMinus4, TimerMiscBtnPlus4, false, false)
            {
                Name = "Misc4",
                LocalisedTabName = tab5Name,
                InternalTabName = tab5InternalName,
                LocalisedTitle = T18Title.Text
            });

            #endregion

            // Bell, tick and end events are handled by PlayBell, TalkTimersFire and TalkTimersEnd.
            _talkTimers.PlayBellEvent += PlayBell;
            _talkTimers.TimerEvent += TalkTimersFire;
            _talkTimers.TimerEndEvent += TalkTimersEnd;

            // The result is applied both to the checkbox and to the timers' FirstMeetingOfMonth,
            // so the two start in agreement.
            bool isAFirstMtgOfMonth = IsVideoPresentationWeek();
            CbFirstMtgOfMonth.IsChecked = isAFirstMtgOfMonth;
            _talkTimers.FirstMeetingOfMonth = isAFirstMtgOfMonth;

            // The home-page timer border starts hidden whether or not a HomePageTimer is created.
            TimerBorder.Visibility = Visibility.Hidden;

            if (ApplicationOptions.Instance.TimerGeneral.HomepageTimer)
            {
                _homePageTimer = new HomePageTimer(this, _talkTimers, TimerBorder, TimerTalkLbl, TimerTimeLbl,
                    HomeTimerStart, HomeTimerStop);
            }
        }

        /// <summary>
        /// Returns true only before the cutoff year, and only when the Monday returned by Prev
        /// falls on day 1 to 7 of its month. Example: if Prev gives Monday the 5th the result is
        /// true; Monday the 12th gives false.
        /// </summary>
        private bool IsVideoPresentationWeek()
        {
            var now = DateTime.Now;
            if (now.Year <= 2017)
            {
                DateTime prevMonday = now.Prev(DayOfWeek.Monday);
                return (prevMonday.Day <= 7);
            }

            return false;
        }

        /// <summary>
        /// Handles the end of a talk. A student talk stamps _recentlyEndedStudentTalkTimer 4
        /// seconds ahead; any other talk clears it. _lastTimeTalkTimerWasActive is set in the
        /// future: 2.5 minutes for the public talk, 1.5 for a student talk, 1 for the rest. Then
        /// the talk is marked as no longer being timed, and the home-page timer, if any, is told.
        /// </summary>
        private void TalkTimersEnd(object sender, TalkTimer tt)
        {
            _recentlyEndedStudentTalkTimer = 
                !tt.IsStudentTalk 
                    ? (DateTime?) null 
                    : DateTime.UtcNow.AddSeconds(4);

            // The public-talk check comes first, so it gets 2.5 minutes even though it is not a
            // student talk.
            if (tt.Name.Equals("PublicTalk"))
            {
                _lastTimeTalkTimerWasActive = DateTime.UtcNow.AddMinutes(2.5);
            }
            else if (_recentlyEndedStudentTalkTimer.HasValue)
            {
                _lastTimeTalkTimerWasActive = DateTime.UtcNow.AddMinutes(1.5);
            }
            else
            {
                _lastTimeTalkTimerWasActive = DateTime.UtcNow.AddMinutes(1);
            }

            _isTimingATalk = false;

            _homePageTimer?.OnTalkEnd(tt);
        }

        /// <summary>
        /// With the auto bell option the bell plays at once. Otherwise, if bell toasts are enabled,
        /// a warning toast offers to play it through ToastTheBell. With both options off nothing
        /// happens.
        /// </summary>
        private void PlayBell(object sender, EventArgs e)
        {
            if (ApplicationOptions.Instance.TimerGeneral.AutoTimerBell)
            {
                PlayBellInternal();
                return;
            }

            if (ApplicationOptions.Instance.TimerGeneral.BellToast)
            {
                _toaster.ShowWarning(Properties.Resources.STUDENT_OVERTIME, ToastTheBell);
            }
        }

        private void ToastTheBell()
        {
            PlayBellInternal();
        }

        /// <summary>
        /// Runs on the UI thread for every timer tick. Any tick clears the recently-ended student
        /// stamp. The first tick of the opening comments or the public talk fixes the meeting start
        /// time. The first tick of each talk opens the platform timer window, and every tick
        /// updates that window and the home-page timer.
        /// </summary>
        private void TalkTimersFire(object sender, ItemTimerEventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                _recentlyEndedStudentTalkTimer = null;
                if (!_meetingStarted)
                {
                    if (e.TimerName.Equals("OpeningComments")||e.TimerName.Equals("PublicTalk"))
                    {
                        // The start time is taken as five minutes before now, then rounded by
                        // GetNearestQuarterOfAnHour. Example: a timer started at 19:03 UTC gives
                        // 18:58 before rounding. _meetingStarted stops later timers from changing
                        // it.
                        var time = DateTime.UtcNow - TimeSpan.FromMinutes(5);
                        var roundedTime = Utils.GetNearestQuarterOfAnHour(time);
                        _talkTimers.MtgStartTimeUtc = roundedTime;
                        _meetingStarted = true;
                    }
                }

                // _isTimingATalk is reset by TalkTimersEnd, so the window is set up again on the
                // first tick of the next talk.
                if (!_isTimingATalk)
                {
                    _isTimingATalk = true;
                    InitPlatformTimerWindow();
                }

                _platformTimerWindow.SpecifyContent(TimerWindowContent.Timer, e, 0, 0);

                _homePageTimer?.HomePageTimerUpdate(e);
            });
        }

        /// <summary>
        /// Plays bell.mp3 and returns whether playback started. The shared app folder copy is
        /// preferred, and the copy beside the executable is the fallback; if neither exists it
        /// returns false without any message.
        /// </summary>
        private bool PlayBellInternal()
        {
            bool playedBell = false;
            string bellPath = Path.Combine(FolderManager.GetSoundBoxCommonAppFolder(true), @"bell.mp3");
            if (!File.Exists(bellPath))
            {
                bellPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"bell.mp3");
            }

            if (File.Exists(bellPath))
            {
                try
                {
                    FMOD.Sound bellSound = _soundSystem.CreateMp3FileSound(bellPath);
                    // The channel starts paused so that the configured bell volume is set before
                    // any sound is heard; unpausing it is the last step.
                    SoundChannel bellChannel = _soundSystem.PlaySound(bellSound, true);
                    bellChannel.Volume = ApplicationOptions.Instance.Playback.TimerBellVolumeVal;
                    bellChannel.IsPaused = false;
                    playedBell = true;
                }
                catch (FModException fe)
                {
                    // FMOD errors are also shown to the user; other exceptions are only logged.
                    SoundBoxEventLog.WriteEventLogError(fe.ToString());
                    SimpleMessageBox.ShowError(this, fe.Message);
                }
                catch (Exception e)
                {
                    SoundBoxEventLog.WriteEventLogError(e.ToString());
                }
            }
            return playedBell;
        }
        #endregion

        #region Drag Window WPF

        /// <summary>
        /// Starts a window drag. The cursor position is turned into DPI-adjusted screen
        /// coordinates, and the mouse is captured so that moves keep arriving even when the cursor
        /// leaves the window.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            _anchorPoint = Utils.AdjustForDpi(this.PointToScreen(e.GetPosition(this)),_dpiX,_dpiY);

            _inDrag = true;
            CaptureMouse();
            e.Handled = true;
        }

        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            if (_inDrag)
            {
                // The window is moved by the change since the last point, and the anchor is then
                // moved to the new point. The next move is therefore measured from here, not from
                // where the drag began. Example: from anchor (100,100) to (130,90), the window
                // moves right 30 and up 10.
                System.Windows.Point point = Utils.AdjustForDpi(this.PointToScreen(e.GetPosition(this)),_dpiX,_dpiY);
                Left += point.X - _anchorPoint.X;
                Top += point.Y - _anchorPoint.Y;
               _anchorPoint =point;
            }
        }

        /// <summary>
        /// Ends the drag and saves the window's Top and Left. Nothing is saved for a button release
        /// that was not part of a drag.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (_inDrag)
            {
                ReleaseMouseCapture();
                _inDrag = false;
                e.Handled = true;

                //Save window position
                MainWindowSettings mws = new MainWindowSettings();
                mws.WindowTop = Top;
                mws.WindowLeft = Left;
                mws.Save();
            }
        }

        #endregion

        #region Song installation

        /// <summary>
        /// Makes sure songs are installed and picks the song book. With no songs, the installation
        /// window runs as a fresh install, and startup goes on only if it made changes. Then more
        /// than one book opens a selection dialog, exactly one is used directly, and none makes the
        /// result false.
        /// </summary>
        private bool CheckSongAvailability()
        {
            _log.Debug("Checking locally installed songs");
            var ok = true;
            if (!SongData.SongsExist())
            {
                _log.Debug("No songs found");
                var songInstWindow = new SongInstallationWindow {ShowInTaskbar = true};
                var vm=(SongInstallationViewModel) songInstWindow.DataContext;
                vm.IsFreshInstall = true;
                songInstWindow.ShowDialog();
                ok = songInstWindow.SomeChangesMade();
            }
            else
            {
                _log.Debug("Some songs found");
            }

            if (ok)
            {
                var songTypeInstalled = SongData.GetSongBooksInstalled().ToArray();
                if (songTypeInstalled.Length > 1)
                {
                    _log.Debug("Song book selection dialog");
                    var win = new SelectSongBookWindow();
                    ok = win.ShowDialog() == true;
                    if (ok)
                    {
                        _songTypeToBeUsed = win.GetSongTypeSelected();
                    }
                    else
                    {
                        // Only a cancelled book selection sets _abortedStartUp. Other false
                        // results leave it untouched.
                        _abortedStartUp = true;
                    }
                }
                else if(songTypeInstalled.Length == 1)
                {
                    _songTypeToBeUsed = songTypeInstalled.First();
                }
                else
                {
                    ok = false;
                }
            }

            // This is logged on every path, including failures, when _songTypeToBeUsed may still
            // hold its earlier value.
            _log.Debug($"Chosen song book: {_songTypeToBeUsed}");

            return ok;
        }

        #endregion

        #region Congregation names

        /// <summary>
        /// Chooses the congregation. With several names, a case-insensitive match to the
        /// command-line name wins; otherwise a dialog is shown at the saved main-window position,
        /// with negative coordinates moved to 0. With one name it is used directly; with none the
        /// name stays empty and the result is still true.
        /// </summary>
        private bool SelectTheCong()
        {
            _log.Debug("Congregation selection");
            bool ok = true;
            _congName = string.Empty;
            var congNames = GetCongNames();
            if (congNames.Count > 1)
            {
                _log.Debug($"Congregation count = {congNames.Count}");
                string congNameOnCmdLine = CommandLineParser.Instance.GetCong();

                string matches = congNames.FirstOrDefault(x => x.Equals(congNameOnCmdLine, StringComparison.CurrentCultureIgnoreCase));
                if (matches != null)
                {
                    _congName = matches;
                }

                if (string.IsNullOrEmpty(_congName))
                {
                    SelectCong win = new SelectCong();
                    MainWindowSettings settings = new MainWindowSettings();
                    win.Left = settings.WindowLeft;
                    win.Top = settings.WindowTop;
                    if (win.Left < 0)
                        win.Left = 0;
                    if (win.Top < 0)
                        win.Top = 0;

                    win.SetCongNames(congNames);
                    var result = win.ShowDialog();
                    // A cancelled or closed dialog returns false but still leaves the first name
                    // in _congName.
                    if (!result.HasValue || !result.Value)
                    {
                        ok = false;
                        _congName = congNames[0];
                    }
                    else
                    {
                        _congName = win.CongName;
                    }
                }
            }
            else if (congNames.Count == 1)
            {
                _congName = congNames[0];
            }

            if (!string.IsNullOrEmpty(_congName))
            {
                _log.Debug("Chosen congregation: " + _congName);
            }

            return ok;
        }

        /// <summary>
        /// Collects the configured congregation names in their original order, without blanks or
        /// repeats. The repeat check is case-sensitive, so "North" and "north" are both kept.
        /// </summary>
        private List<string> GetCongNames()
        {
            List<string> congNames = new List<string>();

            foreach (string cong in ApplicationOptions.Instance.Congregations)
            {
                // Names are trimmed before the blank and duplicate checks, and added trimmed.
                string congName = cong.Trim();
                if (string.IsNullOrWhiteSpace(congName))
                    continue;
                if (!congNames.Contains(congName))
                    congNames.Add(congName);
            }

            return congNames;
        }

        #endregion

        #region Other

        /// <summary>
        /// Passing an empty file name means the null tags are never read.
        /// </summary>
        private void ClearLabels()
        {
            SetRecordingFileLabel(string.Empty, null);
            LabelRecordingTime.Content = string.Empty;
        }

        /// <summary>
        /// Shows the recording file name and, when the tags have a title or speaker, a second line
        /// with a link that opens the tag form. tags is only read when fileName is non-empty, so it
        /// must then be non-null.
        /// </summary>
        private void SetRecordingFileLabel(string fileName, RecordingMp3Tags tags)
        {
            LabelCurrentRecordingFile.Inlines.Clear();
            if (!string.IsNullOrEmpty(fileName))
            {
                LabelCurrentRecordingFile.Inlines.Add(fileName);
                if (!string.IsNullOrEmpty(tags.Title) || !string.IsNullOrEmpty(tags.Speaker))
                {
                    LabelCurrentRecordingFile.Inlines.Add(Environment.NewLine);
                    var hyperlink = new Hyperlink(new Run(tags.ToString()))
                    {
                        Foreground = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#E5C5D5E4")),
                        TextDecorations = null
                    };
                    hyperlink.Click += RecordingTagsClick;

                    LabelCurrentRecordingFile.Inlines.Add(hyperlink);
                }
            }
        }

        private void RecordingTagsClick(object sender, RoutedEventArgs e)
        {
            ShowTagForm();
        }

        #endregion

        #region CD Burning

        /// <summary>
        /// Registers three copy buttons, each with its own progress label, all working from the
        /// same LbRecordings list.
        /// </summary>
        private void InitRemovableMediaCtrls()
        {
            _log.Debug("Initialising removable media controls");
            _removableMediaCtrls = new RemovableMediaCtrls(this, LbRecordings);
            _removableMediaCtrls.Add(BtnCopyRecordings1, CopyProgressLabel1, _toaster);
            _removableMediaCtrls.Add(BtnCopyRecordings2, CopyProgressLabel2, _toaster);
            _removableMediaCtrls.Add(BtnCopyRecordings3, CopyProgressLabel3, _toaster);
        }

        /// <summary>
        /// Called with the burner's result code: 0 shows the completed text, and any other value
        /// shows the error text. The label is set through the Dispatcher since the caller may not
        /// be on the UI thread.
        /// </summary>
        private void OnCDBurnerCompleted(int result)
        {
            _btnBookmarks.Copy(false);
            Dispatcher.Invoke(() =>
            {
                CopyProgressBurnLabel.Content = result == 0 ? Properties.Resources.COMPLETED : Properties.Resources.ERROR;
            });
        }

        /// <summary>
        /// Only checked items whose file exists and is not locked are burned; others are skipped
        /// without notice. An empty list is returned when nothing qualifies.
        /// </summary>
        private List<IMediaItem> GetFilesToBurn()
        {
            var filesToBurn = new List<IMediaItem>();
            foreach (CheckedListItem itm in LbRecordings.Items)
            {
                if (itm.IsChecked && CanCopyFile(itm.FullPath))
                {
                    FileItem fileItm = new FileItem(itm.FullPath);
                    filesToBurn.Add(fileItm);
                }
            }
            return filesToBurn;
        }

        private bool CanCopyFile(string fullPath)
        {
            return File.Exists(fullPath) && !FileCopier.IsFileLocked(fullPath);
        }

        #endregion

        #region Audio and video drivers

        private void FillDriverLists()
        {
            FillPlaybackDriverList();
            FillRecordingDriverList();
            FillCDDrivesList();
        }

        /// <summary>
        /// Each volume from Burner.GetCDWriterVolumes is added to the recording options as a
        /// possible audio CD drive.
        /// </summary>
        private void FillCDDrivesList()
        {
            //Get all available cd-burner volumes
            foreach (string burnerVolume in Burner.GetCDWriterVolumes())
            {
                ApplicationOptions.Instance.Recording.AddAudioCdDrive(burnerVolume);
            }
        }

        /// <summary>
        /// Driver ids run from 0 to count minus 1, and each driver's info string is added to the
        /// recording options in id order.
        /// </summary>
        private void FillRecordingDriverList()
        {
            int numDrivers = _soundSystem.GetNumRecordingDrivers();

            for (int id = 0; id < numDrivers; id++)
            {
                string name = _soundSystem.GetRecordingDriverInfo(id);
                ApplicationOptions.Instance.Recording.AddAudioRecordingDriver(name);
            }
        }

        /// <summary>
        /// Same as for recording drivers, but for playback, added to the playback options.
        /// </summary>
        private void FillPlaybackDriverList()
        {
            int numDrivers = _soundSystem.GetNumPlaybackDrivers();

            for (int id = 0; id < numDrivers; id++)
            {
                string name = _soundSystem.GetPlaybackDriverInfo(id);
                ApplicationOptions.Instance.Playback.AddAudioPlaybackDriver(name);
            }
        }
        #endregion

        /// <summary>
        /// Builds the opening, middle and closing song groups, each with its number box, play
        /// button, caption, text, progress bar and label text. OnPlaySong and OnStopSong are wired
        /// up afterwards.
        /// </summary>
        private void CreateCtrlGroups()
        {
            _playerControls = new SongPlayerCtrlGroups(this, _songData);
            _playerControls.SetOpeningSongCtrls(TbOpeningSong, BtnPlayOpening, CaptionOpening,
                TxtOpening, PbOpening, (string)LblSong1.Content);
            _playerControls.SetMiddleSongCtrls(TbMiddleSong, BtnPlayMiddle, CaptionMiddle,
                TxtMiddle, PbMiddle, (string)LblSong2.Content);
            _playerControls.SetClosingSongCtrls(TbClosingSong, BtnPlayClosing, CaptionClosing,
                TxtClosing, PbClosing, (string)LblSong3.Content);

            _playerControls.OnPlaySong = OnPlaySong;
            _playerControls.OnStopSong = OnStopSong;
        }

        private void OnStopSong(SongPlayerCtrlGroup ctrls)
        {
            // The group that asked to stop is recorded before the player is stopped.
            _currentlyPlayingControlGrp = ctrls;
            _songPlayer.Stop();
        }

        /// <summary>
        /// When report purging is on, deletes PDF timing reports in the congregation's folder and
        /// its subfolders that were created more than six months ago (UTC). Example: on 1 July, a
        /// report created on 31 December is deleted, and one created on 2 January is kept.
        /// </summary>
        private void PurgeTimingReports()
        {
            if (ApplicationOptions.Instance.TimerGeneral.PurgeReports)
            {
                string reportFolder = FolderManager.GetTimingReportsFolder(_congName, false);
                if (Directory.Exists(reportFolder))
                {
                    DateTime sixMonthsAgo = DateTime.UtcNow.AddMonths(-6);
                    bool alreadyWarned = false;
                    foreach (string file in Directory.EnumerateFiles(reportFolder, "*.pdf", SearchOption.AllDirectories))
                    {
                        try
                        {
                            FileInfo fileInfo = new FileInfo(file);
                            if (fileInfo.Exists && fileInfo.CreationTimeUtc < sixMonthsAgo)
                            {
                                fileInfo.Delete();
                            }
                        }
                        catch (Exception)
                        {
                            // A file that cannot be deleted is skipped; only the first failure in
                            // a run is logged, so later failures leave no trace.
                            if (!alreadyWarned)
                            {
                                alreadyWarned = true;
                                _log.Warn("Could not delete old timing report file: " + file);
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion
}
