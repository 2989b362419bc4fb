using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;
using SoundBox.Core;
using SoundBox.MediaJuice.Download;
using SoundBox.MediaJuice.Models;
using SoundBox2014.AppOptions;
using SoundBox2014.CDBurn;
using SoundBox2014.ClockServer;
using SoundBox2014.DragAndDrop;
using SoundBox2014.FolderManagement;
using SoundBox2014.MP3Tags;
using SoundBox2014.POCO;
using SoundBox2014.SongAndLyricInstallation.DownloadSongsPage;

namespace SoundBox2014
{
    /// <summary>
    /// The handlers of each tab's controls (wired in InitializeComponent) and the helpers they and
    /// the rest of the window call.
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// The recording in progress: its file, and when it started (UTC) for the elapsed time.
        /// </summary>
        private string _currentRecordingFile;
        private DateTime _recordingStartUtc;

        /// <summary>
        /// The song box the number pad is typing into, while the pad is shown.
        /// </summary>
        private TextBox _numberPadTarget;

        private Burner _burner;
        private DragAndDropHelper _dragAndDropHelper;
        private bool _fillingTimerMonitorCombo;
        private bool _fillingRecordingCombos;
        private bool _optionsExpanded;

        #region Navigation

        /// <summary>
        /// The navigation toggles stand in for the hidden tab headers: they are in the tabs'
        /// order, and checking one unchecks the others and selects its tab.
        /// </summary>
        private void NavBtnChecked(object sender, RoutedEventArgs e)
        {
            var navButtons = new ToggleButton[] { btnPlay, btnRecord, btnCopy, btnOptions, btnTools, btnPlayMedia };
            int index = Array.IndexOf(navButtons, sender);
            if (index < 0)
                return;

            foreach (var navButton in navButtons)
            {
                if (navButton != sender)
                    navButton.IsChecked = false;
            }

            MainTabCtrl.SelectedIndex = index;
        }

        /// <summary>
        /// SelectionChanged bubbles up from every list and combo inside the tabs, so only the main
        /// tab control's own changes are handled. The removable-drive scan runs only while the
        /// Copy tab shows; options are saved when the Options tab is left.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource != MainTabCtrl)
                return;

            if (e.RemovedItems.Contains(TabOptions))
            {
                ApplicationOptions.Instance.Save();
                OnOptionsChange();
            }

            var selected = MainTabCtrl.SelectedItem;
            if (_removableMediaCtrls != null)
            {
                _removableMediaCtrls.Active = selected == TabCopy;
            }

