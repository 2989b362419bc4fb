/*
 * Lists the media of one kind from its folder, or from the calendar folders of a date, and
 * presents the chosen entry full-screen on a borderless topmost window placed on the selected
 * monitor. It also answers remote requests to enumerate, show, stop and query that media. Button
 * clicks, folder-watcher events and the API methods all lead into Present and StopPresenting,
 * which set the four state properties; Presenting is true while any of them is not Hidden.
 * Stopping a video or image takes two steps: the stop call sets the state to Fading, and the
 * window's fade-out events later reset it to Hidden and refresh the buttons. _currentFile and
 * _currentType hold the last presented item and decide which state SetVideoState writes and which
 * notification is sent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using Dallevel.WindowsTaskbar;
using log4net;
using SoundBox.Lyrics2017;
using SoundBox2014.AppOptions;
using SoundBox2014.ClockServer;
using SoundBox2014.EventNotifications;
using SoundBox2014.FilePresentation;
using SoundBox2014.FolderManagement;
using SoundBox2014.InternetShortcut;
using SoundBox2014.POCO;
using SoundBox2014.Properties;
using SoundBox2014.SongLyrics;
using Screen = System.Windows.Forms.Screen;

namespace SoundBox2014.MediaPage
{
    /// <summary>
    /// The media tab's glue: lists the media of a kind's folder (or of a media-calendar date),
    /// presents the chosen item on the target monitor's PresentationWindow, drives slideshows, the
    /// background image, the countdown, lyrics and song videos, and answers the clock server's
    /// media API.
    /// </summary>
    public class MediaPageController
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Window _parentWindow;
        private readonly MediaPageControls _controls;
        private readonly IList<Screen> _monitors;
        private readonly int _dpiX;
        private readonly int _dpiY;
        private readonly string _congName;
        private readonly ButtonBookmarks _btnBookmarks;
        /// <summary>
        /// Every use here goes through the null-conditional operator, so a null notifier only means
        /// no notifications are sent.
        /// </summary>
        private readonly TcpNotifier _eventNotifier; // Can be null
        /// <summary>
        /// Holds per-file, per-monitor image adjustments; it is shared with every MediaListItem
        /// through a static property and handed to the image preview form.
        /// </summary>
        private readonly MediaControlFile _mediaControlFile = new MediaControlFile();
        private readonly ObservableCollection<MediaListItem> _items = new ObservableCollection<MediaListItem>();
        /// <summary>
        /// Gives clients stable ids for paths; ids come from RegisterMediaItem during enumeration
        /// and status requests, and ChangeMediaFromApi and GetThumbnailFromApi turn them back into
        /// paths.
        /// </summary>
        private readonly MediaItemMap _apiMediaMap = new MediaItemMap();
        private readonly ApiThumbCache _apiThumbCache = new ApiThumbCache();
        private readonly PdfPageCountCache _pdfPageCounts = new PdfPageCountCache();
        private readonly PresentationImageCountCache _imageCounts = new PresentationImageCountCache();
        /// <summary>
        /// Rebuilt by WatchFolders each time RefreshList replaces the list contents.
        /// </summary>
        private readonly List<FileSystemWatcher> _folderWatchers = new List<FileSystemWatcher>();
        /// <summary>
        /// Ticks every 250 ms while a video or audio file plays, to update the position shown.
        /// </summary>
        private readonly DispatcherTimer _positionTimer;
        /// <summary>
        /// Its interval is set from the options on each StartAutoSlideShow, so a changed option
        /// applies at the next start.
        /// </summary>
        private readonly DispatcherTimer _slideShowTimer;
        private TaskbarManager _taskbarManager;
        /// <summary>
        /// The screen whose taskbar is currently hidden, or null; ShowTaskbar restores exactly that
        /// one before the window moves elsewhere.
        /// </summary>
        private Screen _taskbarHiddenOn;
        private ItemTimerWindow _timerWindow;
        private string _currentFile;
        private MediaFileType _currentType;
        /// <summary>
        /// Non-null only while a slideshow folder is presented; ImageFadedOut clears it, and
        /// UpdateButtons uses it to show the slide navigation buttons.
        /// </summary>
        private ImagePresentationFolder _slideShow;
        /// <summary>
        /// Set by PlaySongVideo and cleared in VideoFadedOut; it switches the start callback,
        /// progress display and end event to song behaviour.
        /// </summary>
        private bool _playingSongVideo;
        /// <summary>
        /// Remembered so watchers created later by WatchFolders start in the current state, for
        /// example while a drag-and-drop copy has them switched off.
        /// </summary>
        private bool _folderWatchersEnabled = true;
        /// <summary>
        /// Only the date part is kept, because SetCalendar truncates the value it is given.
        /// </summary>
        private DateTime _calendarDate = DateTime.Today;

        public event EventHandler<ShowLyricsEventArgs> LyricsShowHandler;
        public event EventHandler CountdownFinishedEvent;
        public event EventHandler CountdownStartedEvent;
        public event EventHandler PresentationWindowMoved;
        public event EventHandler VideoSongStartEvent;
        public event EventHandler VideoSongEndEvent;

        public MediaPageController(Window owner, MediaPageControls controls, IList<Screen> monitors, VideoPlayerType videoPlayerType,
            SoundSystem soundSystem, int dpiX, int dpiY, string congName, ButtonBookmarks btnBookmarks, TcpNotifier eventNotifier)
        {
            _parentWindow = owner;
            _controls = controls;
            // A null monitor list falls back to all screens, so combo indices always map onto some
            // list.
            _monitors = monitors ?? Screen.AllScreens;
            _dpiX = dpiX;
            _dpiY = dpiY;
            _congName = congName;
            _btnBookmarks = btnBookmarks;
            _eventNotifier = eventNotifier;
            // Static, so every MediaListItem reads adjustments from this controller's file;
            // creating another controller would replace it.
            MediaListItem.MediaControlFile = _mediaControlFile;

            // No border, no resizing, black fill, always on top, absent from the taskbar and not
            // taking focus when shown, so the operator's window keeps control while the window
            // covers the target monitor.
            PresentationWindow = new PresentationWindow(congName, videoPlayerType, eventNotifier)
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                Background = Brushes.Black,
                Topmost = true,
                ShowInTaskbar = false,
                ShowActivated = false
            };
            PresentationWindow.InitVideoControl();
            // With scrubbing off the window is told to disable seeking, and ShowProgress shows the
            // plain bar instead of the slider.
            if (!ApplicationOptions.Instance.Videos.VideoScrubbing)
            {
                PresentationWindow.DisableScrubbing();
            }
            PresentationWindow.VideoOpenedHandler += VideoOpened;
            // A video that plays to its end goes through the same fade-out path as a manual stop.
            PresentationWindow.VideoEndedHandler += (s, e) => StopVideo();
            PresentationWindow.VideoFailedHandler += VideoFailed;
            PresentationWindow.VideoFadedOutHandler += VideoFadedOut;
            PresentationWindow.ImageFadedOutHandler += ImageFadedOut;
            PresentationWindow.LyricsShowHandler += (s, e) => LyricsShowHandler?.Invoke(this, e);
            PresentationWindow.CountdownStarted += (s, e) => CountdownStartedEvent?.Invoke(this, e);
            PresentationWindow.CountdownFinished += (s, e) => CountdownFinishedEvent?.Invoke(this, e);
            // If the window is moved, it is placed back over the target monitor's bounds.
            PresentationWindow.WindowMoved += (s, e) => PlacePresentationWindow();

            _positionTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
            _positionTimer.Tick += (s, e) => ShowVideoPosition();
            _slideShowTimer = new DispatcherTimer();
            // NextSlide returns false once the slideshow is black or nothing is shown, and that
            // stops the automatic advance.
            _slideShowTimer.Tick += (s, e) => { if (!NextSlide()) StopAutoSlideShow(); };

            // Runs before ChangePage so the list is bound to _items before the first fill touches
            // the controls.
            WireControls();
            ChangePage(MediaPlayBackType.Video);
        }

        #region State

        public PresentationWindow PresentationWindow { get; }

        public Window ParentWindow => _parentWindow;

        public MediaPageMediaState VideoState { get; private set; }
        public MediaPageMediaState MediaState { get; private set; }
        public MediaPageMediaState BrowserState { get; private set; }
        public MediaPageMediaState AudioState { get; private set; }

        public MediaPlayBackType CurrentPage { get; private set; }

        public bool MediaCalendarActive { get; private set; }

        /// <summary>
        /// The calendar folder of the date shown (created when missing); dropped files go there.
        /// </summary>
        public string CurrentMediaCalendarFolder => FolderManager.GetDefinitiveMediaCalendarFolderForDate(_congName, _calendarDate);

        /// <summary>
        /// True while any of the four media kinds is Showing, Paused or Fading; a fading item still
        /// counts as presenting.
        /// </summary>
        private bool Presenting => VideoState != MediaPageMediaState.Hidden || MediaState != MediaPageMediaState.Hidden ||
                                   BrowserState != MediaPageMediaState.Hidden || AudioState != MediaPageMediaState.Hidden;

        /// <summary>
        /// The monitor chosen in the combo; index 0 of the combo is "none".
        /// </summary>
        private Screen TargetScreen
        {
            get
            {
                // With two monitors, index 1 gives _monitors[0] and index 2 gives _monitors[1];
                // index 0, -1 or 3 gives null.
                var index = _controls.TargetMonitor.SelectedIndex;
                return index > 0 && index <= _monitors.Count ? _monitors[index - 1] : null;
            }
        }

        #endregion

        #region Controls

        private void WireControls()
        {
            _controls.MediaItemsList.ItemsSource = _items;
            _controls.MediaItemsList.SelectionChanged += (s, e) => UpdateButtons();
            // A double click presents only while idle; stopping is left to the play/stop button.
            _controls.MediaItemsList.MouseDoubleClick += (s, e) => { if (!Presenting) PresentSelected(); };
            _controls.VideosToggle.Click += (s, e) => ChangePage(MediaPlayBackType.Video);
            _controls.WebsitesToggle.Click += (s, e) => ChangePage(MediaPlayBackType.Website);
            _controls.FilesToggle.Click += (s, e) => ChangePage(MediaPlayBackType.File);
            // The same button plays the selection or stops whatever is presented.
            _controls.Button1.Click += (s, e) => { if (Presenting) StopPresenting(); else PresentSelected(); };
            _controls.Button2.Click += (s, e) => ControlButtonClicked();
            _controls.FolderButton.Click += (s, e) => OpenFolder();
            _controls.FolderButton.Visibility = ApplicationOptions.Instance.MediaGeneral.ShowFolderButton ? Visibility.Visible : Visibility.Collapsed;
            _controls.TargetMonitor.SelectionChanged += (s, e) => TargetMonitorChanged();
            _controls.TimerTargetMonitor.SelectionChanged += (s, e) => UpdateSharingMonitor();
            _controls.CalendarBtn.Visibility = ApplicationOptions.Instance.MediaGeneral.ShowMediaCalendarBtn ? Visibility.Visible : Visibility.Collapsed;
            // The button's checked state after the click decides whether the calendar turns on or
            // off; the date shown is kept.
            _controls.CalendarBtn.Click += (s, e) => SetCalendar(_controls.CalendarBtn.IsChecked == true, _calendarDate);
            _controls.CalPrevBtn.Click += (s, e) => SetCalendar(true, _calendarDate.AddDays(-1));
            _controls.CalNextBtn.Click += (s, e) => SetCalendar(true, _calendarDate.AddDays(1));
            _controls.NavNext.Click += (s, e) => NextSlide();
            _controls.NavPrev.Click += (s, e) => PreviousSlide();
            _controls.AutoRun.Click += (s, e) => { if (_slideShowTimer.IsEnabled) StopAutoSlideShow(); else StartAutoSlideShow(); };
            // Seeks only when the thumb is released, not on every intermediate value while
            // dragging.
            _controls.ProgressSlider.AddHandler(Thumb.DragCompletedEvent,
                new DragCompletedEventHandler((s, e) => PresentationWindow.SeekInVideo(_controls.ProgressSlider.Value)));
            _controls.Button1.Content = Resources.MEDIA_PLAY;
            _controls.Button2.Visibility = Visibility.Hidden;
            _controls.HideLabels();
            ShowProgress(false);
        }

        public void FillVideoTargetMonitorCombo()
        {
            var combo = _controls.TargetMonitor;
            combo.Items.Clear();
            combo.Items.Add(Resources.MEDIA_NO_MONITOR);
            foreach (var screen in _monitors)
            {
                // Entries follow the "none" entry in monitor order; for example a device named
                // \\.\DISPLAY2 at 1920x1080 appears as "DISPLAY2 (1920x1080)".
                combo.Items.Add(string.Format("{0} ({1}x{2})", screen.DeviceName.TrimStart('\\', '.'), screen.Bounds.Width, screen.Bounds.Height));
            }
            // A stored index beyond the current entries, for example after a monitor is removed,
            // falls back to "none".
            var index = ApplicationOptions.Instance.MediaGeneral.VideoMonitorIndex;
            // Selecting raises SelectionChanged, which places the presentation window.
            combo.SelectedIndex = index < combo.Items.Count ? index : 0;
        }

        private void TargetMonitorChanged()
        {
            // Clearing the combo's items raises SelectionChanged with index -1, which is ignored.
            if (_controls.TargetMonitor.SelectedIndex < 0)
            {
                return;
            }
            // Anything presented is stopped before the window moves away from the monitor it is
            // on.
            if (Presenting)
            {
                StopPresenting();
            }
            // The choice is saved so FillVideoTargetMonitorCombo restores it next time.
            ApplicationOptions.Instance.MediaGeneral.VideoMonitorIndex = _controls.TargetMonitor.SelectedIndex;
            MediaListItem.TargetMonitor = TargetScreen;
            PlacePresentationWindow();
            UpdateButtons();
        }

        /// <summary>
        /// Shows the presentation window full-screen on the target monitor (hidden when there is
        /// none), with the taskbar of that monitor removed while the RemoveTaskbar option is on.
        /// </summary>
        private void PlacePresentationWindow()
        {
            var screen = TargetScreen;
            // Restores any taskbar hidden earlier first, so switching monitors, or switching to
            // none, never leaves the old monitor without its taskbar.
            ShowTaskbar();
            if (screen == null)
            {
                PresentationWindow.Hide();
            }
            else
            {
                // Screen bounds are converted with the DPI of each axis before being used as
                // window coordinates.
                PresentationWindow.Left = Utils.AdjustYForDpi(screen.Bounds.Left, _dpiX);
                PresentationWindow.Top = Utils.AdjustYForDpi(screen.Bounds.Top, _dpiY);
                PresentationWindow.Width = Utils.AdjustYForDpi(screen.Bounds.Width, _dpiX);
                PresentationWindow.Height = Utils.AdjustYForDpi(screen.Bounds.Height, _dpiY);
                PresentationWindow.Show();
                if (ApplicationOptions.Instance.MediaGeneral.RemoveTaskBar)
                {
                    _taskbarManager ??= new TaskbarManager();
                    _taskbarManager.HideTaskbar(screen);
                    _taskbarHiddenOn = screen;
                }
                // Showing the window can take activation, so the operator's window is activated
                // again.
                _parentWindow.Activate();
            }
            // Rechecked here because the target monitor may now match the timer window's monitor.
            UpdateSharingMonitor();
            PresentationWindowMoved?.Invoke(this, EventArgs.Empty);
        }

        private void ShowTaskbar()
        {
            if (_taskbarHiddenOn != null)
            {
                // Only a taskbar this controller hid is restored, so calling this when nothing is
                // hidden does nothing.
                _taskbarManager.ShowTaskbar(_taskbarHiddenOn);
                _taskbarHiddenOn = null;
            }
        }

        /// <summary>
        /// The timer combo lists the same monitors after its own "none" entry.
        /// </summary>
        private bool TimerSharesMonitor => _controls.TargetMonitor.SelectedIndex > 0 &&
                                           _controls.TimerTargetMonitor.SelectedIndex == _controls.TargetMonitor.SelectedIndex;

        private void UpdateSharingMonitor()
        {
            // The window is told whether the timer window is on the same monitor.
            PresentationWindow.SharingMonitor = TimerSharesMonitor;
        }

        public void SetTimerWindow(ItemTimerWindow timerWindow)
        {
            _timerWindow = timerWindow;
        }

        private void UpdateTimerWindow()
        {
            // Media is mirrored on the timer window only while an image or slideshow is up, the
            // ImagesOnTimer option is on, and the timer is not already on the presentation
            // monitor.
            var show = MediaState != MediaPageMediaState.Hidden && ApplicationOptions.Instance.Images.ImagesOnTimer && !TimerSharesMonitor;
            _timerWindow?.ShowMediaOnTimerWindow(this, show);
        }

        private void UpdateButtons()
        {
            var presenting = Presenting;
            _controls.Button1.Content = presenting ? Resources.MEDIA_STOP : Resources.MEDIA_PLAY;
            // Play needs both a target monitor and a selected item, while Stop is always available
            // while presenting.
            _controls.Button1.IsEnabled = presenting || (TargetScreen != null && _controls.MediaItemsList.SelectedItem != null);
            _controls.MediaItemsList.IsEnabled = !presenting;
            foreach (var toggle in new[] { _controls.VideosToggle, _controls.WebsitesToggle, _controls.FilesToggle })
            {
                toggle.LockToggle = true;
                toggle.IsEnabled = !presenting;
            }
            // When LockMediaTarget is on and a real monitor is stored, the monitor combo stays
            // disabled even while idle.
            _controls.TargetMonitor.IsEnabled = !presenting && !(ApplicationOptions.Instance.MediaGeneral.LockMediaTarget
                                                               && ApplicationOptions.Instance.MediaGeneral.VideoMonitorIndex > 0);

            // Button2 serves two roles: Adjust for a presented image, and Pause or Resume for
            // video or audio.
            var video = VideoState != MediaPageMediaState.Hidden || AudioState != MediaPageMediaState.Hidden;
            var image = MediaState != MediaPageMediaState.Hidden && _currentType == MediaFileType.Image;
            _controls.Button2.Visibility = video || image ? Visibility.Visible : Visibility.Hidden;
            _controls.Button2.Content = image ? Resources.MEDIA_ADJUST
                : VideoState == MediaPageMediaState.Paused || AudioState == MediaPageMediaState.Paused ? Resources.MEDIA_RESUME : Resources.MEDIA_PAUSE;

            // The slide controls show only while a slideshow is up, including while it fades out.
            var slideShow = _slideShow != null && MediaState != MediaPageMediaState.Hidden ? Visibility.Visible : Visibility.Hidden;
            _controls.NavNext.Visibility = _controls.NavPrev.Visibility = _controls.AutoRun.Visibility = slideShow;
            _btnBookmarks?.Media(presenting);
        }

        private void ControlButtonClicked()
        {
            // The image case is tested first because the same button adjusts images but pauses or
            // resumes video.
            if (MediaState != MediaPageMediaState.Hidden && _currentType == MediaFileType.Image)
            {
                ShowImagePreview();
            }
            else if (VideoState == MediaPageMediaState.Showing || AudioState == MediaPageMediaState.Showing)
            {
                // Pausing moves the state from Showing to Paused; the next click resumes through
                // the branch below.
                PresentationWindow.PauseVideo();
                SetVideoState(MediaPageMediaState.Paused);
                _eventNotifier?.NotifyPauseVideo();
            }
            else if (VideoState == MediaPageMediaState.Paused || AudioState == MediaPageMediaState.Paused)
            {
                PresentationWindow.PlayVideo(null);
                SetVideoState(MediaPageMediaState.Showing);
                _eventNotifier?.NotifyRestartVideo();
            }
        }

        private void ShowImagePreview()
        {
            var target = TargetScreen;
            // The form gets the target monitor and the monitor holding the operator's window,
            // found from its window handle.
            var form = new ImagePreviewForm(target, Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(_parentWindow).Handle),
                _mediaControlFile, true, _dpiX, _dpiY) { ImageFile = _currentFile, Owner = _parentWindow };
            // Adjustments made in the modal dialog are applied to the presentation window as they
            // arrive.
            form.AdjustImageEvent += (s, e) => PresentationWindow.AdjustImage(e.Adjustments, true);
            form.ShowDialog();
        }

        private void OpenFolder()
        {
            var folder = MediaCalendarActive ? CurrentMediaCalendarFolder : GetPageFolder(CurrentPage);
            // The path is quoted so folders with spaces reach Explorer as one argument.
            Process.Start(new ProcessStartInfo("explorer.exe", "\"" + folder + "\"") { UseShellExecute = true });
        }

        #endregion

        #region Listing

        public void ChangePage(MediaPlayBackType page)
        {
            CurrentPage = page;
            // The three toggles act as a group: only the one for the page is checked.
            _controls.VideosToggle.IsChecked = page == MediaPlayBackType.Video;
            _controls.WebsitesToggle.IsChecked = page == MediaPlayBackType.Website;
            _controls.FilesToggle.IsChecked = page == MediaPlayBackType.File;
            RefreshList();
        }

        private void SetCalendar(bool active, DateTime date)
        {
            MediaCalendarActive = active;
            // Truncated to midnight so the date matches calendar folders and steps by whole days.
            _calendarDate = date.Date;
            _controls.CalendarBtn.IsChecked = active;
            _controls.CalPanel.Visibility = active ? Visibility.Visible : Visibility.Collapsed;
            // "D" gives the long date pattern of the current culture.
            _controls.CalDateStr.Text = _calendarDate.ToString("D");
            RefreshList();
        }

        private string GetPageFolder(MediaPlayBackType page)
        {
            switch (page)
            {
                case MediaPlayBackType.Website:
                    return FolderManager.GetWebsitesFolder(_congName);
                case MediaPlayBackType.File:
                    return FolderManager.GetMediaFileFolder(_congName);
                default:
                    // Video and any other page value use the videos folder.
                    return FolderManager.GetVideoFolder(_congName);
            }
        }

        private IEnumerable<string> GetListedFolders()
        {
            // In calendar mode every folder the calendar gives for the date is listed; otherwise
            // only the page's own folder.
            return MediaCalendarActive
                ? FolderManager.GetMediaCalendarFoldersForDate(_congName, _calendarDate)
                : new[] { GetPageFolder(CurrentPage) };
        }

        private void RefreshList()
        {
            var folders = GetListedFolders().ToList();
            var items = GetMediaPaths(folders, CurrentPage).Select(CreateListItem).ToList();
            // When the new items match the current ones pair by pair, nothing is rebuilt, so
            // repeated watcher events keep the selection, scroll position and watchers.
            if (_items.Count == items.Count && _items.Zip(items, (a, b) => a.IsIdentical(b)).All(same => same))
            {
                return;
            }
            // The selection is remembered by path and restored after the rebuild; it becomes null
            // if that file is gone.
            var selected = (_controls.MediaItemsList.SelectedItem as MediaListItem)?.FullPath;
            _items.Clear();
            foreach (var item in items)
            {
                _items.Add(item);
            }
            _controls.MediaItemsList.SelectedItem = _items.FirstOrDefault(i => i.FullPath == selected);
            // Watchers follow the folders just listed, so a change of page or date watches the new
            // folders.
            WatchFolders(folders);
            UpdateButtons();
        }

        /// <summary>
        /// What a page lists from its folders, sorted by title: videos and audio on the video page,
        /// .url files on the web page, images, PDFs and folders holding images (slideshows) on the
        /// file page.
        /// </summary>
        internal static List<string> GetMediaPaths(IEnumerable<string> folders, MediaPlayBackType page)
        {
            var paths = new List<string>();
            // Folders that do not exist are skipped instead of failing.
            foreach (var folder in folders.Where(Directory.Exists))
            {
                // Types with no page get null from GetPage, which never equals a page, so unknown
                // files are never listed.
                paths.AddRange(Directory.EnumerateFiles(folder).Where(f => GetPage(GetMediaFileType(f)) == page));
                if (page == MediaPlayBackType.File)
                {
                    // Only the file page lists subfolders, and only those that hold at least one
                    // image.
                    paths.AddRange(Directory.EnumerateDirectories(folder).Where(d => ImagePresentationFolder.GetAllImages(d).Any()));
                }
            }
            // Sorted by the names as stored, so listing codes order the items even when they are
            // stripped from the titles shown.
            paths.Sort((a, b) => MediaListingCode.CompareMediaItems(Path.GetFileName(a), Path.GetFileName(b)));
            return paths;
        }

        internal static MediaFileType GetMediaFileType(string path)
        {
            if (Directory.Exists(path))
            {
                // Checked before the extension so a folder with a dot in its name is still a
                // slideshow.
                return MediaFileType.Slideshow;
            }
            var ext = Path.GetExtension(path);
            if (string.IsNullOrEmpty(ext))
            {
                return MediaFileType.Unknown;
            }
            bool Has(string[] exts) => exts.Contains(ext, StringComparer.OrdinalIgnoreCase);
            // Checked before the video list, so .mp3 is Audio even if that list also includes it.
            if (ext.Equals(".mp3", StringComparison.OrdinalIgnoreCase))
                return MediaFileType.Audio;
            // Extensions match ignoring case, so "Clip.MP4" matches ".mp4"; when an extension is
            // in more than one list, the first match in this order wins.
            if (Has(MediaPlayBackFiles.GetSupportedVideoExtensions()))
                return MediaFileType.Video;
            if (Has(MediaPlayBackFiles.GetSupportedWebsiteExtensions()))
                return MediaFileType.Url;
            if (Has(MediaPlayBackFiles.GetSupportedImageFileExtensions()))
                return MediaFileType.Image;
            if (Has(MediaPlayBackFiles.GetSupportedMediaFileExtensions()))
                return MediaFileType.Pdf;
            return MediaFileType.Unknown;
        }

        /// <summary>
        /// The nullable result keeps unsupported types out of every page.
        /// </summary>
        private static MediaPlayBackType? GetPage(MediaFileType type)
        {
            switch (type)
            {
                case MediaFileType.Video:
                case MediaFileType.Audio:
                    return MediaPlayBackType.Video;
                case MediaFileType.Url:
                    return MediaPlayBackType.Website;
                case MediaFileType.Image:
                case MediaFileType.Pdf:
                case MediaFileType.Slideshow:
                    return MediaPlayBackType.File;
                default:
                    return null;
            }
        }

        internal static MediaTab GetMediaTab(MediaPlayBackType page)
        {
            // Video maps to Videos, Website to Web, and File or any other value to Images.
            return page == MediaPlayBackType.Video ? MediaTab.Videos : page == MediaPlayBackType.Website ? MediaTab.Web : MediaTab.Images;
        }

        /// <summary>
        /// The name shown for a file or folder: its name without extension, without the listing
        /// code when StripListingNos is on.
        /// </summary>
        internal static string GetTitle(string path)
        {
            // A folder keeps its whole name, because text after a dot in a folder name is not an
            // extension.
            var name = Directory.Exists(path) ? Path.GetFileName(path) : Path.GetFileNameWithoutExtension(path);
            return ApplicationOptions.Instance.MediaGeneral.StripListingNos ? MediaListingCode.StripListingCode(name) : name;
        }

        private MediaListItem CreateListItem(string path)
        {
            var type = GetMediaFileType(path);
            // The subtitle is the type name, with a count for documents and slideshows, for
            // example "Pdf (12)" or "Slideshow (30)".
            var subtitle = type.ToString();
            if (type == MediaFileType.Pdf)
                subtitle += " (" + _pdfPageCounts.GetPageCount(path) + ")";
            else if (type == MediaFileType.Slideshow)
                subtitle += " (" + _imageCounts.GetImageCount(path) + ")";
            return new MediaListItem { Name = GetTitle(path), Subtitle = subtitle, FullPath = path };
        }

        private void WatchFolders(IEnumerable<string> folders)
        {
            foreach (var watcher in _folderWatchers)
            {
                // Old watchers are disposed so folders no longer listed stop raising events.
                watcher.Dispose();
            }
            _folderWatchers.Clear();
            foreach (var folder in folders.Where(Directory.Exists))
            {
                // Subfolders are watched too, so adding or removing images in a slideshow folder
                // refreshes its count.
                var watcher = new FileSystemWatcher(folder) { IncludeSubdirectories = true };
                // Only Created, Deleted and Renamed are handled; edits to an existing file do not
                // refresh the list.
                FileSystemEventHandler changed = (s, e) => FolderChanged();
                watcher.Created += changed;
                watcher.Deleted += changed;
                watcher.Renamed += (s, e) => FolderChanged();
                watcher.EnableRaisingEvents = _folderWatchersEnabled;
                _folderWatchers.Add(watcher);
            }
        }

        private void FolderChanged()
        {
            // Watcher events arrive off the UI thread, so the refresh is queued on the window's
            // dispatcher; each event queues its own refresh, and the identity check in RefreshList
            // keeps repeats cheap.
            _parentWindow.Dispatcher.BeginInvoke(new Action(RefreshList));
        }

        /// <summary>
        /// Drag and drop turns the watchers off while copying and on again (with a refresh) after.
        /// </summary>
        public void EnableFolderWatchers(bool enable)
        {
            _folderWatchersEnabled = enable;
            foreach (var watcher in _folderWatchers)
            {
                watcher.EnableRaisingEvents = enable;
            }
            // Turning the watchers back on refreshes once, to pick up everything copied while they
            // were off.
            if (enable)
            {
                RefreshList();
            }
        }

        #endregion

        #region Presenting

        private void PresentSelected()
        {
            if (_controls.MediaItemsList.SelectedItem is MediaListItem item)
            {
                Present(item.FullPath, null);
            }
        }

        private void Present(string path, int? slideIndex)
        {
            // Without a target monitor nothing is presented and no state changes.
            if (TargetScreen == null)
            {
                return;
            }
            // Set before the switch, because SetVideoState and the fade-out handlers decide
            // between audio and video from _currentType.
            _currentFile = path;
            _currentType = GetMediaFileType(path);
            _controls.HideLabels();
            _controls.Label1.Text = GetTitle(path);
            _controls.Label1.Visibility = Visibility.Visible;
            switch (_currentType)
            {
                case MediaFileType.Video:
                case MediaFileType.Audio:
                    PlayVideo(path);
                    break;
                case MediaFileType.Url:
                case MediaFileType.Pdf:
                    // A PDF is a document for the browser, not an image; its page count shows beside its title.
                    if (_currentType == MediaFileType.Pdf)
                    {
                        _controls.Label2.Text = CreateListItem(path).Subtitle;
                        _controls.Label2.Visibility = Visibility.Visible;
                    }
                    PresentationWindow.SwitchToBrowser();
                    // A PDF path becomes a file URI through Uri.AbsoluteUri; a .url file is opened
                    // through InternetShortcutManaged and its Url is used.
                    PresentationWindow.BrowserNavigate(_currentType == MediaFileType.Pdf ? new Uri(path).AbsoluteUri : new InternetShortcutManaged(path).Url.ToString());
                    BrowserState = MediaPageMediaState.Showing;
                    _eventNotifier?.NotifyOpenBrowser();
                    break;
                case MediaFileType.Slideshow:
                    _slideShow = new ImagePresentationFolder(path);
                    // An index from the API starts the slideshow at that image; otherwise
                    // GetNextImage gives the first one.
                    var first = slideIndex.HasValue ? _slideShow.SetImage(slideIndex.Value) : _slideShow.GetNextImage();
                    // Slideshows use the slideshow fade-in option, and single images use the image
                    // option.
                    ShowImage(first, ApplicationOptions.Instance.SlideShows.FadeIn);
                    _eventNotifier?.NotifyStartSlideShow();
                    break;
                default:
                    // Single images, and any type not handled above, are shown as an image.
                    ShowImage(path, ApplicationOptions.Instance.Images.ImageFadeIn);
                    _eventNotifier?.NotifyShowImage();
                    break;
            }
            UpdateButtons();
            UpdateTimerWindow();
        }

        private void PlayVideo(string path)
        {
            PresentationWindow.SwitchToVideo();
            PresentationWindow.VideoTitle = GetTitle(path);
            // The state is Showing before the file is assigned; playback itself starts in
            // VideoOpened, wired to the window's VideoOpenedHandler.
            SetVideoState(MediaPageMediaState.Showing);
            PresentationWindow.VideoFile = path;
        }

        private void SetVideoState(MediaPageMediaState state)
        {
            // Only one of the two properties changes, chosen by the current type, so audio and
            // video never both read Showing from one call.
            if (_currentType == MediaFileType.Audio)
                AudioState = state;
            else
                VideoState = state;
            UpdateButtons();
        }

        private void ShowImage(string file, bool fadeIn)
        {
            PresentationWindow.SwitchToImage();
            PresentationWindow.ShowImage(file, GetAdjustments(file), fadeIn, null);
            MediaState = MediaPageMediaState.Showing;
        }

        private ImageFileAdjustments GetAdjustments(string file)
        {
            // Adjustments are per file and per monitor device name; with no file or no target
            // monitor none are applied.
            return file == null || TargetScreen == null ? null : _mediaControlFile.GetFileAdjustments(file, TargetScreen.DeviceName);
        }

        private void VideoOpened(object sender, RoutedEventArgs e)
        {
            var duration = PresentationWindow.GetVideoDuration();
            // When the duration is unknown, the maximum and total-time label keep their old
            // values.
            if (duration.HasTimeSpan)
            {
                // Both maxima are in milliseconds, matching the positions ShowVideoPosition
                // reports and SeekInVideo receives.
                _controls.ProgressBar.Maximum = _controls.ProgressSlider.Maximum = duration.TimeSpan.TotalMilliseconds;
                // For example, 65 minutes 30 seconds shows as "01:05:30".
                _controls.Label2.Text = duration.TimeSpan.ToString(@"hh\:mm\:ss");
                _controls.Label2.Visibility = _controls.Label3.Visibility = Visibility.Visible;
            }
            PresentationWindow.PlayVideo((s, args) =>
            {
                // The callback raises the song start event for song videos, records a timing start
                // for plain videos and records nothing for audio.
                if (_playingSongVideo)
                {
                    VideoSongStartEvent?.Invoke(this, EventArgs.Empty);
                }
                else if (_currentType == MediaFileType.Video)
                {
                    // A song's video is timed as the song; other videos go to the timing report's videos.
                    LocalDataStore.LocalDataStore.InsertVideoStart(GetTitle(_currentFile));
                }
            }, fadeBackground: true, adjustPosForSongVideo: _playingSongVideo);
            if (_currentType == MediaFileType.Audio)
                _eventNotifier?.NotifyStartAudio();
            else
                _eventNotifier?.NotifyStartVideo();
            // Song videos get no progress control; other videos show the slider or bar.
            ShowProgress(!_playingSongVideo);
            _positionTimer.Start();
        }

        private void VideoFailed(object sender, Exception e)
        {
            // After logging, a failed video goes through the same cleanup as a finished fade, so
            // the state returns to Hidden.
            _log.Error("Video failed", e);
            VideoFadedOut(sender, EventArgs.Empty);
        }

        private void StopVideo()
        {
            // Does nothing when neither video nor audio is active, so the end event and a manual
            // stop can both call it.
            if (VideoState != MediaPageMediaState.Hidden || AudioState != MediaPageMediaState.Hidden)
            {
                // The state stays Fading until the window raises VideoFadedOutHandler, which runs
                // VideoFadedOut.
                SetVideoState(MediaPageMediaState.Fading);
                PresentationWindow.FadeAndStopVideo();
            }
        }

        private void VideoFadedOut(object sender, EventArgs e)
        {
            _positionTimer.Stop();
            PresentationWindow.UnloadVideoFile();
            // Ends the video InsertVideoStart began; with none running it records nothing.
            LocalDataStore.LocalDataStore.InsertVideoStop();
            if (_currentType == MediaFileType.Audio)
                _eventNotifier?.NotifyStopAudio();
            else
                _eventNotifier?.NotifyStopVideo();
            // Both are reset because only one of them was active and the type cannot be relied on
            // after a song video.
            VideoState = AudioState = MediaPageMediaState.Hidden;
            ShowProgress(false);
            _controls.HideLabels();
            UpdateButtons();
            if (_playingSongVideo)
            {
                // The flag is cleared before the end event, so a handler that starts another song
                // video through PlaySongVideo sets it again.
                _playingSongVideo = false;
                VideoSongEndEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        private void ImageFadedOut(object sender, EventArgs e)
        {
            // Runs after both single images and slideshows fade; clearing _slideShow hides the
            // slide controls.
            MediaState = MediaPageMediaState.Hidden;
            _slideShow = null;
            _controls.HideLabels();
            UpdateButtons();
            UpdateTimerWindow();
        }

        private void ShowVideoPosition()
        {
            // Called every 250 ms by _positionTimer while media plays.
            _controls.SetVideoPosition(PresentationWindow.MillisecondsFromStartOfVideo());
            _controls.Label3.Visibility = Visibility.Visible;
        }

        private void ShowProgress(bool show)
        {
            var scrub = ApplicationOptions.Instance.Videos.VideoScrubbing;
            // Exactly one of slider and bar shows when show is true, chosen by the scrubbing
            // option; both hide when it is false.
            _controls.ProgressSlider.Visibility = show && scrub ? Visibility.Visible : Visibility.Hidden;
            _controls.ProgressBar.Visibility = show && !scrub ? Visibility.Visible : Visibility.Hidden;
        }

        private void StopPresenting()
        {
            // The automatic advance stops first, so a tick cannot move a slideshow that is fading
            // out.
            StopAutoSlideShow();
            StopVideo();
            if (BrowserState != MediaPageMediaState.Hidden)
            {
                PresentationWindow.BrowserClose();
                BrowserState = MediaPageMediaState.Hidden;
                _eventNotifier?.NotifyCloseBrowser();
                _controls.HideLabels();
            }
            // Only a Showing image is closed; one already Fading is not closed again.
            if (MediaState == MediaPageMediaState.Showing)
            {
                var slideShow = _slideShow != null;
                MediaState = MediaPageMediaState.Fading;
                // The fade-out duration comes from the slideshow or image options, according to
                // what is shown.
                PresentationWindow.MediaFileClose(slideShow ? ApplicationOptions.Instance.SlideShows.FadeOut : ApplicationOptions.Instance.Images.ImageFadeOut);
                if (slideShow)
                    _eventNotifier?.NotifyStopSlideShow();
                else
                    _eventNotifier?.NotifyHideImage();
            }
            UpdateButtons();
        }

        /// <summary>
        /// The next image; after the last one the slideshow goes to black (false is returned once
        /// it is black).
        /// </summary>
        private bool NextSlide()
        {
            // Returns false with no slideshow, nothing shown, or the screen already black.
            if (_slideShow == null || MediaState == MediaPageMediaState.Hidden || PresentationWindow.IsSlideShowTransitionedToBlack)
            {
                return false;
            }
            var next = _slideShow.GetNextImage();
            // With three images and the third showing, the next tick finds no image, fades to
            // black and returns true; the tick after that returns false at the check above, which
            // stops the timer.
            if (next == null)
            {
                PresentationWindow.TransitionImageToBlack(ApplicationOptions.Instance.SlideShows.FadeOut, ApplicationOptions.Instance.SlideShows.FadeIn);
            }
            else
            {
                PresentationWindow.TransitionImage(next, GetAdjustments(next), ApplicationOptions.Instance.SlideShows.FadeOut, ApplicationOptions.Instance.SlideShows.FadeIn, null);
            }
            return true;
        }

        private bool PreviousSlide()
        {
            if (_slideShow == null || MediaState == MediaPageMediaState.Hidden)
            {
                return false;
            }
            // From black, the current image, the last one, comes back instead of stepping back
            // past it.
            var image = PresentationWindow.IsSlideShowTransitionedToBlack ? _slideShow.GetCurrentImage() : _slideShow.GetPreviousImage();
            // A null image at the start of the slideshow leaves the screen as it is and reports
            // false.
            if (image == null)
            {
                return false;
            }
            PresentationWindow.TransitionImage(image, GetAdjustments(image), ApplicationOptions.Instance.SlideShows.FadeOut, ApplicationOptions.Instance.SlideShows.FadeIn, null);
            return true;
        }

        private void StartAutoSlideShow()
        {
            // Ignored when no slideshow is presented, so no timer runs without one.
            if (_slideShow != null)
            {
                _slideShowTimer.Interval = TimeSpan.FromSeconds(ApplicationOptions.Instance.SlideShows.TransitionSecs);
                _slideShowTimer.Start();
                _eventNotifier?.NotifyRestartSlideShow();
            }
        }

        private void StopAutoSlideShow()
        {
            // The pause notification is sent only when the timer was actually running, so repeated
            // stops send it once.
            if (_slideShowTimer.IsEnabled)
            {
                _slideShowTimer.Stop();
                _eventNotifier?.NotifyPauseSlideShow();
            }
        }

        #endregion

        #region Songs, lyrics, countdown, background

        public void PlaySongVideo(string file)
        {
            // The flag is set before PlayVideo, so VideoOpened and VideoFadedOut treat this file
            // as a song video.
            _playingSongVideo = true;
            _currentFile = file;
            // Forcing Video makes SetVideoState write VideoState, whatever the file's extension.
            _currentType = MediaFileType.Video;
            PlayVideo(file);
        }

        public void StopSongVideo()
        {
            // Only a song video is stopped here, so a video presented from the list keeps playing.
            if (_playingSongVideo)
            {
                StopVideo();
            }
        }

        public Duration GetVideoDuration()
        {
            return PresentationWindow.GetVideoDuration();
        }

        public void NotifyOfSongStart(SongStopWatch stopWatch)
        {
            PresentationWindow.NotifyOfSongStart(stopWatch);
        }

        public void Show2017Lyrics(SongLyricFile lyric)
        {
            // Lyrics need a target monitor and show only while no media is presented.
            if (TargetScreen != null && !Presenting)
            {
                PresentationWindow.Show2017Lyrics(lyric);
            }
        }

        public void ShowLyrics(IEnumerable<string> lyrics, DateTime startUtc, int songLengthMs, int introSecs, int fudgeSecs, LyricControlDataSong lyricControlData)
        {
            if (TargetScreen != null && !Presenting)
            {
                PresentationWindow.ShowLyrics(lyrics, startUtc, songLengthMs, introSecs, fudgeSecs, lyricControlData);
            }
        }

        public void HideLyrics(bool scrollingLyrics)
        {
            // Hiding is unconditional, so lyrics shown earlier are removed even if presenting
            // started since.
            PresentationWindow.HideLyrics(false, scrollingLyrics, null);
        }

        public void ShowCountdown(int secsElapsed)
        {
            var options = ApplicationOptions.Instance.CountdownTimer;
            // The countdown needs the option enabled, a target monitor and no media presented.
            if (options.EnableCountdown && TargetScreen != null && !Presenting)
            {
                PresentationWindow.ShowCountdown(options.CountdownMinutes, secsElapsed, options.ShowCountdownDial, options.CountdownTheme, options.CountdownSize);
            }
        }

        public void HideCountdown()
        {
            PresentationWindow.HideCountdown();
        }

        public void ShowBackgroundImageAtStartOfBackgroundMusic()
        {
            // The flag is set even while presenting; the fade-in happens only when nothing covers
            // the window.
            PresentationWindow.BackgroundImageActive = true;
            if (!Presenting)
            {
                PresentationWindow.FadeBackgroundImageIn();
            }
        }

        public void HideBackgroundImageAtEndOfBackgroundMusic()
        {
            PresentationWindow.BackgroundImageActive = false;
            PresentationWindow.FadeBackgroundImageOut();
        }

        public void AppClosing()
        {
            // Timers stop first so no tick runs against a closing window.
            _positionTimer.Stop();
            _slideShowTimer.Stop();
            // Turning the watchers off does not refresh, so no list rebuild runs during shutdown.
            EnableFolderWatchers(false);
            // Restores any hidden taskbar before the window closes.
            ShowTaskbar();
            PresentationWindow.Close();
        }

        #endregion

        #region Media API

        /// <summary>
        /// Lists the media of the current page (one item when the request names a key).
        /// </summary>
        public void FillEnumerationRequest(EnumerateMediaEventArgs e)
        {
            // Enumerates the list as currently shown, so calendar mode and the current page decide
            // what a client sees.
            FillEnumeration(e, _items.Select(i => i.FullPath), GetMediaTab(CurrentPage), _apiMediaMap, GetTitle);
        }

        internal static void FillEnumeration(EnumerateMediaEventArgs e, IEnumerable<string> paths, MediaTab tab, MediaItemMap map,
            Func<string, string> getTitle)
        {
            foreach (var path in paths)
            {
                // Each path is registered even when a key filters it out, so every listed item has
                // an id.
                var item = map.RegisterMediaItem(path, tab, GetMediaFileType(path));
                if (string.IsNullOrEmpty(e.OptionalMediaItemKey) || e.OptionalMediaItemKey == item.Id)
                {
                    e.Add(new MediaInfo { Id = item.Id, Title = getTitle(path), Type = item.FileType.ToString() });
                }
            }
            // A key that matched nothing is reported as MediaNotFound; an empty list without a key
            // is not an error.
            if (!string.IsNullOrEmpty(e.OptionalMediaItemKey) && e.Count() == 0)
            {
                e.ErrorCode = ClockServerErrorCode.MediaNotFound;
            }
            e.Sort();
        }

        public void GetMediaStatusFromApi(MediaStatusEventArgs e)
        {
            // The first state that is not Hidden, in the order video, audio, image, browser,
            // becomes the status text.
            var state = new[] { VideoState, AudioState, MediaState, BrowserState }.FirstOrDefault(s => s != MediaPageMediaState.Hidden);
            e.Status = state.ToString();
            if (state == MediaPageMediaState.Hidden || _currentFile == null)
            {
                return;
            }
            // The tab comes from the type's own page, falling back to CurrentPage for a type with
            // no page.
            var item = _apiMediaMap.RegisterMediaItem(_currentFile, GetMediaTab(GetPage(_currentType) ?? CurrentPage), _currentType);
            e.Id = item.Id;
            e.Title = GetTitle(_currentFile);
            e.Type = _currentType.ToString();
            if (_slideShow != null)
            {
                // For a slideshow, the current index and the id of the current image are reported;
                // the image is registered so its id can be used later.
                e.SlideIndex = _slideShow.CurrentImageIndex;
                var image = _slideShow.GetCurrentImage();
                e.SlideId = image == null ? null : _apiMediaMap.RegisterMediaItem(image, MediaTab.Images, MediaFileType.Image).Id;
            }
            if (VideoState != MediaPageMediaState.Hidden || AudioState != MediaPageMediaState.Hidden)
            {
                var duration = GetVideoDuration();
                // Duration is in milliseconds, or null when the player cannot tell it yet.
                e.Duration = duration.HasTimeSpan ? (int)duration.TimeSpan.TotalMilliseconds : (int?)null;
                e.Position = (int)PresentationWindow.MillisecondsFromStartOfVideo();
            }
        }

        /// <summary>
        /// Actions on what is presented: stop, pause, resume, next, previous, auto.
        /// </summary>
        public void ChangeMediaStatusFromApi(MediaStatusChangeEventArgs e)
        {
            // Actions are trimmed and lower-cased, so " Pause " matches; a null action becomes
            // null and is rejected as invalid.
            var action = e.Action?.Trim().ToLowerInvariant();
            var video = VideoState != MediaPageMediaState.Hidden || AudioState != MediaPageMediaState.Hidden;
            e.ErrorCode = CheckStatusAction(action, Presenting, video, _slideShow != null);
            if (e.ErrorCode == ClockServerErrorCode.Success)
            {
                switch (action)
                {
                    case "stop":
                        StopPresenting();
                        break;
                    case "pause":
                    case "resume":
                        // Acts only when the request differs from the current state: "pause" while
                        // Showing and "resume" while Paused press Button2, while "pause" while
                        // Paused changes nothing and still reports Success.
                        if ((action == "pause") == (VideoState == MediaPageMediaState.Showing || AudioState == MediaPageMediaState.Showing))
                            ControlButtonClicked();
                        break;
                    case "next":
                        // "next" after the slideshow is already black reports SlideShowEnd.
                        if (!NextSlide())
                            e.ErrorCode = ClockServerErrorCode.SlideShowEnd;
                        break;
                    case "previous":
                        if (!PreviousSlide())
                            e.ErrorCode = ClockServerErrorCode.SlideShowEnd;
                        break;
                    case "auto":
                        StartAutoSlideShow();
                        break;
                }
            }
            // The reply always carries the status after the action, even when the action was
            // refused.
            var status = new MediaStatusEventArgs();
            GetMediaStatusFromApi(status);
            e.StatusAfterChange = status;
        }

        internal static ClockServerErrorCode CheckStatusAction(string action, bool presenting, bool video, bool slideShow)
        {
            switch (action)
            {
                case "stop":
                    return presenting ? ClockServerErrorCode.Success : ClockServerErrorCode.InvalidMediaCommand;
                case "pause":
                case "resume":
                    return video ? ClockServerErrorCode.Success : ClockServerErrorCode.InvalidMediaCommand;
                case "next":
                case "previous":
                case "auto":
                    // Slide actions need something presented, and it must be a slideshow;
                    // otherwise NotSlideshow is returned.
                    return !presenting ? ClockServerErrorCode.InvalidMediaCommand
                        : slideShow ? ClockServerErrorCode.Success : ClockServerErrorCode.NotSlideshow;
                default:
                    return ClockServerErrorCode.InvalidMediaCommand;
            }
        }

        /// <summary>
        /// Shows ("show", "play") or stops ("hide", "stop") the item an enumeration gave the id of.
        /// </summary>
        public void ChangeMediaFromApi(MediaChangeEventArgs e)
        {
            var path = _apiMediaMap.GetPath(e.Id);
            var action = e.Action?.Trim().ToLowerInvariant();
            // The id of what is presented now, reported back when a show request conflicts with
            // it.
            var current = _currentFile == null ? null : _apiMediaMap.GetItemFromPath(_currentFile)?.Id;
            if (path == null)
            {
                e.ErrorCode = ClockServerErrorCode.MediaNotFound;
            }
            else if (TargetScreen == null)
            {
                e.ErrorCode = ClockServerErrorCode.NoMediaTargetDisplay;
            }
            else if (action == "show" || action == "play")
            {
                // Showing a different item while something is presented is refused as busy;
                // showing the item already presented changes nothing and is not an error.
                if (Presenting && path != _currentFile)
                {
                    e.ErrorCode = ClockServerErrorCode.MediaBusy;
                    e.ConflictingMediaId = current;
                }
                else if (!Presenting)
                {
                    var slideIndex = e.SlideIndex;
                    // A slide id is resolved to its position in the folder; when it is not found,
                    // the numeric SlideIndex from the request is kept.
                    if (!string.IsNullOrEmpty(e.SlideId) && GetMediaFileType(path) == MediaFileType.Slideshow)
                    {
                        var index = new ImagePresentationFolder(path).GetIndex(_apiMediaMap.GetPath(e.SlideId));
                        slideIndex = index >= 0 ? index : slideIndex;
                    }
                    // Switches to the item's page and selects it, so the list and buttons match
                    // what the API started.
                    ChangePageFor(path);
                    Present(path, slideIndex);
                }
            }
            else if ((action == "hide" || action == "stop") && Presenting && path == _currentFile)
            {
                StopPresenting();
            }
            else
            {
                e.ErrorCode = ClockServerErrorCode.InvalidMediaCommand;
            }
        }

        private void ChangePageFor(string path)
        {
            var page = GetPage(GetMediaFileType(path));
            // The page is changed only when it differs, which avoids an extra list refresh.
            if (page.HasValue && page != CurrentPage)
            {
                ChangePage(page.Value);
            }
            // Selects the item if the refreshed list contains it, otherwise clears the selection.
            _controls.MediaItemsList.SelectedItem = _items.FirstOrDefault(i => i.FullPath == path);
        }

        /// <summary>
        /// Runs on the server's thread: images, slideshows (first image) and videos (their JPEG
        /// thumbnail) have thumbnails.
        /// </summary>
        public void GetThumbnailFromApi(MediaThumbnailEventArgs e)
        {
            var path = _apiMediaMap.GetPath(e.MediaItemId);
            string image = null;
            // An unknown id becomes Unknown, and like documents, websites and audio it gets no
            // thumbnail, leaving ImageData unset.
            switch (path == null ? MediaFileType.Unknown : GetMediaFileType(path))
            {
                case MediaFileType.Image:
                    image = path;
                    break;
                case MediaFileType.Slideshow:
                    image = ImagePresentationFolder.GetAllImages(path).FirstOrDefault();
                    break;
                case MediaFileType.Video:
                    image = VideoThumbs.GetVideoThumbnailFile(path, true);
                    break;
            }
            if (image != null)
            {
                // The cache gets the id, source image, requested size and format, and its result
                // is returned to the client.
                e.ImageData = _apiThumbCache.Get(e.MediaItemId, image, e.Size, e.ThumbnailFormat);
            }
        }

        #endregion
    }
}
