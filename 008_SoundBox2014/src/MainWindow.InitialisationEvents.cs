/*
 * Sets up the main window and keeps it running. It configures the embedded browser's emulation
 * mode, loads settings, applies an optional touch workaround, and disables buttons named by
 * command-line switches. It reads the screen DPI and builds the media page controller, subscribing
 * to its events. A recurring timer tick checks internet access, flashes the homepage timer, shows
 * any countdown, and picks what the platform timer window displays: time of day, nothing, or the
 * student-counsel display. Requests from the clock server are mostly marshalled onto the UI thread
 * with the synchronous Dispatcher.Invoke, so their event args are filled before each handler
 * returns. The file also hooks the window procedure for maximise sizing, adds a button that hides
 * the countdown, and shows a download link when a newer version exists.
 */
using System;
using System.IO;
using System.Reflection;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using log4net;
using SoundBox2014.AppOptions;
using SoundBox2014.ClockServer;
using SoundBox2014.MediaPage;
using SoundBox2014.VersionFinder;

namespace SoundBox2014
{
    public partial class MainWindow
    {
        static MainWindow()
        {
            // Runs once, before MainWindow is first used; the logger takes its name from the
            // declaring type, MainWindow.
            _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            _abortedStartUp = false;
        }

        // based on http://stackoverflow.com/questions/18333759/how-do-i-know-if-webbrowser-is-in-ie7-edge-mode-programmatically-and-use-the-co
        private void CheckBrowserEmulationMode()
        {
            // The WebBrowser control renders in an older engine mode unless a per-process DWORD
            // exists under this HKCU key, so no elevation is needed. The value name is the running
            // executable's file name, so a renamed executable gets its own entry.
            _log.Debug("Checking browser emulation mode");
            // Get the program name.
            string programName = Path.GetFileName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
            try
            {
                using (var currentUser = Microsoft.Win32.Registry.CurrentUser)
                {
                    // Opened writable so SetValue can follow. OpenSubKey returns null when the key
                    // is absent; the null check then skips everything and creates nothing.
                    using (var webBrowserKey = currentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION", true))
                    {
                        if (webBrowserKey != null)
                        {
                            const int iEmulationMode = 11000; // IE11, 11001 IE11 but with docmodes rendered as is - not needed here
                            object oIECurrVersion = webBrowserKey.GetValue(programName);
                            // An existing value that is not a boxed int makes this cast throw, and
                            // the catch below handles it. The value is written only when it is
                            // missing or differs from 11000, so repeated starts leave the registry
                            // alone.
                            if (oIECurrVersion == null || iEmulationMode != (int)oIECurrVersion)
                            {
                                webBrowserKey.SetValue(programName, iEmulationMode, Microsoft.Win32.RegistryValueKind.DWord);
                                _log.Info("Set browser emulation mode");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure here, such as missing write permission or an unexpected value type,
                // is logged and swallowed so start-up carries on with the default browser mode.
                _log.Error(ex);
            }
        }

        private void HandleSettingsFile()
        {
            _log.Debug("Loading settings");
            // The -reset switch is read before loading so that Load can discard stored options;
            // UpgradeSettings runs first, so Load always sees the upgraded settings.
            bool reset = CommandLineParser.Instance.IsSwitchSet("-reset");
            UpgradeSettings();
            ApplicationOptions.Instance.Load(reset);
        }

        private void WPFTouchScreenHack()
        {
            // Runs only with the -touchfix switch. Reading Tablet.TabletDevices forces WPF's
            // stylus subsystem to initialise. Reflection then fetches the non-public StylusLogic
            // from InputManager.Current and calls its non-public OnTabletRemoved with index 0
            // until the collection is empty. For example, with two devices it removes index 0
            // twice.
            if (CommandLineParser.Instance.IsSwitchSet("-touchfix"))
            {
                _log.Debug("Applying touchfix");
                // Referring to WPF system to make sure it's loaded and initialized for the touch-devices
                var tabletDevices = System.Windows.Input.Tablet.TabletDevices;
                if (tabletDevices.Count > 0)
                {
                    object stylusLogic = typeof(System.Windows.Input.InputManager).InvokeMember("StylusLogic", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty, null, System.Windows.Input.InputManager.Current, null);
                    if (stylusLogic != null)
                    {
                        Type stylusLogicType = stylusLogic.GetType();
                        while (tabletDevices.Count > 0)
                        { // Clear the tablet device collection (This will remove the actual touch-devices)
                            stylusLogicType.InvokeMember("OnTabletRemoved", BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.NonPublic, null, stylusLogic, new object[] { (uint)0 });
                        }
                    }
                }
            }
        }

        private void DisableOptions()
        {
            // Each switch is checked on its own and only ever disables a button; buttons without a
            // matching switch keep their XAML state. Note that -notimer disables btnTools.
            _log.Debug("Disabling features based on command-line options");
            // if command-line options specify to hide options then disable...
            if (CommandLineParser.Instance.IsSwitchSet("-nooptions"))
            {
                btnOptions.IsEnabled = false;
            }
            if (CommandLineParser.Instance.IsSwitchSet("-norecord"))
            {
                btnRecord.IsEnabled = false;
            }
            if (CommandLineParser.Instance.IsSwitchSet("-notimer"))
            {
                btnTools.IsEnabled = false;
            }
            if (CommandLineParser.Instance.IsSwitchSet("-nocopy"))
            {
                btnCopy.IsEnabled = false;
            }
            if (CommandLineParser.Instance.IsSwitchSet("-nomedia"))
            {
                btnPlayMedia.IsEnabled = false;
            }
        }

        private void InitMediaPage()
        {
            _log.Debug("Initialising media page");
            // The DPI values passed here are whatever GetDpiSettings stored in _dpiX and _dpiY, so
            // it must run first to give real values.
            _mediaPageController = new MediaPageController(
                this, CreateMediaPageControls(), _monitors, _videoPlayerType, _soundSystem, _dpiX, _dpiY, _congName, _btnBookmarks, _eventNotifier);

            // Handlers are attached after construction, so anything the controller raises inside
            // its constructor reaches none of them.
            _mediaPageController.LyricsShowHandler += MediaPageControllerLyricsShowHandler;
            _mediaPageController.SetTimerWindow(_platformTimerWindow);
            _mediaPageController.CountdownFinishedEvent += CountdownFinishedEvent;
            _mediaPageController.CountdownStartedEvent += CountdownStartedEvent;
            _mediaPageController.PresentationWindowMoved += PresentationWindowMoved;
        }

        private void PresentationWindowMoved(object sender, EventArgs e)
        {
            // The combo is locked only when both conditions hold. With LockMediaTarget true and
            // VideoMonitorIndex 2 it is disabled; with index 0, or with the lock off, it stays
            // enabled.
            MediaTargetMonitorCombo.IsEnabled = !(ApplicationOptions.Instance.MediaGeneral.LockMediaTarget
                                                  && ApplicationOptions.Instance.MediaGeneral.VideoMonitorIndex > 0);
        }

        private void CountdownStartedEvent(object sender, EventArgs e)
        {
            // The notification is sent on the raising thread. Dispatcher.Invoke then blocks that
            // thread until the hide button has been added on the UI thread.
            _eventNotifier?.NotifyStartCountdown();
            Dispatcher.Invoke(new Action(AddCountdownHideButton));
        }

        private void CountdownFinishedEvent(object sender, EventArgs e)
        {
            // The hide button is hidden rather than removed, so _hideCountdownBtn stays non-null
            // and AddCountdownHideButton will not build a second one.
            Dispatcher.Invoke(new Action(() =>
            {
                _completedCountdown = true;
                _eventNotifier?.NotifyStopCountdown();
                if (_hideCountdownBtn != null)
                {
                    _hideCountdownBtn.Visibility = Visibility.Hidden;
                }
            }));
        }

        private void MediaPageControllerLyricsShowHandler(object sender, ShowLyricsEventArgs e)
        {
            // Only allow lyrics to be shown when a song is playing
            e.Cancel = !(_songPlayer.PlayerStatus == PlayerStatus.PlayingSong);
        }

        private void GetDpiSettings()
        {
            _log.Debug("Getting dpi settings");
            // SystemParameters exposes these DPI values only as non-public static properties, so
            // reflection reads them. "DpiX" gives the horizontal value and "Dpi" is used for the
            // vertical one; for example, 100% Windows scaling gives 96 for both.
            PropertyInfo dpiXProperty = typeof(SystemParameters).GetProperty(
                "DpiX", BindingFlags.NonPublic | BindingFlags.Static);
            PropertyInfo dpiYProperty = typeof(SystemParameters).GetProperty(
                "Dpi", BindingFlags.NonPublic | BindingFlags.Static);

            _dpiX = (int)dpiXProperty.GetValue(null, null);
            _dpiY = (int)dpiYProperty.GetValue(null, null);
        }

        private MediaPageControls CreateMediaPageControls()
        {
            // Gathers the XAML controls the media page controller drives. The generic slots
            // Button1 and Button2 receive MediaPlayButton and MediaControlButton, and Label1 to
            // Label3 receive the playing, duration and position labels.
            var controls = new MediaPageControls(MediaControlGrid)
            {
                TargetMonitor = MediaTargetMonitorCombo,
                VideosToggle = ShowVideosToggle,
                WebsitesToggle = ShowWebsitesToggle,
                FilesToggle = ShowFilesToggle,
                MediaItemsList = LbMediaItems,
                ProgressSlider = MediaProgressSlider,
                ProgressBar = MediaProgressBar,
                Button1 = MediaPlayButton,
                Button2 = MediaControlButton,
                Label1 = LblVideoPlaying,
                Label2 = LblVideoDuration,
                Label3 = LblVideoPosition,
                FolderButton = BtnMediaFolder,
                TimerTargetMonitor = TargetTimerMonitorCombo,
                CalendarBtn = CalendarBtn,
                CalPanel = CalPanel,
                CalPrevBtn = MCalLeft,
                CalNextBtn = MCalRight,
                CalDateStr = CalDateStr,
            };

            return controls;
        }

        private bool CanShowTimeOfDay()
        {
            // Returns false only inside the 75-second window after a student talk timer ended,
            // with no song and no background music playing. For example, 30 s after the end with
            // nothing playing gives 30 < 75, so false; at 80 s it gives true. With no timestamp,
            // or while a song or background music plays, it returns true at once.
            if (_recentlyEndedStudentTalkTimer.HasValue && (_songPlayer is null || _songPlayer.PlayerStatus != PlayerStatus.PlayingSong) && !_playingBackground)
            {
                return (DateTime.UtcNow - _recentlyEndedStudentTalkTimer.Value).TotalSeconds >= 75;
            }

            return true;
        }

        private bool IsSongPlaying()
        {
            // Background music does not count as a song, so while _playingBackground is set this
            // returns false even if the player reports PlayingSong.
            return _songPlayer is not null && _songPlayer.PlayerStatus == PlayerStatus.PlayingSong && !_playingBackground;
        }

        private void TimeOfDayTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread, because it is a System.Timers.Timer. The finally
            // restarts _timeOfDayTimer even if a step throws, so ticks keep coming. The sender is
            // cast back to the timer so each branch can change the interval of the next tick.
            try
            {
                // Internet testing and the flash check throttle themselves by timestamps, so
                // calling them on every tick is cheap.
                CheckInternetConnection();

                FlashHomePageTimer();

                if (WithinCountdownTime(out int timeRemainingSecs))
                {
                    ShowCountdown(timeRemainingSecs);
                }

                // Skips UI work once the application is closing down, so a late tick does not
                // marshal onto a dispatcher that is exiting.
                if (!Dispatcher.HasShutdownStarted)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        InitPlatformTimerWindow();
                        // While a talk is being timed, this tick leaves the window's content alone
                        // and only slows the next tick to 4 s.
                        if (!_isTimingATalk)
                        {
                            if (CanShowTimeOfDay())
                            {
                                // Clearing the timestamp ends the student-counsel display, so
                                // later ticks go straight to time of day, at the base interval.
                                _recentlyEndedStudentTalkTimer = null;
                                ((System.Timers.Timer)sender).Interval = TIME_OF_DAY_INTERVAL_MS;
                                // Shows the number of the song now playing, or the next song
                                // queued if none is. For example, if song 42 is playing, 42 is
                                // passed. GetCurrentPlayingSong returns 0 when it finds no playing
                                // group.
                                _songNumberToDisplayOnTimerMonitor = IsSongPlaying() ? GetCurrentPlayingSong() : _playerControls.GetNextSongToPlay();

                                if (ApplicationOptions.Instance.TimerWindow.DisplayTimeOfDay)
                                {
                                    _platformTimerWindow.SpecifyContent(TimerWindowContent.TimeOfDay, null, _songNumberToDisplayOnTimerMonitor, 0);
                                }
                                else
                                {
                                    _platformTimerWindow.SpecifyContent(TimerWindowContent.Nothing, null, 0, 0);
                                }
                            }
                            else
                            {
                                // This branch runs only when CanShowTimeOfDay returned false. The
                                // next tick comes after 50 ms (1000 / 20), giving 20 updates per
                                // second, and the milliseconds since the talk ended are passed on;
                                // 12.3 s after the end passes 12300. If the 75 s limit passes
                                // between the two checks, this tick changes nothing and the next
                                // tick falls back to time of day.
                                const double studentCounselPeriod = 75.0;
                                if (_recentlyEndedStudentTalkTimer.HasValue)
                                {
                                    if ((DateTime.UtcNow - _recentlyEndedStudentTalkTimer.Value).TotalSeconds < studentCounselPeriod)
                                    {
                                        ((System.Timers.Timer)sender).Interval = 1000 / 20;
                                        double msSinceTalkEnded = (DateTime.UtcNow - _recentlyEndedStudentTalkTimer.Value).TotalMilliseconds;
                                        _platformTimerWindow.SpecifyContent(TimerWindowContent.StudentCounsel, null, 0, (int)msSinceTalkEnded);
                                    }
                                }
                            }
                        }
                        else
                        {
                            ((System.Timers.Timer)sender).Interval = 1000 * 4;
                        }
                    }));
                }
            }
            finally
            {
                _timeOfDayTimer.Start();
            }
        }

