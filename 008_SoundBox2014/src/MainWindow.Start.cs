using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Interop;
using log4net;
using SoundBox.Lyrics2017;
using SoundBox2014.AppOptions;
using SoundBox2014.ClockServer;
using SoundBox2014.EventNotifications;
using SoundBox2014.FolderManagement;
using SoundBox2014.MediaPage;
using SoundBox2014.SongAndLyricInstallation.Models;
using SoundBox2014.SongLyrics;
using SoundBox2014.SongPlayback;
using Screen = System.Windows.Forms.Screen;

namespace SoundBox2014
{
    /// <summary>
    /// The window's start-up: its state, and the constructor that runs the init methods in the
    /// order their data needs.
    /// </summary>
    public partial class MainWindow
    {
        #region Constants

        /// <summary>
        /// Seconds the chairman may talk between parts before the home-page timer flashes (the
        /// Misc3 timer defaults to the same span).
        /// </summary>
        private const int MTG_PREAMBLE_DURATION_SECS = 30;

        private const int SECS_IN_10 = 10;
        private const int SECS_IN_MINUTE = 60;
        private const int SECS_IN_HALFHOUR = 1800;
        private const int SECS_IN_HOUR = 3600;

        /// <summary>
        /// The time-of-day tick; the counsel display and talk timing change it for a while.
        /// </summary>
        private const double TIME_OF_DAY_INTERVAL_MS = 1000;

        /// <summary>
        /// How often the housekeeping purge is considered; it runs at most every 10 hours.
        /// </summary>
        private const double HOUSEKEEPING_INTERVAL_MS = 60 * 1000;

        #endregion

        #region Fields

        private static readonly ILog _log;
        // Read by App after the constructor: a start-up the user or a fault ended.
        internal static bool _abortedStartUp;

        private DateTime _appStartTime;
        private Guid _sessionId;
        private CultureInfo _currentCulture;
        private int _dpiX;
        private int _dpiY;
        private string _congName;
        private SongTypeInstalled _songTypeToBeUsed;

        private Toaster _toaster;
        private ButtonBookmarks _btnBookmarks;
        private TcpNotifier _eventNotifier;
        private TimerClockServer _clockServer;
        private SongData _songData;
        private SoundSystem _soundSystem;
        private SongPlayer _songPlayer;
        private Mp3Recorder _recorder;
        private CancellationTokenSource _recordingCancellationTokenSource;
        private VuDisplay _vuDisplay;
        private SongPlayerCtrlGroups _playerControls;
        private SongPlayerCtrlGroup _currentlyPlayingControlGrp;
        private TalkTimers _talkTimers;
        private HomePageTimer _homePageTimer;
        private ItemTimerWindow _platformTimerWindow;
        private MediaPageController _mediaPageController;
        private RemovableMediaCtrls _removableMediaCtrls;
        private Screen[] _monitors;
        private VideoPlayerType _videoPlayerType;
        private LyricControlData _lyricControlData;
        private SongStopWatch _songStopwatch;

        private System.Timers.Timer _timeOfDayTimer;
        private System.Timers.Timer _housekeepingTimer;
        private uint _previousExecutionState;

        private TimeSpan? _meetingStartTimeFromCmdLine;
        private DateTime _lastPurgedFiles;
        private DateTime _lastCheckedInternet;
        private DateTime _lastTimeHomepageTimerFlash;
        private DateTime _lastTimeTalkTimerWasActive;
        private DateTime? _lastSongFinished;
        private DateTime? _recentlyEndedStudentTalkTimer;
        private bool? _internetOk;
        private int _songNumberToDisplayOnTimerMonitor;
        private int _ticksLastUpdatedRecordedFiles;
        private int _ticksLastUpdatedRecordingTime;

        private readonly object _backgroundMusicLocker = new object();
        private bool _playingBackground;
        private bool _shouldStopBackground;
        private bool _autoStoppedBackgroundMusic;
        private bool _automatedMode;
        private bool _recording;
        private bool _newTrackTransition;
        private bool _closingApp;
        private bool _completedCountdown;
        private bool _isTimingATalk;
        private bool _meetingStarted;
        private bool _notifiedLyricsOfSongStart;
        private bool _storingMtgTimings;
        private bool _mediaApiInfoShown;
        private bool _mediaPageVisited;
        private bool _shownExternalSongToast;
        private bool _shownExternalTimerToast;

        private Button _hideCountdownBtn;
        private System.Windows.Controls.Border _newVerCtrl;

        private System.Windows.Point _anchorPoint;
        private bool _inDrag;

        #endregion

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Each step needs what the ones before it set up: the options before everything, the
        /// toaster before the song data, the congregation before the data store and the media
        /// page, the sound system before the options' driver lists, and the bookmarks, notifier
        /// and meeting start before the talk timers. A step that ends the start sets
        /// _abortedStartUp and returns; App then shuts down without showing the window.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            _appStartTime = DateTime.UtcNow;
            _sessionId = Guid.NewGuid();
            _currentCulture = Thread.CurrentThread.CurrentUICulture;
            _lastPurgedFiles = DateTime.MinValue;

            GetDpiSettings();