            if (selected == TabCopy)
            {
                FillRecordingDateCombos();
            }
            else if (selected == TabRecord)
            {
                UpdateRecordingSummary(false);
            }
            else if (selected == TabMediaPlay)
            {
                _mediaPageVisited = true;
            }
        }

        private void OpenMediaPage()
        {
            btnPlayMedia.IsChecked = true;
            _mediaPageVisited = true;
        }

        private void DisplayRecordingPage()
        {
            btnRecord.IsChecked = true;
        }

        #endregion

        #region Play tab: song boxes and number pad

        /// <summary>
        /// A click selects the whole number, so typing replaces it.
        /// </summary>
        private void SongNumTextBoxClick(object sender, MouseButtonEventArgs e)
        {
            (sender as TextBox)?.SelectAll();
        }

        private void SongNumTextBoxDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ShowNumberPad(sender as TextBox);
        }

        /// <summary>
        /// On a touch screen there is no keyboard, so a touch on a song box opens the number pad.
        /// </summary>
        private void SongNumTextBoxTouchUp(object sender, TouchEventArgs e)
        {
            ShowNumberPad(sender as TextBox);
            e.Handled = true;
        }

        /// <summary>
        /// A song box that is read-only or disabled (its song is playing) gets no pad.
        /// </summary>
        private void ShowNumberPad(TextBox target)
        {
            if (target == null || !target.IsEnabled || target.IsReadOnly)
                return;

            // The cancel button has no handler in the layout; it is wired here, once.
            PopupCancelBtn.Click -= PopupCancelBtnClick;
            PopupCancelBtn.Click += PopupCancelBtnClick;

            _numberPadTarget = target;
            PopupSongNumLbl.Content = string.Empty;
            PopupNumberGrid.Visibility = Visibility.Visible;
        }

        private void HideNumberPad()
        {
            PopupNumberGrid.Visibility = Visibility.Collapsed;
            _numberPadTarget = null;
        }

        private void PopupCancelBtnClick(object sender, RoutedEventArgs e)
        {
            HideNumberPad();
        }

        /// <summary>
        /// Each digit is added to the number shown on the pad. The number goes into the song box
        /// once no further digit could make a song number: at the box's maximum length, or when
        /// ten times the number passes the highest song.
        /// </summary>
        private void NumericBtnClick(object sender, RoutedEventArgs e)
        {
            var target = _numberPadTarget;
            if (target == null || !(sender is Button button))
                return;

            string typed = (PopupSongNumLbl.Content as string ?? string.Empty) + button.Content;
            int number = int.Parse(typed);
            if (number == 0)
            {
                // A leading zero adds nothing.
                PopupSongNumLbl.Content = string.Empty;
                return;
            }

            PopupSongNumLbl.Content = typed;
            bool complete = typed.Length >= (target.MaxLength > 0 ? target.MaxLength : 3) ||
                            number * 10 > _songData.MaxSongNumber;
            if (complete)
            {
                HideNumberPad();
                target.Text = number.ToString();
                if (_songData.ValidSong(target.Text))
                {
                    _playerControls.FocusNextSongTextBox(target);
                }
                else
                {
                    target.Focus();
                    target.SelectAll();
                }
            }
        }

        #endregion

        #region Record tab

        private void StartStopRecordClick(object sender, RoutedEventArgs e)
        {
            if (_recording)
            {
                // In automated mode the songs drive the recording; stopping by hand needs the
                // option that allows it.
                if (_automatedMode && !ApplicationOptions.Instance.Recording.AllowStopAutoRecord)
                {
                    _toaster.ShowWarning(Properties.Resources.AUTO_RECORDING_NO_STOP, null);
                    return;
                }

                FadeOutAndStopRecording();
            }
            else
            {
                StartRecording();
            }
        }

        private void BtnNewTrack_Click(object sender, RoutedEventArgs e)
        {
            if (_recording)
            {
                StartNewTrack();
            }
        }

        private void cbAutomated_Checked(object sender, RoutedEventArgs e)
        {
            _automatedMode = true;
            ApplicationOptions.Instance.Recording.AutomatedRecording = true;
        }

        private void cbAutomated_Unchecked(object sender, RoutedEventArgs e)
        {
            _automatedMode = false;
            ApplicationOptions.Instance.Recording.AutomatedRecording = false;
        }

        private void Mp3TagClick(object sender, RoutedEventArgs e)
        {
            ShowTagForm();
        }

        /// <summary>
        /// Starts a new file in today's recordings folder. Runs on the UI thread (OnPlaySong, the
        /// Record button, and OnRecordingFinished's Invoke after a track change).
        /// </summary>
        private void StartRecording()
        {
            if (_recorder == null || _closingApp)
                return;

            try
            {
                DateTime now = DateTime.Now;
                string folder = FolderManager.GetRecordingsFolder(_congName, now, true);
                string file = RecordingSummary.GetNewRecordingFile(folder, now);

                _log.Debug("Starting recording: " + file);
                _recorder.Start(file, now);

                _currentRecordingFile = file;
                _recordingStartUtc = DateTime.UtcNow;
                _recording = true;

                _btnBookmarks.Record(true);
                _eventNotifier?.NotifyStartRecord();

                BtnMp3Tags.IsEnabled = false;
                BtnStartStopRecord.IsEnabled = true;
                BtnStartStopRecord.Content = Properties.Resources.STOP_RECORDING;
                BorderRecording.Visibility = Visibility.Visible;
                SetRecordingFileLabel(Path.GetFileName(file), _recorder.Tags);
                UpdateRecordingSummary(false);
            }
            catch (Exception ex)
            {
                SoundBoxEventLog.WriteEventLogError(ex.ToString());
                SimpleMessageBox.ShowError(this, ex.Message);
            }
        }

        /// <summary>
        /// The recorder closes the current file at once; OnRecordingFinished then sees the flag
        /// and starts the next file.
        /// </summary>
        private void StartNewTrack()
        {
            if (_recorder != null && _recording && !_newTrackTransition)
            {
                _newTrackTransition = true;
                _recorder.Stop(false);
            }
        }

        /// <summary>
        /// The button stays disabled until the fade has finished (OnRecorderFaded).
        /// </summary>
        private void FadeOutAndStopRecording()
        {
            if (_recorder != null && _recording)
            {
                BtnStartStopRecord.IsEnabled = false;
                _recorder.Stop(true);
            }
        }

        /// <summary>
        /// Elapsed time of the file being recorded, or nothing when not recording.
        /// </summary>
        private string GetRecordingTime()
        {
            return _recording ? RecordingSummary.FormatElapsed(DateTime.UtcNow - _recordingStartUtc) : string.Empty;
        }

        /// <summary>
        /// Shows how many recordings today's folder holds and their size; with refreshCopyTab the
        /// Copy tab's list is read again too (a recording has just been added).
        /// </summary>
        private void UpdateRecordingSummary(bool refreshCopyTab)
        {
            if (string.IsNullOrEmpty(_congName) && _recorder == null)
                return;

            DateTime today = DateTime.Now;
            string folder = FolderManager.GetRecordingsFolder(_congName, today, false);
            LblRecordingsSummary.Text = today.ToLongDateString();
            TxtRecordingsSummary.Text = RecordingSummary.Describe(RecordingSummary.GetStats(folder));

            if (refreshCopyTab)
            {
                FillRecordingDateCombos();
            }
        }

        /// <summary>
        /// Called by the recorder's thread: true once a fade-in is complete, false once the file
        /// is closed (after a fade-out, a cut, or an error).
        /// </summary>
        private void OnRecorderFaded(bool fadedIn)
        {
            if (fadedIn || _newTrackTransition)
                return;

            Dispatcher.Invoke(RecordingStopped);
        }

        private void OnRecorderError(string errMsg)
        {
            SoundBoxEventLog.WriteEventLogError(errMsg);
            _newTrackTransition = false;
            _btnBookmarks.Record(false);
            _eventNotifier?.NotifyStopRecord();

            Dispatcher.Invoke(() =>
            {
                RecordingStopped();
                BtnMp3Tags.IsEnabled = true;
                SimpleMessageBox.ShowError(this, errMsg);
            });
        }

        private void RecordingStopped()
        {
            _recording = false;
            _currentRecordingFile = null;

            BtnStartStopRecord.IsEnabled = true;
            BtnStartStopRecord.Content = Properties.Resources.RECORD;
            BorderRecording.Visibility = Visibility.Collapsed;
            if (_vuDisplay != null)
            {
                _vuDisplay.Value = 0;
            }
            ClearLabels();
            UpdateRecordingSummary(true);
        }

        /// <summary>
        /// Tags for the recording in progress, or, when nothing is recording, for the next one.
        /// The recorder writes them into the file when it closes it.
        /// </summary>
        private void ShowTagForm()
        {
            if (_recorder == null)
                return;

            string file = _recording ? _currentRecordingFile : null;
            var form = new TagForm(file) { Owner = this, Tags = _recorder.Tags };
            if (form.ShowDialog() == true)
            {
                _recorder.Tags = form.Tags;
                if (_recording)
                {
                    SetRecordingFileLabel(Path.GetFileName(file), _recorder.Tags);
                }
            }
        }

        #endregion

        #region Copy tab

        /// <summary>
        /// Year, month and day combos list the dates that have recordings; the newest is chosen.
        /// </summary>
        private void FillRecordingDateCombos()
        {
            if (string.IsNullOrEmpty(_congName) && _recorder == null)
                return;

            var dates = GetRecordingDates();

            _fillingRecordingCombos = true;
            try
            {
                int? year = CbYear.SelectedItem as int?;
                CbYear.ItemsSource = dates.Select(d => d.Year).Distinct().ToList();
                CbYear.SelectedItem = year.HasValue && dates.Any(d => d.Year == year) ? year : dates.Select(d => (int?)d.Year).FirstOrDefault();
                FillMonthCombo(dates);
            }
            finally
            {
                _fillingRecordingCombos = false;
            }

            FillRecordingsList();
        }

        private List<DateTime> GetRecordingDates()
        {
            return RecordingSummary.GetDayFolders(FolderManager.GetRecordingsFolderRoot(_congName))
                .Select(d => FileCopier.GetDateFromFolderName(d).Value).ToList();
        }

        private void FillMonthCombo(List<DateTime> dates)
        {
            int? month = CbMonth.SelectedItem as int?;
            var months = dates.Where(d => d.Year == (CbYear.SelectedItem as int?)).Select(d => d.Month).Distinct().ToList();
            CbMonth.ItemsSource = months;
            CbMonth.SelectedItem = month.HasValue && months.Contains(month.Value) ? month : months.Select(m => (int?)m).FirstOrDefault();
            FillDayCombo(dates);
        }

        private void FillDayCombo(List<DateTime> dates)
        {
            int? day = CbDay.SelectedItem as int?;
            var days = dates.Where(d => d.Year == (CbYear.SelectedItem as int?) && d.Month == (CbMonth.SelectedItem as int?))
                .Select(d => d.Day).Distinct().ToList();
            CbDay.ItemsSource = days;
            CbDay.SelectedItem = day.HasValue && days.Contains(day.Value) ? day : days.Select(d => (int?)d).FirstOrDefault();
        }

        private void cbYear_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_fillingRecordingCombos)
                return;

            _fillingRecordingCombos = true;
            try
            {
                FillMonthCombo(GetRecordingDates());
            }
            finally
            {
                _fillingRecordingCombos = false;
            }
            FillRecordingsList();
        }

        private void cbMonth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_fillingRecordingCombos)
                return;

            _fillingRecordingCombos = true;
            try
            {
                FillDayCombo(GetRecordingDates());
            }
            finally
            {
                _fillingRecordingCombos = false;
            }
            FillRecordingsList();
        }

        private void cbDay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_fillingRecordingCombos)
            {
                FillRecordingsList();
            }
        }

        private void ShowAllCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            FillRecordingsList();
        }

        private void ShowAllCheckbox_Unchecked(object sender, RoutedEventArgs e)
        {
            FillRecordingsList();
        }

        /// <summary>
        /// The recordings of the chosen day, or with "Show all" those of every day; ticked by
        /// default, since copying today's meeting is the usual job. The file being recorded is
        /// left out.
        /// </summary>
        private void FillRecordingsList()
        {
            if (LbRecordings.ItemTemplate == null)
            {
                LbRecordings.ItemTemplate = CreateRecordingItemTemplate();
            }

            bool showAll = ShowAllCheckbox.IsChecked == true;
            CbDay.IsEnabled = CbMonth.IsEnabled = CbYear.IsEnabled = !showAll;

            var items = new List<CheckedListItem>();
            foreach (var dayFolder in RecordingSummary.GetDayFolders(FolderManager.GetRecordingsFolderRoot(_congName)))
            {
                DateTime date = FileCopier.GetDateFromFolderName(dayFolder).Value;
                if (!showAll && (date.Year != (CbYear.SelectedItem as int?) ||
                                 date.Month != (CbMonth.SelectedItem as int?) ||
                                 date.Day != (CbDay.SelectedItem as int?)))
                {
                    continue;
                }

                foreach (var file in Directory.EnumerateFiles(dayFolder, "*.mp3").OrderBy(f => f))
                {
                    if (string.Equals(file, _currentRecordingFile, StringComparison.OrdinalIgnoreCase))
                        continue;

                    items.Add(new CheckedListItem
                    {
                        Name = Path.GetFileNameWithoutExtension(file),
                        TagsText = ReadRecordingTags(file).ToString(),
                        FullPath = file,
                        RecordingDate = date,
                        IsChecked = true
                    });
                }
            }

            LbRecordings.ItemsSource = items;
        }

        /// <summary>
        /// A tick box with the file name, and a link with the file's tags that opens the tag form.
        /// </summary>
        private static DataTemplate CreateRecordingItemTemplate()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

            var tick = new FrameworkElementFactory(typeof(CheckBox));
            tick.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(CheckedListItem.IsChecked)) { Mode = BindingMode.TwoWay });
            tick.SetBinding(ContentControl.ContentProperty, new Binding(nameof(CheckedListItem.Name)));
            panel.AppendChild(tick);

            var tagsLink = new FrameworkElementFactory(typeof(TextBlock));
            tagsLink.SetValue(FrameworkElement.MarginProperty, new Thickness(10, 0, 0, 0));
            tagsLink.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E5C5D5E4")));
            var linkText = new FrameworkElementFactory(typeof(Run));
            linkText.SetBinding(Run.TextProperty, new Binding(nameof(CheckedListItem.TagsText)) { Mode = BindingMode.OneWay });
            var link = new FrameworkElementFactory(typeof(Hyperlink));
            link.AppendChild(linkText);
            tagsLink.AppendChild(link);
            panel.AppendChild(tagsLink);

            return new DataTemplate { VisualTree = panel };
        }

        private static RecordingMp3Tags ReadRecordingTags(string file)
        {
            var tags = new RecordingMp3Tags();
            try
            {
                using (var tf = TagLib.File.Create(file))
                {
                    tags.Title = tf.Tag.Title;
                    tags.Speaker = tf.Tag.FirstPerformer;
                }
            }
            catch (Exception ex)
            {
                _log.Warn($"Could not read the tags of {file}: {ex.Message}");
            }
            return tags;
        }

        /// <summary>
        /// Space ticks or unticks the selected recordings.
        /// </summary>
        private void lbRecordings_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Space || LbRecordings.SelectedItems.Count == 0)
                return;

            var selected = LbRecordings.SelectedItems.Cast<CheckedListItem>().ToList();
            bool tick = selected.Any(i => !i.IsChecked);
            foreach (var item in selected)
            {
                item.IsChecked = tick;
            }
            LbRecordings.Items.Refresh();
            e.Handled = true;
        }

        /// <summary>
        /// The tags link of a recording opens the tag form for that file and writes what is
        /// entered back into the file.
        /// </summary>
        private void CopyRecordingTagHyperlinkClick(object sender, RoutedEventArgs e)
        {
            if (!((e.OriginalSource as FrameworkContentElement)?.DataContext is CheckedListItem item))
                return;

            e.Handled = true;
            var form = new TagForm(item.FullPath) { Owner = this, Tags = ReadRecordingTags(item.FullPath) };
            if (form.ShowDialog() != true)
                return;

            RecordingMp3Tags tags = form.Tags;
            try
            {
                using (var tf = TagLib.File.Create(item.FullPath))
                {
                    tf.Tag.Title = string.IsNullOrEmpty(tags.Title) ? item.Name : tags.Title;
                    tf.Tag.Performers = string.IsNullOrEmpty(tags.Speaker) ? new string[0] : new[] { tags.Speaker };
                    tf.Save();
                }
                item.TagsText = ReadRecordingTags(item.FullPath).ToString();
                LbRecordings.Items.Refresh();
            }
            catch (Exception ex)
            {
                SoundBoxEventLog.WriteEventLogError(ex.ToString());
                SimpleMessageBox.ShowError(this, ex.Message);
            }
        }

        /// <summary>
        /// Opens the congregation's recordings folder in the file manager.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            OpenWithShell(FolderManager.GetRecordingsFolderRoot(_congName));
        }

        /// <summary>
        /// Burns the ticked recordings to the CD drive chosen in the options; the Copy bookmark
        /// shows until OnCDBurnerCompleted.
        /// </summary>
        private void BtnBurnRecordings_Click(object sender, RoutedEventArgs e)
        {
            if (_burner != null && _burner.Burning)
                return;

            var files = GetFilesToBurn();
            if (files.Count == 0)
            {
                CopyProgressBurnLabel.Content = Properties.Resources.NO_FILES;
                return;
            }

            string volume = ApplicationOptions.Instance.Recording.AudioCdDrive;
            _burner?.Dispose();
            _burner = string.IsNullOrEmpty(volume) ? null : new Burner(volume)
            {
                OnProgress = OnCDBurnerProgress,
                OnCompleted = OnCDBurnerCompleted
            };

            if (_burner == null || !_burner.Supported)
            {
                CopyProgressBurnLabel.Content = Properties.Resources.ERROR;
                return;
            }

            _btnBookmarks.Copy(true);
            _burner.Burn(files, ApplicationOptions.Instance.Recording.CloseCds);
        }

        /// <summary>
        /// While the image is built the burner's status line shows; while writing, the share of
        /// sectors written.
        /// </summary>
        private void OnCDBurnerProgress(BurnData bd)
        {
            string text = bd.task == BURN_MEDIA_TASK.BURN_MEDIA_TASK_FILE_SYSTEM || bd.sectorCount <= 0
                ? bd.statusMessage
                : $"{(bd.lastWrittenLba - bd.startLba) * 100 / bd.sectorCount}%";
            Dispatcher.Invoke(() => CopyProgressBurnLabel.Content = text);
        }

        #endregion

        #region Options tab

        /// <summary>
        /// Shows the options in the grid and the remote API's state, and sets the controls that
        /// follow the options.
        /// </summary>
        private void OnOptionsChange()
        {
            OptionsGrid.SelectedObject = ApplicationOptions.Instance;

            WebApiStatus.Text = ApplicationOptions.Instance.RemoteSecurity.EnableApi
                ? Properties.Resources.API_ON
                : Properties.Resources.API_OFF;
            WebApiTypes.Text = ApiSettings.GetEnabledApisAsText();
            IpAddress.Text = LocalIpAddress.GetLocalIp4Address();
            ApiCode.Text = ApplicationOptions.Instance.RemoteSecurity.ApiCode ?? string.Empty;

            CbAutomated.IsChecked = ApplicationOptions.Instance.Recording.AutomatedRecording;
            CbAutomated.IsEnabled = !ApplicationOptions.Instance.Recording.LockAutoRecord;
            CbAdaptiveTiming.IsChecked = ApplicationOptions.Instance.AdaptiveTiming.AdaptiveTimingMidWeekFlag;
            CbSundayAdaptiveTiming.IsChecked = ApplicationOptions.Instance.AdaptiveTiming.AdaptiveTimingSundayFlag;
            CbAdaptiveTiming.IsEnabled = CbSundayAdaptiveTiming.IsEnabled = !ApplicationOptions.Instance.AdaptiveTiming.LockAdaptiveTiming;
            BtnBell.Visibility = ApplicationOptions.Instance.TimerGeneral.ShowBell ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OnOptionsHelpClick(object sender, RoutedEventArgs e)
        {
            HelpSupport.Launch();
        }

        /// <summary>
        /// Opens or closes every group of the options grid at once.
        /// </summary>
        private void ExpandOptionsClick(object sender, RoutedEventArgs e)
        {
            _optionsExpanded = !_optionsExpanded;
            foreach (var expander in FindChildren<Expander>(OptionsGrid))
            {
                expander.IsExpanded = _optionsExpanded;
            }
            ExpandBtn.Content = _optionsExpanded ? Properties.Resources.COLLAPSE : Properties.Resources.EXPAND;
        }

        private static IEnumerable<T> FindChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                if (child is T found)
                    yield return found;
                foreach (var descendant in FindChildren<T>(child))
                    yield return descendant;
            }
        }

        /// <summary>
        /// After an install the song data is read again, so new songs can be played.
        /// </summary>
        private void UpdateMp3BtnClick(object sender, RoutedEventArgs e)
        {
            var songInstWindow = new SongInstallationWindow { Owner = this };
            songInstWindow.ShowDialog();
            if (songInstWindow.SomeChangesMade())
            {
                InitSongData(_songTypeToBeUsed);
                _playerControls.SetSongData(_songData);
            }
        }

        /// <summary>
        /// Fetches the meetings feed of the media language and downloads, in the background, the
        /// media of today's and later meetings into their media calendar folders (one folder per
        /// slideshow for its images, videos beside them). Files already there are not fetched again.
        /// </summary>
        private void MediaDownloadsBtnClick(object sender, RoutedEventArgs e)
        {
            MediaDownloadsButton.IsEnabled = false;
            string congName = _congName;
            Task.Run(() => DownloadMeetingMedia(congName)).ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    SoundBoxEventLog.WriteEventLogError(t.Exception.ToString());
                    _toaster.ShowWarning(t.Exception.GetBaseException().Message, null);
                }
                Dispatcher.Invoke(() => MediaDownloadsButton.IsEnabled = true);
            });
        }

        private void DownloadMeetingMedia(string congName)
        {
            string language = MediaCulture.CurrentMediaCultureBase.TwoLetterISOLanguageName;
            var feed = WebLoad.XDocLoadWithUserAgent(StaticWebDataFiles.MeetingsFeedUrl1(language),
                                                     StaticWebDataFiles.MeetingsFeedUrl2(language));
            Meetings meetings;
            using (var reader = feed.CreateReader())
            {
                meetings = (Meetings)new XmlSerializer(typeof(Meetings)).Deserialize(reader);
            }

            int done = 0;
            int failed = 0;
            using (var downloader = new Downloader())
            {
                downloader.ShouldContinue += (s, args) => args.Continue = !_closingApp;
                downloader.FileDownloaded += (s, args) =>
                {
                    if (args.ErrorCondition)
                        failed++;
                    else
                        done++;
                };

                foreach (var meeting in meetings.Items.Where(m => m.Date.Date >= DateTime.Today))
                {
                    string folder = FolderManager.GetDefinitiveMediaCalendarFolderForDate(congName, meeting.Date);
                    foreach (var slideshow in meeting.Slideshows.Where(s => !s.ShouldRemove))
                    {
                        string slideshowFolder = Downloader.GetLocalSlideshowPath(slideshow.Title, folder);
                        foreach (var item in slideshow.Items)
                        {
                            // A slideshow's folder holds its images; its videos go into the meeting's
                            // folder, as dropped videos do, where the video page lists them.
                            string itemPath = Downloader.GetLocalMediaItemPath(item.Url, item.Title, slideshowFolder);
                            if (MediaPlayBackFiles.GetSupportedVideoExtensions().Contains(Path.GetExtension(itemPath), StringComparer.OrdinalIgnoreCase))
                                itemPath = Downloader.GetLocalMediaItemPath(item.Url, item.Title, folder);
                            downloader.Add(item.Url, itemPath);
                        }
                    }
                }

                downloader.Download();
            }

            if (failed > 0)
                _toaster.ShowWarning(string.Format(Properties.Resources.MEDIA_DOWNLOADS_FAILED, failed), null);
            else
                _toaster.ShowSuccess(string.Format(Properties.Resources.MEDIA_DOWNLOADS_DONE, done), null);
        }

        private void CreditsBtnClick(object sender, RoutedEventArgs e)
        {
            new CreditsBox { Owner = this }.ShowDialog();
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            if (e.Uri != null)
            {
                OpenWithShell(e.Uri.AbsoluteUri);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Hands a folder or address to the shell's default handler.
        /// </summary>
        private static void OpenWithShell(string target)
        {
            try
            {
                Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                SoundBoxEventLog.WriteEventLogError(ex.ToString());
            }
        }

        #endregion

        #region Timer tab

        /// <summary>
        /// Entry 0 is "no timer window"; then one entry per monitor. The chosen index is kept in
        /// the timer-window options, and the combo is locked on a monitor when that option is on.
        /// </summary>
        private void FillItemTimerTargetMonitorCombo()
        {
            var screens = _monitors;
            var names = new List<string> { Properties.Resources.MEDIA_NO_MONITOR };
            for (int i = 0; i < screens.Length; i++)
            {
                string displayName = i < ApplicationOptions.Instance.DisplayNames.Count
                    ? ApplicationOptions.Instance.DisplayNames[i]
                    : screens[i].DeviceName;
                names.Add($"{i + 1}: {displayName} ({screens[i].Bounds.Width} x {screens[i].Bounds.Height})");
            }

            int index = ApplicationOptions.Instance.TimerWindow.TimerMonitorIndex;
            if (index >= names.Count)
            {
                index = 0;
            }

            _fillingTimerMonitorCombo = true;
            try
            {
                TargetTimerMonitorCombo.ItemsSource = names;
                TargetTimerMonitorCombo.SelectedIndex = index;
            }
            finally
            {
                _fillingTimerMonitorCombo = false;
            }

            LockTimerMonitorCombo();
        }

        private void LockTimerMonitorCombo()
        {
            TargetTimerMonitorCombo.IsEnabled = !(ApplicationOptions.Instance.TimerWindow.LockTimerTarget &&
                                                  TargetTimerMonitorCombo.SelectedIndex > 0);
        }

        /// <summary>
        /// The list is filled again each time it opens, so it follows the chosen index.
        /// </summary>
        private void TargetTimerMonitorCombo_DropDownOpened(object sender, EventArgs e)
        {
            FillItemTimerTargetMonitorCombo();
        }

        private void TargetTimerMonitorCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
            if (_fillingTimerMonitorCombo || TargetTimerMonitorCombo.SelectedIndex < 0)
                return;

            ApplicationOptions.Instance.TimerWindow.TimerMonitorIndex = TargetTimerMonitorCombo.SelectedIndex;
            LockTimerMonitorCombo();
            // A window already showing stays where it is, so it is hidden first and shown again
            // on the new monitor.
            _platformTimerWindow?.Hide();
            InitPlatformTimerWindow();
        }

        private void BellBtnClick(object sender, RoutedEventArgs e)
        {
            PlayBellInternal();
        }

        /// <summary>
        /// The weekday and weekend boxes share these handlers and are kept in step.
        /// </summary>
        private void CbCircuitVisit_Checked(object sender, RoutedEventArgs e)
        {
            SetCircuitVisit(true);
        }

        private void CbCircuitVisit_Unchecked(object sender, RoutedEventArgs e)
        {
            SetCircuitVisit(false);
        }

        private void SetCircuitVisit(bool value)
        {
            CbCircuitVisit.IsChecked = value;
            CbCircuitVisitSunday.IsChecked = value;
            _talkTimers?.SetCircuitVisit(value);
        }

        private void CbFirstMtgOfMonth_Checked(object sender, RoutedEventArgs e)
        {
            if (_talkTimers != null)
                _talkTimers.FirstMeetingOfMonth = true;
        }

        private void CbFirstMtgOfMonth_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_talkTimers != null)
                _talkTimers.FirstMeetingOfMonth = false;
        }

        private void CbAdaptiveTiming_Checked(object sender, RoutedEventArgs e)
        {
            ApplicationOptions.Instance.AdaptiveTiming.AdaptiveTimingMidWeekFlag = true;
        }

        private void CbAdaptiveTiming_Unchecked(object sender, RoutedEventArgs e)
        {
            ApplicationOptions.Instance.AdaptiveTiming.AdaptiveTimingMidWeekFlag = false;
        }

        private void CbSundayAdaptiveTiming_Checked(object sender, RoutedEventArgs e)
        {
            ApplicationOptions.Instance.AdaptiveTiming.AdaptiveTimingSundayFlag = true;
        }

        private void CbSundayAdaptiveTiming_Unchecked(object sender, RoutedEventArgs e)
        {
            ApplicationOptions.Instance.AdaptiveTiming.AdaptiveTimingSundayFlag = false;
        }

        private void HomeTimerStart_Click(object sender, RoutedEventArgs e)
        {
            _homePageTimer?.Start();
        }

        private void HomeTimerStop_Click(object sender, RoutedEventArgs e)
        {
            _homePageTimer?.Stop();
        }

        #endregion

        #region Media tab

        private DragAndDropHelper GetDragAndDropHelper()
        {
            return _dragAndDropHelper ??= new DragAndDropHelper(_congName, _mediaPageController);
        }

        /// <summary>
        /// Media files and folders may be dropped only while nothing is being shown.
        /// </summary>
        private void LbMediaItems_DragEnter(object sender, DragEventArgs e)
        {
            e.Effects = GetDragAndDropHelper().CanDropOrPaste(e.Data) ? DragDropEffects.Copy : DragDropEffects.None;
            e.Handled = true;
        }

        private void LbMediaItems_Drop(object sender, DragEventArgs e)
        {
            var helper = GetDragAndDropHelper();
            if (helper.CanDropOrPaste(e.Data))
            {
                helper.CopyMediaFiles(e.Data);
            }
            e.Handled = true;
        }

        /// <summary>
        /// A click on the list's empty space clears the selection.
        /// </summary>
        private void LbMediaItems_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (ItemsControl.ContainerFromElement(LbMediaItems, e.OriginalSource as DependencyObject) == null)
            {
                LbMediaItems.SelectedItem = null;
            }
        }

        /// <summary>
        /// A media item's picture has a tooltip only when the item can show one (the option is on
        /// and it is an image or a video): the picture at the monitor's shape, zoomed about its
        /// centre as the item is adjusted for the target monitor.
        /// </summary>
        private void MediaImageTooltipOpening(object sender, ToolTipEventArgs e)
        {
            var picture = (FrameworkElement)sender;
            var item = picture.DataContext as MediaListItem;
            if (item == null || !item.CanShowTooltip)
            {
                e.Handled = true;
                return;
            }
            var zoom = item.TooltipImageZoom;
            var image = new Image
            {
                Source = item.Thumbnail,
                RenderTransformOrigin = item.TooltipCentrePos,
                RenderTransform = new ScaleTransform(zoom, zoom)
            };
            picture.ToolTip = new Border { Width = item.TooltipWidth, Height = item.TooltipHeight, ClipToBounds = true, Child = image };
        }

        #endregion
    }
}