        private void FlashHomePageTimer()
        {
            if (ShouldFlashHomepageTimer())
            {
                // Built inside Dispatcher.Invoke because the tick runs off the UI thread.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // The brush is captured before turning red so the Completed handlers can
                    // restore it. Flashes are at least 8 s apart and each lasts 800 ms, so a new
                    // flash never captures the red brush.
                    Brush origBrush = TimerBorder.Background;

                    // Scales from 1.15 down to 1.0 over 200 ms, four times, for 800 ms in all.
                    // Width and height animations are identical and finish together, so the brush
                    // is restored twice with the same value.
                    DoubleAnimation animWidth = new DoubleAnimation()
                    {
                        From = 1.15,
                        To = 1.0,
                        Duration = TimeSpan.FromMilliseconds(200.0),
                        RepeatBehavior = new RepeatBehavior(4)
                    };

                    DoubleAnimation animHeight = new DoubleAnimation()
                    {
                        From = 1.15,
                        To = 1.0,
                        Duration = TimeSpan.FromMilliseconds(200.0),
                        RepeatBehavior = new RepeatBehavior(4)
                    };

                    TimerBorder.Background = new SolidColorBrush(Colors.Red);

                    animWidth.Completed += (object s, EventArgs e) =>
                    {
                        TimerBorder.Background = origBrush;
                    };

                    animHeight.Completed += (object s, EventArgs e) =>
                    {
                        TimerBorder.Background = origBrush;
                    };

                    // The scale is centred on half the button's actual size, so it pulses about
                    // its middle instead of its top-left corner.
                    TimerBtnScale.CenterX = (HomeTimerStart.ActualWidth / 2.0);
                    TimerBtnScale.CenterY = (HomeTimerStart.ActualHeight / 2.0);

                    TimerBtnScale.BeginAnimation(ScaleTransform.ScaleXProperty, animWidth);
                    TimerBtnScale.BeginAnimation(ScaleTransform.ScaleYProperty, animHeight);
                }));
            }
        }

        private bool ShouldFlashHomepageTimer()
        {
            // The flash needs all of these: a meeting has started, no last song has finished, and
            // both homepage-timer options are on.
            if (_meetingStarted && !_lastSongFinished.HasValue && ApplicationOptions.Instance.TimerGeneral.HomepageTimer && ApplicationOptions.Instance.TimerGeneral.FlashHomepageTimer)
            {
                // While a talk timer runs or a song plays, the activity timestamp is moved to now.
                // The comparison only ever moves it forward.
                if ((_talkTimers is not null && _talkTimers.IsTimerRunning()) || (_songPlayer is not null && _songPlayer.PlayerStatus == PlayerStatus.PlayingSong))
                {
                    if (_lastTimeTalkTimerWasActive < DateTime.UtcNow)
                    {
                        _lastTimeTalkTimerWasActive = DateTime.UtcNow;
                    }
                }
                else
                {
                    // The flash is due only in a quiet gap after activity, longer than
                    // MTG_PREAMBLE_DURATION_SECS but under 60 s, and at least 8 s after the
                    // previous flash. Stamping the flash time here means a true result commits to
                    // flashing. For example, 45 s after the last activity and 9 s after the last
                    // flash it returns true, provided 45 exceeds the preamble constant.
                    int timeSinceLastAssigned = (int)(DateTime.UtcNow - _lastTimeTalkTimerWasActive).TotalSeconds;
                    if (timeSinceLastAssigned > MTG_PREAMBLE_DURATION_SECS && timeSinceLastAssigned < 60)
                    {
                        if ((DateTime.UtcNow - _lastTimeHomepageTimerFlash).TotalSeconds > 8.0)
                        {
                            _lastTimeHomepageTimerFlash = DateTime.UtcNow;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private void CheckInternetConnection()
        {
            // Tests at most once every 20 s, and only when TestInternet is enabled. The timestamp
            // is set before the task starts, so a slow test cannot cause overlapping tests on
            // later ticks. Task.Run keeps the network call off the timer thread.
            if (ApplicationOptions.Instance.TestInternet && (DateTime.UtcNow - _lastCheckedInternet).TotalSeconds > 20.0)
            {
                _lastCheckedInternet = DateTime.UtcNow;
                System.Threading.Tasks.Task.Run(() =>
                {
                    CheckInternet();
                });
            }
        }

        private void CheckInternet()
        {
            // Runs on a thread-pool thread. A toast appears only when the state changes.
            bool onlineNow = InternetConnectivityTester.Ok();

            // On the first result, offline shows the warning, while online only records the state,
            // since there was no earlier value. After that, online to offline warns and offline to
            // online reports that the connection is restored.
            if (!_internetOk.HasValue || onlineNow != _internetOk.Value)
            {
                if (!onlineNow)
                {
                    _toaster.ShowWarning(Properties.Resources.NO_INTERNET, null);
                }
                else if (_internetOk.HasValue)
                {
                    _toaster.ShowInfo(Properties.Resources.INTERNET_RESTORED, null);
                }

                _internetOk = onlineNow;
            }
        }

        private int GetCurrentPlayingSong()
        {
            int songNumber = 0;

            // The field is copied once, so the null check and the calls use the same instance. The
            // method returns 0 when there is no group or it is not playing.
            var gc = _currentlyPlayingControlGrp;
            if (gc is not null)
            {
                if (gc.IsPlaying)
                {
                    songNumber = gc.GetSongNumber();
                }
            }

            return songNumber;
        }

        private void InitClockServer()
        {
            _log.Debug("Initialising clock server");
            // The server object is always created, so _clockServer is never null afterwards. It is
            // started only when the clock timer server or the API is enabled.
            _clockServer = new TimerClockServer(_eventNotifier);

            if (ApplicationOptions.Instance.RemoteFunctions.EnableClockTimerServer || ApplicationOptions.Instance.RemoteSecurity.EnableApi)
            {
                // The clock option subscribes only the timer-clock request; the API option
                // subscribes all the other handlers. For example, with the API on and the clock
                // off, the server starts but has no handler for clock requests.
                if (ApplicationOptions.Instance.RemoteFunctions.EnableClockTimerServer)
                {
                    _clockServer.TimerClockServerRequest += ClockServerTimerClockServerRequest;
                }

                if (ApplicationOptions.Instance.RemoteSecurity.EnableApi)
                {
                    _clockServer.EnumerateTimersRequest += ClockServerEnumerateTimersRequest;
                    _clockServer.EnumerateSongsRequest += ClockServerEnumerateSongsRequest;
                    _clockServer.ToggleSong += ClockServerToggleSong;
                    _clockServer.SetSongNumber += ClockServerSetSongNumber;
                    _clockServer.ToggleTimer += ClockServerToggleTimer;
                    _clockServer.RingBell += ClockServerRingBell;
                    _clockServer.SystemDataRequest += ClockServerSystemDataRequest;
                    _clockServer.EnumerateMediaRequest += ClockServerEnumerateMediaRequest;
                    _clockServer.ChangeMedia += ClockServerChangeMedia;
                    _clockServer.GetThumbnailRequest += ClockServerGetThumbnailRequest;
                    _clockServer.GetMediaStatusRequest += ClockServerGetMediaStatusRequest;
                    _clockServer.ChangeMediaStatus += ClockServerChangeMediaStatus;
                    _clockServer.GetBackgroundMusicStatusRequest += ClockServerGetBackgroundMusicStatusRequest;
                    _clockServer.ControlBackgroundMusic += ClockServerControlBackgroundMusic;
                }

                _clockServer.Start();
            }
        }

        private void ClockServerControlBackgroundMusic(object sender, BackgroundMusicControlEventArgs e)
        {
            // Dispatcher.Invoke is synchronous, so ErrorCode is set before this handler returns
            // and the server reads it. The action match ignores case, so "Play" and "STOP" are
            // accepted. A start or stop that fails, or any other word, gives
            // InvalidBackgroundMusicCommand; on success ErrorCode is left as it was.
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (e.Action.Equals("play", StringComparison.OrdinalIgnoreCase))
                {
                    if (!StartPlayingBackgroundMusic())
                    {
                        e.ErrorCode = ClockServerErrorCode.InvalidBackgroundMusicCommand;
                    }
                }
                else if (e.Action.Equals("stop", StringComparison.OrdinalIgnoreCase))
                {
                    if (!FadeAndStopBackgroundMusic())
                    {
                        e.ErrorCode = ClockServerErrorCode.InvalidBackgroundMusicCommand;
                    }
                }
                else
                {
                    e.ErrorCode = ClockServerErrorCode.InvalidBackgroundMusicCommand;
                }
            }));
        }

        private void ClockServerGetBackgroundMusicStatusRequest(object sender, BackgroundMusicStatusEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Auto-stop counts as enabled for any AutoStopSecs above zero. When music is not
                // playing, the state of BtnPlayBackground separates NotPlaying from Disabled.
                // AutoStopped is reported only when music is not playing.
                e.AutoStopEnabled = ApplicationOptions.Instance.BackgroundMusic.AutoStopSecs > 0;

                if (_playingBackground)
                {
                    e.Status = BackgroundMusicStatus.Playing;
                }
                else
                {
                    e.Status = BtnPlayBackground.IsEnabled ? BackgroundMusicStatus.NotPlaying : BackgroundMusicStatus.Disabled;
                    e.AutoStopped = _autoStoppedBackgroundMusic;
                }
            }));
        }

        private void ClockServerChangeMediaStatus(object sender, MediaStatusChangeEventArgs e)
        {
            // The controller is read once into mpc, so the lambda uses the same instance that
            // passed the null check.
            var mpc = _mediaPageController;
            if (mpc is not null)
            {
                // The toast is shown once per run, on the server's thread, before marshalling.
                // _mediaApiInfoShown is shared with ClockServerChangeMedia.
                if (!_mediaApiInfoShown)
                {
                    _mediaApiInfoShown = true;
                    _toaster.ShowInfo(Properties.Resources.MEDIA_API_BEING_USED, null);
                }

                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (!_mediaPageVisited)
                    {
                        // Opens the media page first if it was never visited, before the
                        // controller acts on the request.
                        OpenMediaPage();
                    }

                    mpc.ChangeMediaStatusFromApi(e);
                }));
            }
        }

        private void ClockServerGetMediaStatusRequest(object sender, MediaStatusEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                _mediaPageController?.GetMediaStatusFromApi(e);
            }));
        }

        private void ClockServerGetThumbnailRequest(object sender, MediaThumbnailEventArgs e)
        {
            // Unlike its neighbours, this calls the controller on the raising thread without the
            // dispatcher; nothing happens when no controller exists.
            _mediaPageController?.GetThumbnailFromApi(e);
        }

        private void ClockServerChangeMedia(object sender, MediaChangeEventArgs e)
        {
            // Works like ClockServerChangeMediaStatus: a one-time toast, opening the media page if
            // it was never visited, then the change applied on the UI thread.
            var mpc = _mediaPageController;
            if (mpc is not null)
            {
                if (!_mediaApiInfoShown)
                {
                    _mediaApiInfoShown = true;
                    _toaster.ShowInfo(Properties.Resources.MEDIA_API_BEING_USED, null);
                }

                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (!_mediaPageVisited)
                    {
                        OpenMediaPage(); // Always open the media-page when media is played via the api
                    }

                    mpc.ChangeMediaFromApi(e);
                }));
            }
        }

        private void ClockServerEnumerateMediaRequest(object sender, EnumerateMediaEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                _mediaPageController?.FillEnumerationRequest(e);
            }));
        }

        private void ClockServerSystemDataRequest(object sender, ApiSystemEventArgs e)
        {
            // Filled directly on the raising thread from fields, options and Environment.
            // WorkingSet is in bytes.
            e.CongregationName = _congName;
            e.AccountName = System.Environment.UserName;
            e.WorkingSet = System.Environment.WorkingSet;

            e.MachineName = System.Environment.MachineName;
            e.SoundBoxVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();
            e.SessionId = _sessionId.ToString();

            // Available functions
            e.MediaApiEnabled = ApplicationOptions.Instance.RemoteFunctions.EnableApiMedia;
            e.TimerApiEnabled = ApplicationOptions.Instance.RemoteFunctions.EnableApiTimer;
            e.SongsApiEnabled = ApplicationOptions.Instance.RemoteFunctions.EnableApiSongs;

            // A code is reported as required whenever ApiCode is neither null nor empty.
            e.ApiCodeRequired = !string.IsNullOrEmpty(ApplicationOptions.Instance.RemoteSecurity.ApiCode);

            e.EventNotificationsEnabled = ApplicationOptions.Instance.RemoteFunctions.EnableEventNotifications;

            e.Culture.Name   = _currentCulture.Name;
            e.Culture.IsoCode2 = _currentCulture.TwoLetterISOLanguageName;
            e.Culture.IsoCode3 = _currentCulture.ThreeLetterISOLanguageName;

            e.Internet.IsChecked = ApplicationOptions.Instance.TestInternet;
            // This is nullable: it stays null until the first background internet check has
            // finished, or at all times when testing is off.
            e.Internet.Connected = _internetOk;
        }

        private void ClockServerRingBell(object sender, BellEventArgs e)
        {
            // The bell runs on the raising thread, and its result becomes the reply.
            e.Success = PlayBellInternal();
        }

        private void ClockServerToggleTimer(object sender, ToggleTimerEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                // The toast appears only on the first timer request of the run; Success is
                // whatever Toggle returns for the given index.
                if (!_shownExternalTimerToast)
                {
                    _shownExternalTimerToast = true;
                    _toaster.ShowInfo(Properties.Resources.TIMER_API_BEING_USED, null);
                }

                e.Success = _talkTimers.Toggle(e.TimerIndex);
            }));
        }

        private void ClockServerToggleSong(object sender, ToggleSongEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                // _shownExternalSongToast is shared with ClockServerSetSongNumber, so one toast
                // covers both kinds of song request.
                if (!_shownExternalSongToast)
                {
                    _shownExternalSongToast = true;
                    _toaster.ShowInfo(Properties.Resources.SONG_API_BEING_USED, null);
                }

                e.Success = _playerControls.Toggle(e.Song);
            }));
        }

        private void ClockServerSetSongNumber(object sender, SetSongEventArgs e)
        {
            // Passes both the song and the number to the player controls; their result becomes
            // Success.
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (!_shownExternalSongToast)
                {
                    _shownExternalSongToast = true;
                    _toaster.ShowInfo(Properties.Resources.SONG_API_BEING_USED, null);
                }

                e.Success = _playerControls.SetSongViaApi(e.Song, e.Number);
            }));
        }

        private void ClockServerEnumerateSongsRequest(object sender, EnumerateSongsEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                // The null-conditional call leaves the args unfilled when no player controls exist
                // yet.
                _playerControls?.FillEnumerationRequest(e);
            }));
        }

        private void ClockServerEnumerateTimersRequest(object sender, EnumerateTimersEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                _talkTimers?.FillEnumerationRequest(e);
            }));
        }

        private void ClockServerTimerClockServerRequest(object sender, TimerClockServerEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Without talk timers, or when they return null, only Mode is set, to TimeOfDay,
                // and Mins, Secs and TargetSecs are left as they were; otherwise all four are
                // copied.
                TimerClockServerEventArgs results = null;
                if (_talkTimers is not null)
                {
                    results = _talkTimers.GetClockServerData();
                }

                if (results is null)
                {
                    e.Mode = TimerClockServerMode.TimeOfDay;
                }
                else
                {
                    e.Mode = results.Mode;
                    e.Mins = results.Mins;
                    e.Secs = results.Secs;
                    e.TargetSecs = results.TargetSecs;
                }
            }));
        }

        // Maximize

        static IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // WM_GETMINMAXINFO is answered by WindowMaxHelper, and handled stops default
            // processing. Other messages leave handled false, so WPF still processes them. The
            // returned 0 applies to every message.
            switch (msg)
            {
                case 0x0024:    // WM_GETMINMAXINFO
                    WindowMaxHelper.WmGetMinMaxInfo(hwnd, lParam);
                    handled = true;
                    break;
            }

            return (IntPtr)0;
        }

        // /Maximize

        private bool HasTouchInput()
        {
            // A value above zero means the system supports at least one simultaneous touch point.
            return GetSystemMetrics(149/*SM_MAXIMUMTOUCHES*/) > 0;
        }

        private void OnSourceInitialized(object sender, EventArgs e)
        {
            _log.Debug("OnSourceInitialized");
            // Get this window's handle
            Window w = sender as Window;

            // The minimum size is given to the helper before the hook is added, so the first
            // WM_GETMINMAXINFO already sees it. MinHeight is passed first, then MinWidth, both
            // truncated to int.
            WindowMaxHelper.SetMinWindowSize((int)MinHeight, (int)MinWidth);

            if (w is not null)
            {
                // SourceInitialized is the earliest point at which the window's HWND exists, so
                // the hook is installed here.
                var handle = (new WindowInteropHelper(w)).Handle;
                var src = HwndSource.FromHwnd(handle);
                src?.AddHook(new HwndSourceHook(WindowProc));
            }
        }

        private void AddCountdownHideButton()
        {
            // Builds the button at most once. While PopupNumberGrid is visible no button is added
            // for this countdown. The version notice occupies the same PlayGrid cell, row 6 column
            // 2, so it is hidden first.
            if (_hideCountdownBtn is null && PopupNumberGrid.Visibility != Visibility.Visible)
            {
                if (_newVerCtrl is not null)
                {
                    _newVerCtrl.Visibility = Visibility.Hidden;
                }

                _hideCountdownBtn = new Button()
                {
                    Margin          = new Thickness(10, 25, 10, 10),
                    Name            = "CountdownHideBtn"
                };
                // Registering the name lets it be found by name in this window's namescope.
                RegisterName(_hideCountdownBtn.Name, _hideCountdownBtn);
                _hideCountdownBtn.Click    += HideCountdownClick;

                // The font size follows the button's own ActualHeight through FontHeightConverter
                // with parameter 0.2, so the text scales as the grid row resizes.
                var binding = new Binding("ActualHeight");
                binding.Converter          = new FontHeightConverter();
                binding.ConverterParameter = 0.2;
                binding.Mode               = BindingMode.OneWay;
                binding.RelativeSource     = RelativeSource.Self;
                _hideCountdownBtn.SetBinding(Control.FontSizeProperty, binding);

                var hideSP = new StackPanel();

                var line1  = new TextBlock()
                {
                    TextTrimming  = TextTrimming.CharacterEllipsis,
                    TextAlignment = TextAlignment.Center
                };
                // For a German culture the two resource lines swap places, so LINE2 is shown above
                // LINE1.
                line1.Text = (_currentCulture.TwoLetterISOLanguageName.Equals("de", StringComparison.OrdinalIgnoreCase) ? Properties.Resources.HIDE_COUNTDOWN_LINE2 : Properties.Resources.HIDE_COUNTDOWN_LINE1);

                var line2 = new TextBlock()
                {
                    TextTrimming  = TextTrimming.CharacterEllipsis,
                    TextAlignment = TextAlignment.Center
                };
                line2.Text = (_currentCulture.TwoLetterISOLanguageName.Equals("de", StringComparison.OrdinalIgnoreCase) ? Properties.Resources.HIDE_COUNTDOWN_LINE1 : Properties.Resources.HIDE_COUNTDOWN_LINE2);

                hideSP.Orientation = Orientation.Vertical;
                hideSP.Children.Add(line1);
                hideSP.Children.Add(line2);

                _hideCountdownBtn.Content = hideSP;

                Grid.SetRow(_hideCountdownBtn, 6);
                Grid.SetColumn(_hideCountdownBtn, 2);
                PlayGrid.Children.Add(_hideCountdownBtn);
            }
        }

        void HideCountdownClick(object sender, RoutedEventArgs e)
        {
            // Disabled at once, so a second click cannot call HideCountdown again while this
            // countdown runs.
            _hideCountdownBtn.IsEnabled = false;
            _mediaPageController.HideCountdown();
        }

        private void CheckForNewVersion()
        {
            _log.Debug("Checking for new version");
            var finder = new NewVersionFinder();
            // When the lookup gives null, nothing is shown. The UI is built through
            // Dispatcher.Invoke, so this method can run off the UI thread.
            NewVerData ver = finder.GetLatestVersion();
            if (ver is not null)
            {
                var runningVersion = new AppVersion(Assembly.GetEntryAssembly().GetName().Version.ToString());
                // The notice appears only when the published version is strictly newer than the
                // entry assembly's version.
                if (ver.Version.IsNewerThan(runningVersion))
                {
                    Dispatcher.Invoke(() =>
                    {
                        _newVerCtrl = new Border()
                        {
                            Background          = new SolidColorBrush(Colors.WhiteSmoke),
                            Padding             = new Thickness(10, 4, 10, 4),
                            CornerRadius        = new CornerRadius(4),
                            HorizontalAlignment = HorizontalAlignment.Right,
                            VerticalAlignment   = VerticalAlignment.Bottom,
                            Margin              = new Thickness(0, 0, 10, 10),
                        };
                        // Shares row 6, column 2 with the countdown hide button, which hides this
                        // notice when it appears.
                        Grid.SetRow(_newVerCtrl, 6);
                        Grid.SetColumn(_newVerCtrl, 2);
                        PlayGrid.Children.Add(_newVerCtrl);

                        var tb = new TextBlock();
                        _newVerCtrl.Child = tb;
                        var downloadLink = new System.Windows.Documents.Hyperlink(new System.Windows.Documents.Run("Download"))
                        {
                            NavigateUri = new Uri(ver.DownloadUrl),
                            Foreground  = new SolidColorBrush(Colors.Black)
                        };
                        downloadLink.RequestNavigate += DownloadLink_RequestNavigate;
                        tb.Inlines.Add(downloadLink);
                        tb.Inlines.Add(new System.Windows.Documents.Run(" new version"));
                    });
                }
            }
        }

        void DownloadLink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // The URL is started through the shell so the system's default handler opens it;
            // UseShellExecute must be true for that.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.ToString()) { UseShellExecute = true });
        }
    }
}