            try
            {
                HandleSettingsFile();
            }
            catch (Exception ex)
            {
                // A corrupt settings file has been deleted or reset; the next start uses defaults.
                AbortStartUp(ex);
                return;
            }

            WPFTouchScreenHack();
            CheckBrowserEmulationMode();

            _toaster = new Toaster(this);

            if (!SelectTheCong())
            {
                _abortedStartUp = true;
                return;
            }

            LocalDataStore.LocalDataStore.Init(Path.Combine(FolderManager.GetDataStoreFolder(_congName), "LocalData.db"));

            if (!CheckSongAvailability())
            {
                _abortedStartUp = true;
                return;
            }

            InitSongData(_songTypeToBeUsed);

            try
            {
                InitSound();
            }
            catch (Exception ex)
            {
                // No playback device, or none that initialises.
                AbortStartUp(ex);
                return;
            }

            _vuDisplay = new VuDisplay(VolumeImage);

            SetOptions();

            _btnBookmarks = new ButtonBookmarks(this, BookmarkMusicBtn, BookmarkRecordBtn, BookmarkCopyBtn,
                BookmarkOptionsBtn, BookmarkTimerBtn, BookmarkMediaBtn);

            if (ApplicationOptions.Instance.RemoteFunctions.EnableEventNotifications)
            {
                _eventNotifier = new TcpNotifier();
                _eventNotifier.Start();
            }

            _meetingStartTimeFromCmdLine = IsWeekend()
                ? CommandLineParser.Instance.GetWeekendStart()
                : CommandLineParser.Instance.GetMidweekStart();

            InitTalkTimers();
            CreateCtrlGroups();

            _monitors = Screen.AllScreens;
            InitPlatformTimerWindow();
            // The WPF MediaElement plays videos; no setting chooses the hosted Windows Media Player.
            _videoPlayerType = VideoPlayerType.MediaFoundation;
            InitMediaPage();

            InitRemovableMediaCtrls();
            _removableMediaCtrls.Active = true;

            InitClockServer();
            if (ApplicationOptions.Instance.RemoteSecurity.EnableUdp)
            {
                new UdpHandler().Start();
            }

            DisableOptions();
            DisplayTitle();
            HideTabHeaders();
            ClearLabels();

            PreventHybernation();

            _timeOfDayTimer = new System.Timers.Timer(TIME_OF_DAY_INTERVAL_MS) { AutoReset = false };
            _timeOfDayTimer.Elapsed += TimeOfDayTimerElapsed;
            _timeOfDayTimer.Start();

            _housekeepingTimer = new System.Timers.Timer(HOUSEKEEPING_INTERVAL_MS) { AutoReset = false };
            _housekeepingTimer.Elapsed += HousekeepingTimerFire;
            _housekeepingTimer.Start();

            // These reach the network or the disk and marshal their UI work through the Dispatcher;
            // the page view is sent only while the analytics option is on.
            Task.Run(AutoFillSongsAndTimers);
            Task.Run(CheckForNewVersion);
            Task.Run(() => new GaAnalytics().Log());
        }

        private void AbortStartUp(Exception ex)
        {
            _abortedStartUp = true;
            SoundBoxEventLog.WriteEventLogError(ex.ToString());
            // No owner: this window has not been shown.
            SimpleMessageBox.ShowError(null, ex.Message);
        }

        /// <summary>
        /// Called at start-up and on every time-of-day tick: creates the platform timer window
        /// once, shows it on the monitor chosen in the timer tab (TimerMonitorIndex 0 = none,
        /// i = the i-th monitor) and hides it when none is chosen.
        /// </summary>
        private void InitPlatformTimerWindow()
        {
            if (_platformTimerWindow == null)
            {
                _platformTimerWindow = new ItemTimerWindow(this);
                _platformTimerWindow.WindowMovedByWindowsEvent += PlatformTimerWindowMoved;
            }

            int index = ApplicationOptions.Instance.TimerWindow.TimerMonitorIndex;
            if (index > 0 && index <= _monitors.Length)
            {
                if (!_platformTimerWindow.IsVisible)
                {
                    Screen target = _monitors[index - 1];
                    var bounds = target.Bounds;
                    _platformTimerWindow.Left = bounds.Left * 96.0 / _dpiX;
                    _platformTimerWindow.Top = bounds.Top * 96.0 / _dpiY;
                    _platformTimerWindow.Width = bounds.Width * 96.0 / _dpiX;
                    _platformTimerWindow.Height = bounds.Height * 96.0 / _dpiY;

                    Screen mine = Screen.FromHandle(new WindowInteropHelper(this).Handle);
                    _platformTimerWindow.SharingMonitor = mine.DeviceName == target.DeviceName;
                    _platformTimerWindow.Show();
                }
            }
            else if (_platformTimerWindow.IsVisible)
            {
                _platformTimerWindow.Hide();
            }
        }

        /// <summary>
        /// Windows moved the timer window (a display was removed or rearranged) and it hid
        /// itself: no monitor is chosen until the user picks one again.
        /// </summary>
        private void PlatformTimerWindowMoved(object sender, EventArgs e)
        {
            ApplicationOptions.Instance.TimerWindow.TimerMonitorIndex = 0;
            TargetTimerMonitorCombo.SelectedIndex = 0;
        }
    }
}
