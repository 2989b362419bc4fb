/*
 * Shows one of three displays on a dark window and switches between them with fades: the time of
 * day with an optional song caption, a mm:ss countdown for a timed item with lights, clock or
 * progress bar below it, or a bar that empties over 75 seconds. SpecifyContent is the entry point;
 * before a fade it sets _transitioning, and the fade-in completion callback sets _content and
 * clears the flag, so most calls that arrive mid-fade are dropped or only refresh values.
 * _timingState remembers which colour state was last painted, so colours and flashes change only
 * when the state changes. Separately, the timer can shrink into a bordered cell while a media
 * panel fills the grid, and the window hides itself and raises an event when it is moved after
 * loading.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using log4net;
using SoundBox2014.AppOptions;
using SoundBox2014.MediaPage;

namespace SoundBox2014
{
    /// <summary>
    /// Interaction logic for ItemTimerWindow.xaml
    /// </summary>
    public partial class ItemTimerWindow : Window
    {
        /// <summary>
        /// Shared class logger; GetTranslationOfSong writes caught exceptions to it.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Last state whose colours were applied; SpecifyContent resets it to Nothing when entering
        /// Timer so the next ShowExistingTalkTimer repaints for e.State.
        /// </summary>
        private volatile TimingState _timingState;
        /// <summary>
        /// What is fully on screen; set inside fade completion callbacks, except StudentCounsel,
        /// which sets it at once.
        /// </summary>
        private volatile TimerWindowContent _content;
        private readonly Window _mainWindow;
        private bool _sharingMonitor;
        /// <summary>
        /// True from the start of a fade-out until the matching fade completes; blocks a second
        /// transition from starting over the first.
        /// </summary>
        private volatile bool _transitioning;
        /// <summary>
        /// Stays false until Loaded, so position changes during the window's initial placement do
        /// not hide it.
        /// </summary>
        private bool _checkWindowLocation;
        /// <summary>
        /// Whether the media layout is active; makes repeated show or hide calls no-ops and cancels
        /// the delayed DataContext assignment if hidden in time.
        /// </summary>
        private bool _showingMedia;
        /// <summary>
        /// Cached caption format string with a {0} placeholder; reloaded while null or empty.
        /// </summary>
        private string _translationOfSong;

        public static Color TimerGreenColor
        {
            get { return Colors.LimeGreen; }
        }

        public static Color TimerYellowColor
        {
            get
            {
                return Colors.Yellow;
            }
        }

        public static Color TimerRedColor
        {
            get
            {
                return Colors.Red;
            }
        }

        /// <summary>
        /// Paints the Safe look up front (green lit, amber and red desaturated with gray outlines),
        /// then collapses everything so nothing shows until a fade-in makes controls visible.
        /// </summary>
        public ItemTimerWindow(Window mw)
        {
            InitializeComponent();

            TimerGrid.Background = new SolidColorBrush(Colors.Black);

            _mainWindow = mw;

            LblDisplay.Foreground = new SolidColorBrush(TimerGreenColor);
            GreenLight.Fill = new SolidColorBrush(TimerGreenColor);
            RedLight.Fill = new SolidColorBrush(Utils.Desaturate(TimerRedColor));
            AmberLight.Fill = new SolidColorBrush(Utils.Desaturate(TimerYellowColor));
            GreenLight.Stroke = new SolidColorBrush(Colors.DarkGreen);
            RedLight.Stroke = new SolidColorBrush(Colors.Gray);
            AmberLight.Stroke = new SolidColorBrush(Colors.Gray);

            LblSongNumberOrTimeOfDay.Foreground = new SolidColorBrush(Colors.Goldenrod);

            HideAllControls();
        }

        private void HideAllControls()
        {
            LblDisplay.Visibility = Visibility.Collapsed;
            GreenLight.Visibility = Visibility.Collapsed;
            RedLight.Visibility = Visibility.Collapsed;
            AmberLight.Visibility = Visibility.Collapsed;
            LblSongNumberOrTimeOfDay.Visibility = Visibility.Collapsed;
            TimerProgress.Visibility = Visibility.Collapsed;
            TimerProgressRect.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// When false the caption label and mouse pointer are hidden; when true the arrow pointer
        /// returns and the label fades in.
        /// </summary>
        public bool SharingMonitor
        {
            get { return _sharingMonitor; }
            set
            {
                _sharingMonitor = value;
                if (value == false)
                {
                    LblSoundBox.Visibility = Visibility.Collapsed;
                    Cursor = Cursors.None;
                }
                else
                {
                    Cursor = Cursors.Arrow;
                    LblSoundBox.Visibility = Visibility.Visible;
                    Animations.FadeIn(this, LblSoundBox);
                }
            }
        }
        
        /// <summary>
        /// Ignored while the window is hidden. Repeating the current content refreshes values
        /// without fading. optionalSongNumber 0 means no song caption; counselElapsedMs is used
        /// only for StudentCounsel.
        /// </summary>
        public void SpecifyContent(TimerWindowContent content, ItemTimerEventArgs e, int optionalSongNumber = 0, int counselElapsedMs = 0)
        {
            if (IsVisible == false) return;

            switch (content)
            {
                case TimerWindowContent.Nothing:

                    // _content changes only once the fade-out finishes, so further Nothing calls
                    // during that fade do nothing.
                    if (_content != TimerWindowContent.Nothing && _transitioning == false)
                    {
                        _transitioning = true;

                        FadeOutDisplay(delegate
                            {
                                _content = TimerWindowContent.Nothing;
                                _transitioning = false;
                            });
                    }
                    break;

                case TimerWindowContent.TimeOfDay:
                    if (_content != TimerWindowContent.TimeOfDay)
                    {
                        if (_transitioning == false)
                        {
                            _transitioning = true;
                            
                            FadeOutDisplay(delegate
                                {
                                    // Text and colours are changed while everything is faded out,
                                    // so the swap is not seen.
                                    LblDisplay.Content = DateTime.Now.ToShortTimeString();
                                    LblDisplay.Foreground = new SolidColorBrush(Colors.WhiteSmoke);

                                    if (ApplicationOptions.Instance.TimerWindow.DisplayNextSong)
                                    {
                                        LblSongNumberOrTimeOfDay.Content = GetSongCaption(optionalSongNumber);
                                    }
                                    LblSongNumberOrTimeOfDay.Foreground = new SolidColorBrush(Colors.Goldenrod);

                                    FadeInDisplay(TimerWindowContent.TimeOfDay, delegate
                                        {
                                            _content = TimerWindowContent.TimeOfDay;
                                            _transitioning = false;
                                        });
                                });

                        }
                    }
                    else
                    {
                        // Same content already shown: refresh the clock and caption in place, so
                        // per-tick calls cause no flicker.
                        LblDisplay.Content = DateTime.Now.ToShortTimeString();

                        if (ApplicationOptions.Instance.TimerWindow.DisplayNextSong)
                        {
                            LblSongNumberOrTimeOfDay.Content = GetSongCaption(optionalSongNumber);
                        }
                    }
                    break;

                case TimerWindowContent.StudentCounsel:

                    // Unlike the other cases, this neither fades out the current display nor
                    // checks or sets _transitioning.
                    if (_content != TimerWindowContent.StudentCounsel)
                    {
                        _content = TimerWindowContent.StudentCounsel;

                        // The progress bar is faded in here only when it is not already
                        // showing (collapsed, or faded out with the previous content).
                        if (TimerProgress.Visibility != Visibility.Visible || TimerProgress.Opacity == 0)
                        {
                            FadeInProgressBar();
                        }
                    }
                    // The bar value is updated on every call, including the one that switches
                    // content.
                    ShowStudentCounselProgressBar(counselElapsedMs);
                    
                    break;

                case TimerWindowContent.Timer:

                    // If there is a different content on the window, change it
                    if (_content != TimerWindowContent.Timer)
                    {
                        if (_transitioning == false)
                        {
                            _transitioning = true;
                            // Nothing differs from any real e.State, so ShowExistingTalkTimer
                            // inside the callback always repaints colours, and FadeInTimer then
                            // sees a real state.
                            _timingState = TimingState.Nothing;
                            
                            FadeOutDisplay(delegate
                                {
                                    LblSongNumberOrTimeOfDay.Foreground = new SolidColorBrush(Colors.WhiteSmoke);
                                    // Countdown, colours and lights are set while faded out,
                                    // before FadeInDisplay makes them visible.
                                    ShowExistingTalkTimer(e);

                                    FadeInDisplay(TimerWindowContent.Timer, delegate
                                        {
                                            _content = TimerWindowContent.Timer;
                                            _transitioning = false;
                                        });
                                });
                        }
                        else
                        {
                            // While a fade runs, ticks update the countdown only if a real state
                            // is already recorded; between the reset above and the fade-out
                            // callback it is Nothing, so the tick is skipped.
                            if (_timingState != TimingState.Nothing)
                            {
                                ShowExistingTalkTimer(e);
                            }
                        }
                    }
                    else
                    {
                        ShowExistingTalkTimer(e);
                    }
                    break;
            }
        }

        /// <summary>
        /// Visibility must be set first because the fade only animates opacity of elements that can
        /// render.
        /// </summary>
        private void FadeInProgressBar()
        {
            TimerProgress.Visibility = Visibility.Visible;
            TimerProgressRect.Visibility = Visibility.Visible;

            Animations.QuickFadeIn(this, new FrameworkElement[] {TimerProgress, TimerProgressRect});
        }

        private void FadeOutProgressBar()
        {
            // Already transparent bars are left alone so no animation restarts from zero.
            if (TimerProgress.Opacity > 0)
            {
                Animations.QuickFadeOut(this, new FrameworkElement[] { TimerProgress, TimerProgressRect });
            }
        }

        private void ShowStudentCounselProgressBar(int msElapsed)
        {
            // Percent of 75 s left. Example: 30,000 ms elapsed gives (75000 − 30000) × 100 / 75000
            // = 60; 0 ms gives 100; past 75 s the value goes negative and is clamped to 0 below.
            var progress = (((75*1000) - msElapsed)*100)/(75*1000d); // total duration is 75 seconds
            TimerProgress.Value = progress < 0 ? 0 : progress;
        }

        /// <summary>
        /// Returns the cached format filled with the number, e.g. "Song {0}" and 12 give "Song 12";
        /// number 0 gives an empty string.
        /// </summary>
        private string GetSongCaption(int optionalSongNumber)
        {
            if (string.IsNullOrEmpty(_translationOfSong))
            {
                _translationOfSong = GetTranslationOfSong();
            }

            if (optionalSongNumber != 0)
            {
                return string.Format(_translationOfSong, optionalSongNumber);
            }

            return string.Empty;
        }

        /// <summary>
        /// Chooses the caption format for the media language. Same culture as the UI, a missing
        /// satellite assembly, an empty SONG entry or any exception all fall back to the
        /// application's own SONG resource; an English media culture gets a fixed English format.
        /// </summary>
        private string GetTranslationOfSong()
        {
            try
            {
                var mediaCulture = MediaCulture.CurrentMediaCulture;
                var currentCulture = Thread.CurrentThread.CurrentUICulture;

                if (!mediaCulture.Equals(currentCulture)) // if the media culture differs from the UI culture
                {
                    if (Utils.EnglishCulture(mediaCulture)) // if a language-neutral/English resources is being output
                    {
                        return "Song {0}";
                    }
                    
                    // The satellite assembly is looked for in a subfolder of the base directory
                    // named by the media culture's two-letter ISO language code.
                    var mediaResourcesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, mediaCulture.TwoLetterISOLanguageName, "SoundBox2014.resources.dll");
                    if (File.Exists(mediaResourcesPath))
                    {
                        var sbResources = Assembly.LoadFrom(mediaResourcesPath);
                        // The resource base name also ends with that two-letter code, so the
                        // assembly's embedded resource name must match it.
                        var resourceManager = new ResourceManager("SoundBox2014.Properties.Resources." + mediaCulture.TwoLetterISOLanguageName, sbResources);

                        var translationOfSongNumber = resourceManager.GetString("SONG");

                        if(!string.IsNullOrEmpty(translationOfSongNumber))
                        {
                            return translationOfSongNumber;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged, not rethrown, and the default format below is returned.
                _log.Error(ex);
            }

            return Properties.Resources.SONG;
        }

        /// <summary>
        /// Colour and light changes happen only when e.State differs from _timingState, so each
        /// FlashIn plays once per state change; the countdown, lower clock and progress bar refresh
        /// on every call.
        /// </summary>
        private void ShowExistingTalkTimer(ItemTimerEventArgs e)
        {
            if (_timingState != e.State)
            {
                _timingState = e.State;

                switch (_timingState)
                {
                    case TimingState.Safe:
                        LblDisplay.Foreground = new SolidColorBrush(TimerGreenColor);
                        // Lights are repainted only in LightsOn mode; in other modes just the
                        // countdown colour changes.
                        if (ApplicationOptions.Instance.TimerWindow.TimerLowerPanelModeValue == TimerLowerPanelMode.LightsOn)
                        {
                            GreenLight.Fill = new SolidColorBrush(TimerGreenColor);
                            GreenLight.Stroke = new SolidColorBrush(Colors.DarkGreen);

                            RedLight.Fill = new SolidColorBrush(Utils.Desaturate(TimerRedColor));
                            AmberLight.Fill = new SolidColorBrush(Utils.Desaturate(TimerYellowColor));
                            RedLight.Stroke = new SolidColorBrush(Colors.Gray);
                            AmberLight.Stroke = new SolidColorBrush(Colors.Gray);
                        }
                        break;
                    case TimingState.Overtime:
                        LblDisplay.Foreground = new SolidColorBrush(TimerRedColor);
                        if (ApplicationOptions.Instance.TimerWindow.TimerLowerPanelModeValue == TimerLowerPanelMode.LightsOn)
                        {
                            Animations.FlashIn(this, RedLight);

                            RedLight.Fill = new SolidColorBrush(TimerRedColor);
                            RedLight.Stroke = new SolidColorBrush(Colors.DarkRed);

                            AmberLight.Fill = new SolidColorBrush(Utils.Desaturate(TimerYellowColor));
                            GreenLight.Fill = new SolidColorBrush(Utils.Desaturate(TimerGreenColor));
                            GreenLight.Stroke = new SolidColorBrush(Colors.Gray);
                            AmberLight.Stroke = new SolidColorBrush(Colors.Gray);
                        }
                        break;
                    case TimingState.DangerZone:
                        LblDisplay.Foreground = new SolidColorBrush(TimerYellowColor);
                        if (ApplicationOptions.Instance.TimerWindow.TimerLowerPanelModeValue == TimerLowerPanelMode.LightsOn)
                        {
                            Animations.FlashIn(this, AmberLight);
                            AmberLight.Fill = new SolidColorBrush(TimerYellowColor);
                            AmberLight.Stroke = new SolidColorBrush(Colors.Gold);

                            GreenLight.Fill = new SolidColorBrush(Utils.Desaturate(TimerGreenColor));
                            RedLight.Fill = new SolidColorBrush(Utils.Desaturate(TimerRedColor));
                            RedLight.Stroke = new SolidColorBrush(Colors.Gray);
                            GreenLight.Stroke = new SolidColorBrush(Colors.Gray);
                        }
                        break;

                }
            }

            // Negative once the item runs over; Math.Abs shows the overrun in the same form.
            // Example: 5:00 duration, 6:30 elapsed gives −1:30, TotalMinutes −1.5 → 1, Seconds −30
            // → 30, so "01:30". TotalMinutes is not capped, so 65 minutes shows as "65:…".
            var countdown = (e.ItemDuration - e.ElapsedTime);
            LblDisplay.Content = string.Format("{0:D2}:{1:D2}", (int)Math.Abs(countdown.TotalMinutes), Math.Abs(countdown.Seconds));
            
            if (ApplicationOptions.Instance.TimerWindow.TimerLowerPanelModeValue == TimerLowerPanelMode.TimeOfDay)
            {
                LblSongNumberOrTimeOfDay.Content = DateTime.Now.ToShortTimeString();
            }

            if (ApplicationOptions.Instance.TimerWindow.DisplayTimerProgressBar)
            {
                var total = e.ItemDuration.TotalMilliseconds;
                // A zero duration would divide by zero, so the bar is emptied and the method ends.
                if (total == 0)
                {
                    TimerProgress.Value = 0;
                    return;
                }

                // Percent of the duration still left: 10 minutes with 2.5 elapsed gives 75;
                // overtime yields a negative value clamped to 0.
                var progress = (countdown.TotalMilliseconds*100)/total;
                TimerProgress.Value = progress < 0 ? 0 : progress;
            }
        }

        /// <summary>
        /// Fades out each group that may be showing, but onCompleted is tied only to LblDisplay's
        /// fade. If LblDisplay is already transparent, the callback runs synchronously so
        /// SpecifyContent still completes its transition and clears _transitioning.
        /// </summary>
        private void FadeOutDisplay(EventHandler onCompleted = null)
        {
            if (ApplicationOptions.Instance.TimerWindow.TimerLowerPanelModeValue == TimerLowerPanelMode.LightsOn)
            {
                // The three lights always fade together, so the green light's opacity stands for
                // all of them.
                if(GreenLight.Opacity > 0)
                    Animations.QuickFadeOut(this, new FrameworkElement[] { GreenLight, RedLight, AmberLight });
            }

            FadeOutProgressBar();

            // The lower label is used both as song caption and as clock, so it is faded when
            // either option may have shown it.
            if (ApplicationOptions.Instance.TimerWindow.DisplayNextSong || ApplicationOptions.Instance.TimerWindow.TimerLowerPanelModeValue == TimerLowerPanelMode.TimeOfDay)
            {
                if (LblSongNumberOrTimeOfDay.Opacity > 0)
                {
                    Animations.QuickFadeOut(this, LblSongNumberOrTimeOfDay);
                }
            }

            if (LblDisplay.Opacity > 0)
            {
                Animations.QuickFadeOut(this, LblDisplay, onCompleted);
            }
            else
            {
                if (onCompleted != null)
                {
                    onCompleted(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Only Timer and TimeOfDay have fade-ins; for any other value nothing happens and
        /// onCompleted is not invoked.
        /// </summary>
        private void FadeInDisplay(TimerWindowContent newContent, EventHandler onCompleted)
        {
            if (newContent == TimerWindowContent.Timer)
            {
                FadeInTimer(onCompleted);
            }
            else if (newContent == TimerWindowContent.TimeOfDay)
            {
                FadeInTimeOfDay(onCompleted);
            }
        }

        /// <summary>
        /// Acts only for Safe, Overtime and DangerZone; for any other state nothing fades in and
        /// onCompleted is not invoked. The lower panel shows either the lights or the clock, chosen
        /// by TimerLowerPanelMode.
        /// </summary>
        private void FadeInTimer(EventHandler onCompleted)
        {
            switch (_timingState)
            {
                case TimingState.Safe:
                case TimingState.Overtime:
                case TimingState.DangerZone:
                {
                    // Set all to visible just in case
                    LblDisplay.Visibility = Visibility.Visible;
                    if (ApplicationOptions.Instance.TimerWindow.TimerLowerPanelModeValue == TimerLowerPanelMode.LightsOn)
                    {
                        GreenLight.Visibility = Visibility.Visible;
                        RedLight.Visibility = Visibility.Visible;
                        AmberLight.Visibility = Visibility.Visible;

                        Animations.QuickFadeIn(this, new FrameworkElement[] { GreenLight, RedLight, AmberLight });
                    }
                    else if (ApplicationOptions.Instance.TimerWindow.TimerLowerPanelModeValue == TimerLowerPanelMode.TimeOfDay)
                    {
                        LblSongNumberOrTimeOfDay.Visibility = Visibility.Visible;
                        Animations.QuickFadeIn(this, LblSongNumberOrTimeOfDay);
                    }

                    if (ApplicationOptions.Instance.TimerWindow.DisplayTimerProgressBar)
                    {
                        FadeInProgressBar();
                    }

                    // The callback rides on the main label's fade, the last one started, and sets
                    // _content in SpecifyContent.
                    Animations.QuickFadeIn(this, LblDisplay, onCompleted);

                    break;
                }
            }
        }

        private void FadeInTimeOfDay(EventHandler onCompleted)
        {
            // Set all to visible just in case
            LblDisplay.Visibility = Visibility.Visible; // time of day

            // The song caption is faded in only when the option is on; otherwise only the clock
            // appears.
            if (ApplicationOptions.Instance.TimerWindow.DisplayNextSong)
            {
                LblSongNumberOrTimeOfDay.Visibility = Visibility.Visible; // song number

                Animations.QuickFadeIn(this, LblSongNumberOrTimeOfDay);
            }

            Animations.QuickFadeIn(this, LblDisplay, onCompleted);
        }

        /// <summary>
        /// Clicking the large label brings the main window back, restoring it first if minimized.
        /// </summary>
        private void LblDisplay_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_mainWindow.WindowState == WindowState.Minimized)
            {
                _mainWindow.WindowState = WindowState.Normal;
            }

            _mainWindow.Activate();
        }

        /// <summary>
        /// Raised after the window has hidden itself because its position changed.
        /// </summary>
        public event EventHandler WindowMovedByWindowsEvent;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _checkWindowLocation = true;
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            // Any position change after loading while visible hides the window and notifies
            // subscribers.
            if(_checkWindowLocation && IsVisible)
            {
                Hide();
                OnWindowMovedByWindowsEvent();
            }
        }

        protected virtual void OnWindowMovedByWindowsEvent()
        {
            // The handler is copied to a local so a subscriber removed after the null check cannot
            // cause a null call.
            var handler = WindowMovedByWindowsEvent;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// show false or a null controller hides the media panel; otherwise it is shown. Each
        /// direction acts only when _showingMedia changes, and layout changes go through
        /// Dispatcher.Invoke, so the method can be called from other threads.
        /// </summary>
        public void ShowMediaOnTimerWindow(MediaPageController mediaPageController, bool show, bool showMiniTimer = true)
        {
            if (!show || mediaPageController == null)
            {
                if (_showingMedia)
                {
                    _showingMedia = false;

                    Dispatcher.Invoke(delegate
                    {
                        // Hide the rect & remove the data source
                        MediaPanel.Visibility = Visibility.Collapsed;
                        // Clearing DataContext detaches the media panel from the presentation
                        // window it mirrored.
                        DataContext = null;

                        // Adjust the clock back
                        Grid.SetColumn(TimerBorder, 0);
                        // The timer goes back to spanning the full 2×2 grid, as before media was
                        // shown.
                        Grid.SetRow(TimerBorder, 0);
                        Grid.SetColumnSpan(TimerBorder, 2);
                        Grid.SetRowSpan(TimerBorder, 2);
                        TimerBorder.BorderThickness = new Thickness(0);
                        TimerBorder.Visibility = Visibility.Visible;
                    });
                }
            }
            else if (!_showingMedia)
            {
                var previouslyShowing = _showingMedia;
                _showingMedia = true;
                if (!previouslyShowing)
                {
                    Dispatcher.Invoke(delegate
                    {
                        // Show the rect & adjust the clock
                        MediaPanel.Visibility = Visibility.Visible;
                        // The timer moves into the single lower-right cell while the media panel
                        // occupies the rest.
                        Grid.SetColumn(TimerBorder, 1);
                        Grid.SetRow(TimerBorder, 1);
                        Grid.SetColumnSpan(TimerBorder, 1);
                        Grid.SetRowSpan(TimerBorder, 1);
                        // Border width scales with panel width: a 1500-pixel panel gives a
                        // 10-pixel border.
                        TimerBorder.BorderThickness = new Thickness(MediaPanel.ActualWidth / 150);
                        // Hidden, unlike Collapsed, keeps the timer's cell reserved while it is
                        // not drawn.
                        TimerBorder.Visibility = showMiniTimer ? Visibility.Visible : Visibility.Hidden;
                    });

                    // The VisualBrush binds to DataContext.Content, so the presentation window is
                    // assigned two seconds later on the UI thread, unless the media was hidden since.
                    Task.Delay(2000).ContinueWith(task =>
                    {
                        Dispatcher.Invoke(() => { if (_showingMedia) DataContext = mediaPageController.PresentationWindow; });
                    });
                }
            }
        }
    }
}
