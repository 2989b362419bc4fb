/*
 * Drives one song slot in the window: a number text box, a delayed title caption, a play/stop
 * button, a progress bar and an optional lyrics checkbox. Typing a number looks it up in SongData
 * to update the caption and button. Play locks the slot, slides in the progress bar and only then
 * raises OnPlaySong. The owner reports back through SongStarted, SongEnded and Progress on every
 * group, which set the _thisPlaying and _otherMusicPlaying flags that decide whether buttons are
 * enabled. Timer and animation work reaches the UI through the parent's Dispatcher.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Timers;
using SoundBox2014.AppOptions;
using SoundBox2014.ClockServer;
using SoundBox2014.Properties;

namespace SoundBox2014
{
    /// <summary>
    /// Holds the stuff needed for operating a single song player. It automates generating captions etc. so the XAML is less wordy.
    /// </summary>
    public class SongPlayerCtrlGroup
    {
        public delegate void OnPlaySongEvent(SongPlayerCtrlGroup ctrls, int songNumber);
        public delegate void OnStopSongEvent(SongPlayerCtrlGroup ctrls);

        private readonly FrameworkElement _parent;
        private SongData _songData;
        private readonly TextBox _textBox;
        private readonly Button _button;
        private readonly Grid _captionGrid;
        private readonly TextBlock _captionTextBlock;
        private readonly ProgressBar _progressBar;
        private readonly CheckBox _lyricsCheckBox;
        /// <summary>
        /// Delay before the caption appears. It is started when text first appears and disables
        /// itself after firing once.
        /// </summary>
        private readonly Timer _songChangeTimer;
        private readonly SongPlayerCtrlGroups.WhichSong _whichSong;
        /// <summary>
        /// Set by SongStarted for the group whose song started, not by Play, and cleared by
        /// SongEnded.
        /// </summary>
        private bool _thisPlaying;
        /// <summary>
        /// True while another group's song plays, which keeps this button disabled even when a
        /// valid number is typed.
        /// </summary>
        private bool _otherMusicPlaying;
        /// <summary>
        /// Marks a stop made by the user, so SongEnded keeps the typed number instead of clearing
        /// it.
        /// </summary>
        private bool _manualStop;
        private readonly string _localisedName;
        private readonly string _playText;

        /// <summary>
        /// The getters are private, so only this group raises the events. While OnPlaySong is null,
        /// Play changes nothing.
        /// </summary>
        public OnPlaySongEvent OnPlaySong { private get; set; }
        public OnStopSongEvent OnStopSong { private get; set; }

        public SongPlayerCtrlGroup(FrameworkElement parent, SongData sd, SongPlayerCtrlGroups.WhichSong ws,
            TextBox tb, Button btn, Grid g, TextBlock tBlock, ProgressBar pb, string localisedName)
        {
            // The button's starting content is kept as the play caption, so SongStarted and
            // SongEnded can restore it after showing the stop text.
            _playText = (string)btn.Content;
            _parent = parent;
            _songData = sd;
            _whichSong = ws;
            _textBox = tb;
            _button = btn;
            _captionGrid = g;
            _captionTextBlock = tBlock;
            _progressBar = pb;
            _localisedName = localisedName;
            g.Visibility = Visibility.Collapsed;
            _progressBar.Visibility = Visibility.Collapsed;
            // The button stays disabled until the text box holds a known song number.
            btn.IsEnabled = false;
            _songChangeTimer = new Timer {Enabled = false, Interval = 750};
            _songChangeTimer.Elapsed += FSongChangeTimer_Elapsed;
            _textBox.TextChanged += FTextBox_TextChanged;
            _textBox.PreviewTextInput += FTextBox_PreviewTextInput;
            _textBox.PreviewKeyDown += FTextBox_PreviewKeyDown;

            _button.Click += FButton_Click;
            // The checkbox is created only when the option allows it and the "-nolyrics" switch is
            // absent, so every later use checks it for null.
            if (ApplicationOptions.Instance.LyricsGeneral.LyricsShowCheckboxes && !CommandLineParser.Instance.IsSwitchSet("-nolyrics"))
            {
                var viewbox = new Viewbox { Margin = new Thickness(2, 2, 2, 2), HorizontalAlignment = HorizontalAlignment.Left };
                Grid.SetRow(viewbox, 1);
                _lyricsCheckBox = new CheckBox();
                _lyricsCheckBox.Content = Resources.LYRICS;
                _lyricsCheckBox.IsChecked = ApplicationOptions.Instance.LyricsGeneral.ShowLyrics;
                viewbox.Child = _lyricsCheckBox;
                _captionGrid.Children.Add(viewbox);
            }
        }

        public bool ShouldShowLyrics
        {
            get
            {
                // Without a checkbox the saved option decides; an indeterminate checkbox counts as
                // false.
                if (_lyricsCheckBox == null)
                {
                    // The user is not able to check or uncheck the lyrics checkbox.
                    return ApplicationOptions.Instance.LyricsGeneral.ShowLyrics;
                }
                if (_lyricsCheckBox.IsChecked.HasValue)
                {
                    return _lyricsCheckBox.IsChecked.Value;
                }
                return false;
            }
        }

        /// <summary>
        /// Swaps the song source. The caption and button are not refreshed until the text next
        /// changes.
        /// </summary>
        public void SetSongData(SongData sd)
        {
            _songData = sd;
        }

        public SongPlayerCtrlGroups.WhichSong GetWhichSong()
        {
            return _whichSong;
        }

        // Make the Spacebar key do nothing.
        private void FTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        public TextBox TextBox
        {
            get
            {
                return _textBox;
            }
        }

        public bool Empty
        {
            get
            {
                // Whitespace-only text counts as empty.
                return string.IsNullOrWhiteSpace(_textBox.Text);
            }
        }

        private void FButton_Click(object sender, RoutedEventArgs e)
        {
            // While playing, a stop needs confirmation; otherwise the click starts playback.
            if (_thisPlaying)
            {
                if (AreYouSure())
                {
                    ManualStop();
                }
            } 
            else
            {
                Play();
            }
        }

        private void ManualStop()
        {
            _manualStop = true;
            // The handler is raised only when one is attached; SongEnded resets the flag.
            OnStopSong?.Invoke(this);
        }

        public void Play()
        { 
            // Guards against double starts. The button is disabled here at once, while
            // _thisPlaying waits for SongStarted, so a second click during the 500 ms slide-in
            // does nothing. An unknown number or a missing OnPlaySong handler leaves the slot
            // unchanged.
            if (!_thisPlaying && _button.IsEnabled)
            {
                int songNum = GetSongNumber();
                if (songNum > 0 && OnPlaySong != null)
                {
                    _button.IsEnabled = false;
                    _textBox.IsReadOnly = true;
                    DisplayProgressBar((sender, args) =>
                    {
                        OnPlaySong(this, songNum);
                    });
                }
            }
        }

        // Prompt user to say if they are sure they want to stop playback.
        private bool AreYouSure()
        {
            ConfirmBox cb = new ConfirmBox { Owner = Application.Current.MainWindow };
            cb.TbMessage.Text = Resources.SURE_STOP_SONG;
            bool? result = cb.ShowDialog();
            // A dialog closed without a choice gives null, which is treated as no, like false.
            return result != null && (bool)result;
        }

        // Only allow digits to be entered.
        private void FTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int i;
            // Each typed chunk must parse as an int, so digits pass while letters and a minus sign
            // are dropped.
            if (!int.TryParse(e.Text, out i))
            {
                e.Handled = true;
            }
        }

        private void FTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // If there's going to be some text in the field and it's not visible, display it; and vice versa.
            bool captionVisible = _captionGrid.Visibility == Visibility.Visible;
            // The caption appears only after the timer delay when text appears, but it and the
            // progress bar hide at once when the text is cleared.
            bool captionWanted = _captionGrid != null && !string.IsNullOrWhiteSpace(_textBox.Text);
            if (captionVisible != captionWanted)
            {
                if (captionWanted)
                {
                    _songChangeTimer.Enabled = true;
                }
                else
                {
                    _songChangeTimer.Enabled = false;
                    _captionGrid.Visibility = Visibility.Collapsed;
                    _progressBar.Visibility = Visibility.Collapsed;
                }
            }
            // Button state and caption follow the parsed number, where 0 covers empty, unknown and
            // unparsable text.
            int songNum = GetSongNumber();
            if (songNum == 0)
            {
                _button.IsEnabled = false;
                _captionTextBlock.Text = Resources.UNKNOWN_SONG_NUMBER;
            }
            else
            {
                // A known number still leaves the button disabled while this or another group is
                // playing.
                if (!_thisPlaying && !_otherMusicPlaying)
                {
                    _button.IsEnabled = true;
                }
                string songTitle = _songData.GetSongTitle(songNum);
                string tagTitle = _songData.GetTagTitle(songNum);
                if (_lyricsCheckBox != null)
                {
                    // A video song forces the lyrics box on, and lets the user untick it only when
                    // a matching fallback mp3 exists.
                    if (SongData.IsVideo(_songData.GetSongFile(songNum)))
                    {
                        _lyricsCheckBox.IsChecked = true;
                        var fallbackMp3 = _songData.GetFallbackMp3(songNum);
                        _lyricsCheckBox.IsEnabled = fallbackMp3 != null;
                    }
                    else
                    {
                        _lyricsCheckBox.IsEnabled = true;
                    }
                }
                // When the stripped title differs from the tag title, the number is shown in
                // front. For tag "12 - Title" and stripped "Title", the caption reads "12 -
                // Title".
                _captionTextBlock.Text = songTitle.Equals(tagTitle)
                    ? tagTitle : $"{songNum} - {songTitle}";
                Animations.FadeIn(_parent, _captionTextBlock);
            }
        }

        public int GetSongNumber()
        {
            int result;
            // Returns 0 for text that is not a number, is negative, or is not in SongData, since a
            // failed TryParse also sets result to 0.
            if (int.TryParse(_textBox.Text.Trim(), out result))
            {
                if (result < 0 || !_songData.ContainsSongNumber(result))
                {
                    result = 0;
                }
            }
            return result;
        }

        private void FSongChangeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread, hence the Dispatcher call inside DisplaySongCaption.
            // Disabling the timer afterwards stops it repeating.
            DisplaySongCaption();
            _songChangeTimer.Enabled = false;
        }

        private void DisplaySongCaption()
        {
            _parent.Dispatcher.Invoke(new Action(
                () =>
                {
                    _captionGrid.Visibility = Visibility.Visible;
                    Animations.FadeIn(_parent, _captionGrid);
                }));
        }

        private void DisplayProgressBar(EventHandler onCompleted)
        {
            // Resets the bar, hides the lyrics checkbox while playing, and slides the bar in over
            // 500 ms, calling onCompleted when the animation ends.
            _parent.Dispatcher.Invoke(new Action(() =>
            {
                _progressBar.Value = 0;
                if (_lyricsCheckBox != null)
                {
                    _lyricsCheckBox.Visibility = Visibility.Collapsed;
                }
                _progressBar.Visibility = Visibility.Visible;
                Animations.SlideIn(_parent, _progressBar, 500, onCompleted);
            }));
        }

        public void SongEnded(SongPlayerCtrlGroup ctrlGrp)
        {
            // Called on each group when a song finishes; the argument is not used. Only the group
            // that was playing clears its number (unless stopped by hand) and slides its bar out,
            // restoring the lyrics checkbox afterwards. _thisPlaying is cleared last because the
            // earlier steps read it.
            _parent.Dispatcher.Invoke(new Action(() =>
            {
                if (_thisPlaying && !_manualStop)
                {
                    _textBox.Clear();
                }
                _button.Content = _playText;
                _button.IsEnabled = GetSongNumber() > 0;
                _otherMusicPlaying = false;
                _manualStop = false;
                _textBox.IsReadOnly = false;
                _progressBar.Value = 0;
                if (_thisPlaying)
                {
                    Animations.SlideOut(_parent, _progressBar, 500, (sender, args) =>
                    {
                        if (_lyricsCheckBox != null)
                        {
                            _lyricsCheckBox.Visibility = Visibility.Visible;
                        }
                    });
                }
                _thisPlaying = false;
            }));

        }

        public void SongStarted(SongPlayerCtrlGroup ctrlGrp)
        {
            // The group that started shows the stop caption and stays enabled for a valid number.
            // Every other group disables its button and records that other music is playing.
            _parent.Dispatcher.Invoke(new Action(() =>
            {
                if (ctrlGrp == this)
                {
                    _button.Content = Resources.STOP_MUSIC;
                    _button.IsEnabled = GetSongNumber() > 0;
                    _thisPlaying = true;
                    _otherMusicPlaying = false;
                }
                else
                {
                    _button.Content = _playText;
                    _button.IsEnabled = false;
                    _thisPlaying = false;
                    _otherMusicPlaying = true;
                }
                if (ctrlGrp == this)
                {
                    _textBox.IsReadOnly = true;
                }
            }));
        }

        public void Progress(double percentageComplete)
        {
            _parent.Dispatcher.Invoke(new Action(() =>
            {
                _progressBar.Value = percentageComplete;
            }));
        }

        public void Focus()
        {
            // Selecting all lets the next typed number replace the current one.
            _textBox.Focus();
            _textBox.SelectAll();
        }

        /// <summary>
        /// Set the song via the API, provided this song is not currently playing.
        /// </summary>
        /// <param name="songNum">Zero to clear the song.</param>
        /// <returns>Iff it was set; it won't be set while playing or if the song number is unknown.</returns>
        public bool SetSongViaApi(int songNum)
        {
            bool result = false;
            // Setting Text raises TextChanged, which updates the caption and button as if the
            // number were typed. Unknown numbers, and calls while playing, leave the text as it is
            // and return false.
            if (!IsPlaying)
            {
                if (songNum == 0)
                {
                    _textBox.Text = string.Empty;
                    result = true;
                }
                else if (_songData.ContainsSongNumber(songNum))
                {
                    _textBox.Text = songNum.ToString(CultureInfo.InvariantCulture);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Set the song via the autoplay function. Unlike SetSongViaApi this will always be set regardless.
        /// </summary>
        /// <param name="songNum">Zero to clear the song.</param>
        /// <returns>Iff it was set</returns>
        public bool SetSong(int songNum)
        {
            bool result = true;
            // Unlike SetSongViaApi, this runs even while playing. An unknown positive number
            // returns false without touching the text.
            if (songNum > 0)
            {
                if (_songData.ContainsSongNumber(songNum))
                {
                    _textBox.Text = songNum.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    result = false;
                }
            }
            else if (songNum == 0)
            {
                _textBox.Text = string.Empty;
            }
            return result;
        }

        public bool IsPlaying
        {
            get
            {
                return _thisPlaying;
            }
        }

        /// <summary>
        /// Used to create a data model of the system as a whole, used by the Remote Control to display the state.
        /// </summary>
        public SongInfo CreateInfo(int index)
        {
            // Status ranks playing over empty over ready. Text holding an unknown number is
            // therefore reported as ready, with number 0 and the unknown-number title.
            int iSongNum = GetSongNumber();
            return new SongInfo
            {
                Index = index,
                IsEnabled = _button.IsEnabled,
                InternalName = _whichSong.ToString(),
                LocalisedName = _localisedName,
                Title = iSongNum == 0 ? Resources.UNKNOWN_SONG_NUMBER : _captionTextBlock.Text,
                SongNumber = iSongNum,
                Status = IsPlaying ? SongStatus.Playing : (Empty ? SongStatus.Empty : SongStatus.Ready),
                LengthMillisecs = GetSongLengthMillisecs()
            };
        }

        private int GetSongLengthMillisecs()
        {
            // Stays 0 when no known song is entered.
            int result = 0;
            var songNum = GetSongNumber();
            if (songNum > 0 && _songData.ContainsSongNumber(songNum))
            {
                result = _songData.GetSongLengthMillisecs(songNum);
            }
            return result;
        }

        /// <summary>
        /// Used by the RemoteControl to toggle (start / stop) the music for this group.
        /// </summary>
        public bool Toggle()
        {
            bool result;
            // Works like a button click but without the confirmation dialog, so a remote stop
            // takes effect at once. It returns false while the button is disabled.
            if (_button.IsEnabled)
            {
                if (_thisPlaying)
                {
                    ManualStop();
                }
                else
                {
                    Play();
                }
                result = true;
            }
            else
            {
                // The button is not enabled, which means other music is running or no song has been entered.
                result = false;
            }
            return result;
        }

        public void CloseProgressBar()
        {
            // Slides the bar out and, when done, restores the lyrics checkbox, button and text
            // box. Unlike SongEnded, it leaves the button caption and the playing flags unchanged.
            Animations.SlideOut(_parent, _progressBar, 500, (sender, args) =>
            {
                if (_lyricsCheckBox != null)
                {
                    _lyricsCheckBox.Visibility = Visibility.Visible;
                }
                _button.IsEnabled = GetSongNumber() > 0;
                _textBox.IsReadOnly = false;
            });
        }
    }
}
