/*
 * Runs the main window's playback, recording and meeting-timing behaviour. Window events restore
 * settings and may start background music. A song play request resolves a file and passes it to
 * the song player, and the player's start, stop and progress events then update controls, lyrics,
 * countdown and talk timers. Shared fields carry state between UI handlers and player callbacks: a
 * null _currentlyPlayingControlGrp marks background music, and _shouldStopBackground, _recording
 * and _storingMtgTimings gate later steps. InitSound creates the sound system, song player and
 * recorder that the playback and recording methods use, so it has to run before them.
 */
using System;
using System.Windows;
using System.Threading.Tasks;
using log4net;
using System.IO;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Diagnostics;
using System.Windows.Input;
using System.Linq;
using System.Windows.Threading;
using System.Threading;

using SoundBox;
using SoundBox.Core;
using SoundBox.Lyrics2017;
using SoundBox2014.AppOptions;
using SoundBox2014.FilePresentation;
using SoundBox2014.FolderManagement;
using SoundBox2014.LocalDataStore;
using SoundBox.MediaJuice;
using SoundBox2014.player;
using SoundBox2014.SongAndLyricInstallation.Models;
using SoundBox2014.SongLyrics;
using SoundBox2014.SongPlayback;
using SoundBox.TimingReport;

using System.Diagnostics.Eventing.Reader;

namespace SoundBox2014
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Timing Reports

        /// <summary>
        /// Called when the closing song stops after the meeting has started. Valid timings are
        /// saved on the calling thread. The report and purge then run on a background task, and
        /// while that task runs _storingMtgTimings keeps Window_Closing from closing the window.
        /// </summary>
        private void GenerateTimingReport()
        {
            if (LocalDataStore.LocalDataStore.ValidCurrentMeetingTimes())
            {
                _log.Debug("Storing meeting timings");
                LocalDataStore.LocalDataStore.Save();

                // Set before the task starts so Window_Closing sees it at once. The continuation
                // clears it after the task body ends, and because that body catches every
                // exception, the flag is reset either way.
                _storingMtgTimings = true;
                Task.Run(() =>
                {
                    Thread.Sleep(5000); // Sleep 5 seconds so that we have clean break from the playing of a closing song
                    try
                    {
                        if (ApplicationOptions.Instance.TimerGeneral.GenerateReports)
                        {
                            _log.Debug("Timing report generation starting");
                            var reportfile = TimingReportGeneration.Execute(_congName);
                            // The path is logged only when the generator returned a non-empty path
                            // that also exists on disk.
                            if (!String.IsNullOrEmpty(reportfile) &&
                                System.IO.File.Exists(reportfile))
                            {
                                _log.Debug("Timing report generated: " + reportfile);
                            }
                        }
                        // Old reports are purged even when report generation is switched off in
                        // the options.
                        PurgeTimingReports();
                    }
                    catch (Exception e)
                    {
                        // Errors go to the event log and are not rethrown, so the task completes
                        // and the continuation still resets the flag.
                        SoundBoxEventLog.WriteEventLogError(e.ToString());
                    }
                }).ContinueWith(task => _storingMtgTimings = false);
            }
            else
            {
                // Invalid timings are purged rather than saved, so they do not remain in the local
                // store.
                LocalDataStore.LocalDataStore.PurgeCurrentMeetingTimes();
                _log.Warn("Meeting times invalid so not stored");
            }
        }

        #endregion

        #region Media Control

        /// <summary>
        /// Returns the mp3 file - if necessary the substituted mp3 file in the case of video songs...
        /// </summary>
        /// <param name="songnumber"></param>
        /// <returns></returns>
        private string GetSongFileToPlay(SongPlayerCtrlGroup ctrls, int songnumber)
        {
            bool shouldDisplayLyrics = ctrls.ShouldShowLyrics;

            string file = _songData.GetSongFile(songnumber);
            // A video song can be shown only when lyrics are wanted and a target monitor is chosen
            // (combo index above 0); otherwise the song's fallback mp3 is used. For example, a
            // video song with lyrics on but the monitor combo at index 0 switches to the mp3.
            if (SongData.IsVideo(file))
            {
                if (!shouldDisplayLyrics || MediaTargetMonitorCombo.SelectedIndex <= 0)
                {
                    file = _songData.GetFallbackMp3(songnumber);
                    // With no fallback mp3 the method returns null. The missing target monitor is
                    // reported first, and the missing mp3 only once a monitor is selected. The
                    // progress bar is closed because nothing will play.
                    if (file == null)
                    {
                        if (MediaTargetMonitorCombo.SelectedIndex <= 0)
                        {
                            SimpleMessageBox.ShowError(this, Properties.Resources.MUST_SPECIFY_TARGET);
                        }
                        else if (!shouldDisplayLyrics)
                        {
                            SimpleMessageBox.ShowError(this, Properties.Resources.NO_MP3);
                        }
                        ctrls.CloseProgressBar();
                    }
                }
            }

            return file;
        }

        /// <summary>
        /// Plays a numbered song for one control group. It resolves the file and records the song
        /// start in the local data store, plus the actual meeting end for the closing song. It then
        /// starts playback and, in automated mode, drives the recorder.
        /// </summary>
        private void OnPlaySong(SongPlayerCtrlGroup ctrls, SongPlayerCtrlGroups.WhichSong ws, int songnumber)
        {
            var file = GetSongFileToPlay(ctrls, songnumber);
            if (file != null)
            {
                SoundBoxEventLog.WriteEventLogInfo(String.Format("Playing {0} Song. Number = {1}, File = {2}",
                                                                      ws,
                                                                      songnumber,
                                                                      file));

                // Timings are stored before playback is attempted, so a failed Play still leaves a
                // song-start entry.
                LocalDataStore.LocalDataStore.InsertSongStart(String.Format(Properties.Resources.SONG, songnumber));
                if (ws == SongPlayerCtrlGroups.WhichSong.Closing)
                {
                    // For the closing song, the moment it starts is stored as the actual end of
                    // the meeting.
                    LocalDataStore.LocalDataStore.InsertActualMeetingEnd();
                }

                try
                {
                    HideCountdown();
                    _eventNotifier?.NotifyStartSong();
                    // Assigned before Play so OnSongStart and OnSongStop can tell a numbered song
                    // from background music, for which this field is null.
                    _currentlyPlayingControlGrp = ctrls;
                    _songPlayer.Play(_mediaPageController, file);
                } 
                catch (FModException fex)
                {
                    SoundBoxEventLog.WriteEventLogError(fex.ToString());
                    _songPlayer.Stop();
                    SimpleMessageBox.ShowError(this, fex.Message);
                }
                catch (Exception ex)
                {
                    SoundBoxEventLog.WriteEventLogError(ex.ToString());
                    _songPlayer.Stop();
                }

                // In automated mode the first song starts a recording. While recording, every
                // later song except the closing one starts a new track, so the closing song stays
                // on the current track.
                if (_automatedMode)
                {
                    if (_recording)
                    {
                        if (ws != SongPlayerCtrlGroups.WhichSong.Closing)
                        {
                            StartNewTrack();
                        }
                    }
                    else
                    {
                        StartRecording();
                    }
                }
            }
            else
            {
                ctrls.CloseProgressBar();
            }
        }

        #endregion

        /// <summary>
        /// The tabs can still be selected in code; only their headers are collapsed to zero height
        /// and removed from the keyboard Tab order.
        /// </summary>
        private void HideTabHeaders()
        {
            // Code to hide the headers...
            foreach (TabItem ti in MainTabCtrl.Items)
            {
                ti.Height = 0;
                ti.IsTabStop = false;
            }
        }

        /// <summary>
        /// Scales each minimum by 96 divided by the DPI. For example, MinWidth 800 with _dpiX 120
        /// becomes 800 * 96 / 120 = 640.
        /// </summary>
        private void AdjustMinMaxDimensions()
        {
            // Adjust the min dimensions
            MinHeight = (MinHeight * 96) / _dpiY;
            MinWidth = (MinWidth * 96) / _dpiX;
        }

        #region Window Events

        /// <summary>
        /// Runs when the window has loaded. It applies the DPI-adjusted minimums and warns about
        /// display scaling. It also restores the saved placement, checks btnPlay, focuses the
        /// opening song box, may start background music and fills both monitor combos.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            AdjustMinMaxDimensions();

            // Check the scaling...
            CheckScaling();

            // Load window settings...
            MainWindowSettings mws = new MainWindowSettings();
            this.Top = mws.WindowTop;
            this.Left = mws.WindowLeft;

            // You have to set state after the top/left is set :)
            if (mws.WindowState == WindowState.Normal)
            {
                // Width and height are applied only when the saved state is Normal, matching
                // Window_Closing, which saves size and position only in that state.
                this.Width = mws.WindowWidth;
                this.Height = mws.WindowHeight;
            }
            this.WindowState = mws.WindowState;

            btnPlay.IsChecked = true;

            _playerControls.FocusOpeningSong();
            if (ShouldAutoPlayBackground())
            {
                StartPlayingBackgroundMusic();
                _eventNotifier?.NotifyStartBackgroundMusic();
            }

            FillItemTimerTargetMonitorCombo();

            _mediaPageController.FillVideoTargetMonitorCombo();

            if (!Utils.IsSoundBoxEndOfLife())
            {
                DisplayEndOfLifeToast();
            }

            // Once end of life is reached the links panel is hidden; before that it stays visible.
            SoundBoxLinks.Visibility =
                (Utils.IsSoundBoxEndOfLife()) ? Visibility.Hidden : Visibility.Visible;
        }

        /// <summary>
        /// Returns true only when play-on-launch is enabled and the current UTC time is not earlier
        /// than MtgEndTime. An earlier time is logged and gives false.
        /// </summary>
        private bool ShouldAutoPlayBackground()
        {
            if (ApplicationOptions.Instance.BackgroundMusic.PlayOnLaunch)
            {
                var from = ApplicationOptions.Instance.MtgEndTime;
                if (DateTime.UtcNow < from)
                {
                    _log.Info("Not launching background music on startup because it looks like the meeting has already started");
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Turns the device transform back into an effective DPI. At 125% scaling M11 is 1.25,
        /// giving 96 * 1.25 = 120, which differs from 96 and raises the warning toast. If the
        /// window has no composition target yet, nothing is checked.
        /// </summary>
        private void CheckScaling()
        {
            var presentationSource = PresentationSource.FromVisual(this);
            if (presentationSource?.CompositionTarget != null)
            {
                var actualX = (int) (96*presentationSource.CompositionTarget.TransformToDevice.M11);
                var actualY = (int) (96*presentationSource.CompositionTarget.TransformToDevice.M22);
                if (actualX != 96 ||
                    actualY != 96)
                {
                    _toaster.ShowWarning(Properties.Resources.SCALING_100_NEEDED, null);
                }
            }
        }

        /// <summary>
        /// Replaces any previous song data. The song-number, lyric and background-music methods all
        /// read _songData, so it must be set before they run.
        /// </summary>
        private void InitSongData(SongTypeInstalled songTypeToBeUsed)
        {
            _log.Debug("Initialising song data");

            _songData = new SongData(songTypeToBeUsed, _toaster);
        }

        /// <summary>
        /// On Return in a song number box, a valid number moves focus to the next song box, while
        /// an invalid one selects all the text for retyping. Other keys are left alone.
        /// </summary>
        void SongNumKeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null &&
                e.Key == Key.Return)
            {
                if (_songData.ValidSong(tb.Text))
                {
                    _playerControls.FocusNextSongTextBox(tb);
                }
                else
                {
                    tb.SelectAll();
                }
            }
        }

        /// <summary>
        /// Creates the sound system, song player and recorder. Having no playback device throws.
        /// Having no recording device only logs, resets the stored recording id to 0 and returns
        /// early, so _recorder and its cancellation source are not created.
        /// </summary>
        private void InitSound()
        {
            _log.Debug("Initialising FMOD sound system");
            
            _soundSystem = new SoundSystem();

            // Playback initialisation
            int device = ApplicationOptions.Instance.Playback.AudioPlaybackDeviceId;

            if (_soundSystem.GetNumPlaybackDrivers() == 0)
            {
                _log.Error("There are no audio playback devices!");
                throw new ApplicationException(Properties.Resources.NO_PLAYER_SPECIFIED);
            }
            else
            {
                // A stored device id past the driver count is reset to 0 and written back to the
                // options. For example, id 3 with only 2 drivers becomes 0.
                if (device >= _soundSystem.GetNumPlaybackDrivers())
                {
                    device = 0;
                    ApplicationOptions.Instance.Playback.AudioPlaybackDeviceId = device;
                }
            }

            try
            {
                // If the chosen device fails to initialise, one retry is made on device 0. A
                // failure on device 0 itself, or on that retry, propagates to the caller.
                _soundSystem.Init(device);
            }
            catch (Exception e)
            {
                _log.Error(e);

                if (device == 0)
                {
                    throw;
                }
                else
                {
                    device = 0;
                    ApplicationOptions.Instance.Playback.AudioPlaybackDeviceId = device;
                    _soundSystem.Init(device);
                }
            }

            _songPlayer = new SongPlayer(_soundSystem);
            // The handlers wired here update controls through the Dispatcher rather than touching
            // them directly.
            _songPlayer.SongStartEvent += OnSongStart;
            _songPlayer.SongStopEvent += OnSongStop;
            _songPlayer.SongLyricEndEvent += SongLyricEndEvent;
            _songPlayer.AudioSongProgressEvent += Mp3PlayerProgressEvent;

            _songPlayer.SetBackgroundVolume(ApplicationOptions.Instance.BackgroundMusic.Volume);  // Initial volume

            // Record Initialisation
            int recorddevice = ApplicationOptions.Instance.Recording.AudioRecordingDeviceId;

            int numDrivers = _soundSystem.GetNumRecordingDrivers();
            if (numDrivers == 0)
            {
                _log.Error("There are no audio recording devices!");
                ApplicationOptions.Instance.Recording.AudioRecordingDeviceId = 0;  // Set to default

                return;
            }

            // Same rule as for playback: a recording id beyond the driver count falls back to 0
            // and is saved.
            if (recorddevice >= numDrivers)
            {
                recorddevice = 0;
                ApplicationOptions.Instance.Recording.AudioRecordingDeviceId = recorddevice;
            }
            
            if (numDrivers != 0)
            {
                // The recorder reports volume, fade, error and finish through these callbacks.
                // HandleAbortRecording later replaces the finish callback with a wrapper.
                _recorder = new Mp3Recorder(_soundSystem,
                                             recorddevice,
                                            GetMp3BitRate(),
                                             false)
                {
                    OnReportVolume = OnRecorderVolume,
                    OnFaded = OnRecorderFaded,
                    OnError = OnRecorderError,
                    OnRecordingFinished = OnRecordingFinished
                };

                // Created together with the recorder; HandleAbortRecording cancels it when a
                // recording is aborted.
                _recordingCancellationTokenSource = new CancellationTokenSource();
            }
        }

        private void SongLyricEndEvent(object sender, EventArgs e)
        {
            HideLyrics();
        }

        /// <summary>
        /// Handles every stop from the player. While background music is on and no stop has been
        /// requested, another snippet is played and nothing else changes. Background music
        /// therefore continues as a chain of snippets until FadeAndStopBackgroundMusic sets
        /// _shouldStopBackground.
        /// </summary>
        private void OnSongStop(object sender, EventArgs e)
        {
            _songStopwatch?.Stop();

            if (_playingBackground && !_shouldStopBackground)
            {
                PlayBackgroundMusicSnippet();
                return;
            }

            _playerControls.SongStopped(_currentlyPlayingControlGrp);
            
            // Buttons and timers are reset on the UI thread. Background-specific cleanup,
            // including hiding a paired background image, runs only when background music was what
            // stopped.
            this.Dispatcher.Invoke(() =>
            {
                _btnBookmarks.Music(false);

                BtnBell.IsEnabled = true;
                _talkTimers.Enable(true);
                SetBackgroundMusicBtnCaption(Properties.Resources.PLAY, Properties.Resources.BACKGROUND_MUSIC);
                BtnPlayBackground.IsEnabled = true;

                if (_playingBackground)
                {
                    _playingBackground = false;

                    if (ApplicationOptions.Instance.BackgroundMusic.PairBackgroundAudioAndImage)
                    {
                        _mediaPageController.HideBackgroundImageAtEndOfBackgroundMusic();
                    }
                }
            });

            // Cleared after handling so the next background session does not start with an old
            // stop request.
            _shouldStopBackground = false;

            // A null group means background music stopped, so no song-stop timing is stored and no
            // song-stop notification is sent.
            if (_currentlyPlayingControlGrp != null)
            {
                LocalDataStore.LocalDataStore.InsertSongStop();

                _eventNotifier?.NotifyStopSong();

                var which = _currentlyPlayingControlGrp.GetWhichSong();
                switch (which)
                {
                    case SongPlayerCtrlGroups.WhichSong.Opening:
                        // _lastTimeTalkTimerWasActive is set in the future: two minutes after the
                        // opening song, and after a middle song 10 seconds at weekends or 30
                        // seconds on weekdays.
                        _lastTimeTalkTimerWasActive = DateTime.UtcNow.AddMinutes(2);
                        break;

                    case SongPlayerCtrlGroups.WhichSong.Middle:
                        _lastTimeTalkTimerWasActive = DateTime.UtcNow.AddSeconds(IsWeekend() ? 10 : 30);
                        break;

                    case SongPlayerCtrlGroups.WhichSong.Closing:
                        _lastSongFinished = DateTime.UtcNow;
                        // The report is tried only if an opening song played earlier, since only
                        // OnSongStart sets _meetingStarted. Errors from it are logged so the stop
                        // handling can finish.
                        if (_meetingStarted)
                        {
                            try
                            {
                                GenerateTimingReport();
                            }
                            catch (Exception e1)
                            {
                                SoundBoxEventLog.WriteEventLogError(e1.ToString());
                            }
                        }
                        break;
                }
            }

            // Reset so later player events count as background music until OnPlaySong assigns a
            // new group.
            _currentlyPlayingControlGrp = null;
        }

        /// <summary>
        /// Resets the lyric-start flag, then on the UI thread disables the bell. Whether
        /// _currentlyPlayingControlGrp is null decides between numbered-song handling and
        /// background handling.
        /// </summary>
        private void OnSongStart(object sender, SongStartEventArgs e)
        {
            _notifiedLyricsOfSongStart = false;
            this.Dispatcher.Invoke(() =>
            {
                BtnBell.IsEnabled = false;
                // Background music clears the group in StartPlayingBackgroundMusic, so null here
                // means a background snippet started; talk timers are left running in that case.
                bool playingBackgroundMusic = (_currentlyPlayingControlGrp == null);
                if (!playingBackgroundMusic)
                {
                    _talkTimers.Stop();
                }
                else if (ApplicationOptions.Instance.BackgroundMusic.PairBackgroundAudioAndImage)
                {
                    _mediaPageController.ShowBackgroundImageAtStartOfBackgroundMusic();
                }
                _playerControls.SongStarted(_currentlyPlayingControlGrp);
                _btnBookmarks.Music(true);

                if (!playingBackgroundMusic)
                {
                    BtnPlayBackground.IsEnabled = false;
                    _lastSongFinished = null;

                    // Starting the opening song marks the meeting as started and sets the
                    // talk-timer meeting start 20 seconds before now.
                    if (_currentlyPlayingControlGrp.GetWhichSong() == SongPlayerCtrlGroups.WhichSong.Opening)
                    {
                        _talkTimers.MtgStartTimeUtc = DateTime.UtcNow - TimeSpan.FromSeconds(20);
                        _meetingStarted = true;
                    }

                    // Lyrics are shown here only for audio songs; video songs never reach
                    // DisplayLyrics from this handler.
                    if (!e.IsVideoSong)
                    {
                        DisplayLyrics();
                    }
                }

            });
        }

        /// <summary>
        /// Runs for each player progress report. It updates the song group's progress bar, fades
        /// out background music when the auto-stop time is reached, and starts the lyric stopwatch
        /// once per song.
        /// </summary>
        private void Mp3PlayerProgressEvent(object sender, MP3PlayerProgressEventArgs e)
        {
            // Music Progress Update
            if (_currentlyPlayingControlGrp != null)
            {
                _currentlyPlayingControlGrp.Progress(e.PercentageComplete);
            }

            // Check we have not stopped it...
            if (_playingBackground &&
                !_shouldStopBackground)
            {
                // Setting _autoStoppedBackgroundMusic makes WithinAutoStopTimeOfTheHour return
                // false afterwards, so the fade and its toast happen only once.
                if (WithinAutoStopTimeOfTheHour())
                {
                    this.Dispatcher.Invoke(new Func<bool>(FadeAndStopBackgroundMusic));
                    _toaster.ShowInfo(Properties.Resources.BACKGROUND_FADED, null);
                    _autoStoppedBackgroundMusic = true;
                }
            }

            // The stopwatch starts once a numbered song has played for more than 1000 ms. It
            // starts once per song because OnSongStart resets _notifiedLyricsOfSongStart. It is
            // seeded with the player's elapsed milliseconds rather than zero.
            if (!_playingBackground &&
                !_notifiedLyricsOfSongStart &&
                e.Status == PlayerStatus.PlayingSong &&
                e.ElapsedMs > 1000)
            {
                _notifiedLyricsOfSongStart = true;

                // A single stopwatch object is created on first use and then restarted for each
                // later song.
                if (_songStopwatch == null)
                {
                    _songStopwatch = new SongStopWatch(e.ElapsedMs);
                }
                else
                {
                    _songStopwatch.Restart(e.ElapsedMs);
                }

                _mediaPageController.NotifyOfSongStart(_songStopwatch);
            }
        }

        /// <summary>
        /// When the finish is part of a track change (_newTrackTransition), the record indicator
        /// stays on and a new recording starts on the UI thread. Otherwise the indicator is
        /// switched off. The tags button is enabled in both cases.
        /// </summary>
        private void OnRecordingFinished(string filePath, DateTime recordingDate)
        {
            _eventNotifier?.NotifyStopRecord();

            if (!_newTrackTransition)
            {
                _btnBookmarks.Record(false);
            }

            this.Dispatcher.Invoke(() =>
            {
                BtnMp3Tags.IsEnabled = true;
            });
            
            if (_newTrackTransition)
            {
                _newTrackTransition = false;
                this.Dispatcher.Invoke(StartRecording);
            }
        }

        /// <summary>
        /// Bit rates outside the listed set fall back to 64. For example, a stored 100 returns 64,
        /// while 128 is returned unchanged.
        /// </summary>
        private uint GetMp3BitRate()
        {
            // Valid values: 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256 and 320
            uint bitrate = (uint)ApplicationOptions.Instance.Recording.AudioRecordingBitRate;
            switch (bitrate)
            {
                case 32:
                case 40:
                case 48:
                case 56:
                case 64:
                case 80:
                case 96:
                case 112:
                case 128:
                case 160:
                case 192:
                case 224:
                case 256:
                case 320:
                    break;
                default:
                    bitrate = 64u;
                    break;
            }

            return bitrate;
        }

        private void OnRecorderVolume(int level, int smoothedLevel)
        {
            this.Dispatcher.Invoke(() =>
            {
                // Masking with Int32.MaxValue keeps tick values non-negative. The VU meter updates
                // on every call, while the recording time label is limited to roughly every 100 ms
                // and the file summary to every 15 seconds.
                int ticks = Environment.TickCount & Int32.MaxValue;

                _vuDisplay.Value = smoothedLevel;

                if (Math.Abs(ticks - _ticksLastUpdatedRecordingTime) > 100) // Approx 10 fps
                {
                    _ticksLastUpdatedRecordingTime = ticks;
                    LabelRecordingTime.Content = GetRecordingTime();
                }

                if (Math.Abs(ticks - _ticksLastUpdatedRecordedFiles) > 15000) // Every 15 seconds
                {
                    _ticksLastUpdatedRecordedFiles = ticks;
                    UpdateRecordingSummary(false);
                }
            });
        }

        #endregion

        #region Countdown

        private void HideCountdown()
        {
            this.Dispatcher.Invoke(() =>
            {
                _mediaPageController.HideCountdown();
            });
        }

        private void ShowCountdown(int secsElapsed)
        {
            // The countdown is shown only while background music plays, JWL mode is off and the
            // dispatcher has not begun shutting down.
            if (_playingBackground &&
                !ApplicationOptions.Instance.MediaGeneral.JWLMode &&
                !Dispatcher.HasShutdownStarted)
            {
                this.Dispatcher.Invoke(() =>
                {
                    _mediaPageController.ShowCountdown(secsElapsed);
                });
            }
        }

        #endregion

        #region Lyrics

        /// <summary>
        /// Expects _currentlyPlayingControlGrp to be non-null, as it is when OnSongStart calls this
        /// for a numbered song. Lyrics are skipped for song numbers of 0 or less and when the
        /// -nolyrics switch is given. The installed song type picks the legacy or the 2017 format.
        /// </summary>
        private void DisplayLyrics()
        {
            if (_currentlyPlayingControlGrp.ShouldShowLyrics)
            {
                _log.Debug("DisplayLyrics");

                var songNum = _currentlyPlayingControlGrp.GetSongNumber();
                if (songNum > 0)
                {
                    _log.Debug("Song Number " + songNum);

                    if (!CommandLineParser.Instance.IsSwitchSet("-nolyrics"))
                    {
                        switch (_songTypeToBeUsed)
                        {
                            case SongTypeInstalled.Old:
                                DisplayLegacyLyrics(songNum);
                                break;

                            case SongTypeInstalled.New2017:
                                Display2017Lyrics(songNum);
                                break;
                        }
                    }
                    else
                    {
                        _log.Debug("No Lyrics option is set");
                    }
                }
            }
        }

        /// <summary>
        /// Opens the lyrics folder on every call. A missing entry shows a warning toast instead of
        /// lyrics.
        /// </summary>
        private void Display2017Lyrics(int songNum)
        {
            var lyrics = new SoundBox.Lyrics2017.Lyrics2017(FolderManager.GetLyricsFolder());
            var item = lyrics.Get(songNum);
            if (item != null)
            {
                _log.Debug("Invoking Media Page Controller for lyrics");
                _mediaPageController.Show2017Lyrics(item);
            }
            else
            {
                _log.Debug("Lyrics not found");
                _toaster.ShowWarning(Properties.Resources.LYRICS_NOT_FOUND, null);
            }
        }

        /// <summary>
        /// Legacy lyrics need the song's length, intro seconds and fudge seconds from _songData.
        /// Control data is read on first use and cached in _lyricControlData for later songs.
        /// </summary>
        private void DisplayLegacyLyrics(int songNum)
        {
            _log.Debug("Creating LyricsManager");
            LyricsManager lyricsMgr = new LyricsManager();
            IEnumerable<string> lyrics = lyricsMgr.GetLyricsForSong(songNum);
            if (lyrics == null) _log.Debug("Could not generate lyrics");

            if (_lyricControlData == null)
            {
                _log.Debug(@"Getting lyric control data");
                _lyricControlData = lyricsMgr.GetControlData();
            }

            // Only play if it is found
            if (lyrics != null)
            {
                int lyricLengthMillisecs = _songData.GetSongLengthMillisecs(songNum);
                int introSecs = _songData.GetIntroSecs(songNum);
                int fudge = _songData.GetFudgeSecs(songNum);

                _log.Debug($"Lyrics length = {lyricLengthMillisecs}ms, delay = {introSecs}s, fudge = {fudge}s");

                LyricControlDataSong lycSpecific = _lyricControlData.Get(songNum);

                // The general scrolling delay is added to the fudge only when the song has no
                // specific entry or its own delay is zero. For example, fudge 2 with
                // _lyricControlData.Songs.ScrollingDelay of 3 becomes 5.
                if (_lyricControlData.ScrollingDelay != 0)
                {
                    if (lycSpecific == null ||
                        lycSpecific.ScrollingDelay == 0)
                    {
                        fudge += _lyricControlData.Songs.ScrollingDelay;
                        _log.Debug($"Control data adjustment made - fudge = {fudge}s");
                    }
                }

                _log.Debug("Invoking Media Page Controller for lyrics");

                // The current UTC time is passed as the start reference from which the controller
                // times the lyrics.
                _mediaPageController.ShowLyrics(lyrics,
                                                DateTime.UtcNow,
                                                lyricLengthMillisecs,
                                                introSecs,
                                                fudge,
                                                lycSpecific);
            }
            else
            {
                _log.Debug("Lyrics not found");
                _toaster.ShowWarning(Properties.Resources.LYRICS_NOT_FOUND, null);
            }
        }

        /// <summary>
        /// Reached from the player's lyric-end event, so controls are updated through the
        /// Dispatcher. The flag tells the controller whether legacy lyrics are being hidden.
        /// </summary>
        private void HideLyrics()
        {
            this.Dispatcher.Invoke(() =>
            {
                UpdateMp3Button.IsEnabled = true;
                _mediaPageController.HideLyrics
                    (_songTypeToBeUsed == SongTypeInstalled.Old);
            });
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Uses local time, so Saturday and Sunday are judged by the machine's clock; OnSongStop
        /// picks the shorter middle-song delay on those days.
        /// </summary>
        private bool IsWeekend()
        {
            DateTime dt = DateTime.Now;
            return (dt.DayOfWeek == DayOfWeek.Saturday ||
                    dt.DayOfWeek == DayOfWeek.Sunday);
        }

        #endregion

        private void SetBackgroundMusicBtnCaption(string s1, string s2)
        {
            // The two caption parts are swapped for languages that put them
            // in the other order (Turkish and German)...

            if (_currentCulture.TwoLetterISOLanguageName.Equals("tr", StringComparison.OrdinalIgnoreCase) ||
                _currentCulture.TwoLetterISOLanguageName.Equals("de", StringComparison.OrdinalIgnoreCase))
            {
                TblockPlayBackground1.Text = s2;
                TblockPlayBackground2.Text = s1;
            }
            else
            {
                TblockPlayBackground1.Text = s1;
                TblockPlayBackground2.Text = s2;
            }

            TblockPlayBackground1.TextAlignment = TextAlignment.Center;
            TblockPlayBackground2.TextAlignment = TextAlignment.Center;
        }

        /// <summary>
        /// Reports whether the countdown should run and how many seconds of it have passed. The
        /// target is the command-line start time of day if one was given, otherwise the next hour
        /// or half hour. The countdown runs from CountdownMinutes before the target until
        /// SECS_IN_10 seconds before it, and it is off once _completedCountdown is set.
        /// </summary>
        private bool WithinCountdownTime(out int secsElapsed)
        {
            if (!ApplicationOptions.Instance.CountdownTimer.EnableCountdown ||
                _completedCountdown)
            {
                secsElapsed = 0;
                return false;
            }

            DateTime dt = DateTime.Now;

            if (_meetingStartTimeFromCmdLine != null)
            {
                // Meeting start time was passed as an arguement
                TimeSpan diff = _meetingStartTimeFromCmdLine.Value -dt.TimeOfDay;
                int totsecs = (int) diff.TotalSeconds;
                if (totsecs <= ApplicationOptions.Instance.CountdownTimer.CountdownMinutes * SECS_IN_MINUTE &&
                    totsecs > SECS_IN_10)
                {
                    // secsElapsed is CountdownMinutes * SECS_IN_MINUTE minus the seconds
                    // remaining, so it counts up from 0 at the start of the window.
                    secsElapsed = ApplicationOptions.Instance.CountdownTimer.CountdownMinutes * SECS_IN_MINUTE - totsecs;
                    return true;
                }
            }
            else
            {
                // Seconds left to the next hour, from the local minute and second. When more than
                // SECS_IN_HALFHOUR remain, the half hour is checked as a target too.
                int secsToHour = SECS_IN_HOUR - (dt.Minute * SECS_IN_MINUTE + dt.Second);
                if (secsToHour <= ApplicationOptions.Instance.CountdownTimer.CountdownMinutes * SECS_IN_MINUTE &&
                    secsToHour > SECS_IN_10)
                {
                    secsElapsed = ApplicationOptions.Instance.CountdownTimer.CountdownMinutes * SECS_IN_MINUTE - secsToHour;
                    return true;
                }

                if (secsToHour > SECS_IN_HALFHOUR)
                {
                    int secsToHalfHour = secsToHour - SECS_IN_HALFHOUR;
                    if (secsToHalfHour <= ApplicationOptions.Instance.CountdownTimer.CountdownMinutes * SECS_IN_MINUTE &&
                        secsToHalfHour > SECS_IN_10)
                    {
                        secsElapsed = ApplicationOptions.Instance.CountdownTimer.CountdownMinutes * SECS_IN_MINUTE - secsToHalfHour;
                        return true;
                    }
                }
            }

            secsElapsed = 0;
            return false;
        }

        /// <summary>
        /// Returns true when auto-stop is enabled and has not already fired, and the seconds left
        /// to the command-line start time, or to the next hour or half hour, are at most
        /// AutoStopSecs. There is no lower bound: with a command-line time, any moment after it
        /// also qualifies because the difference becomes negative.
        /// </summary>
        private bool WithinAutoStopTimeOfTheHour()
        {
            if (ApplicationOptions.Instance.BackgroundMusic.AutoStopSecs == 0 ||
                _autoStoppedBackgroundMusic)
            {
                return false;
            }

            DateTime dt = DateTime.Now;

            if (_meetingStartTimeFromCmdLine != null)
            {
                TimeSpan diff = _meetingStartTimeFromCmdLine.Value - dt.TimeOfDay;
                int totsecs = (int)diff.TotalSeconds;
                if (totsecs <= ApplicationOptions.Instance.BackgroundMusic.AutoStopSecs)
                {
                    return true;
                }
            }
            else
            {
                int secsToHour = SECS_IN_HOUR - (dt.Minute * SECS_IN_MINUTE + dt.Second);
                if (secsToHour <= ApplicationOptions.Instance.BackgroundMusic.AutoStopSecs)
                {
                    return true;
                }

                if (secsToHour > SECS_IN_HALFHOUR)
                {
                    int secsToHalfHour = secsToHour - SECS_IN_HALFHOUR;
                    if (secsToHalfHour <= ApplicationOptions.Instance.BackgroundMusic.AutoStopSecs)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Releases the sound system when the window unloads.
            _soundSystem.Dispose();
        }
        
        /// <summary>
        /// Shutdown path for the end of the user session. Unlike Window_Closing it asks nothing: it
        /// stops a playing song and aborts any recording outright, then tells the media page
        /// controller the app is closing.
        /// </summary>
        public void SessionIsClosing()
        {
            SoundBoxEventLog.WriteEventLogInfo("User session is closing");

            _toaster?.Close();

            _clockServer?.Stop();

            if (_songPlayer != null)
            {
                if (_songPlayer.PlayerStatus == PlayerStatus.PlayingSong)
                {
                    _songPlayer.Stop();
                }
            }
            
            if (_recorder != null && _recording)
            {
                HandleAbortRecording();
            }

            _mediaPageController.AppClosing();
        }

        /// <summary>
        /// Runs the checks in order, each only if nothing earlier cancelled: a playing song,
        /// presented media, a timing save, a recording (which asks the user), then a running talk
        /// timer. A blocking check supplies the warning toast. When start-up was aborted, nothing
        /// is checked.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int extraSleep = 0;
            if (!_abortedStartUp)
            {
                string msg = null;

                // Remove the control file just in case
                new MediaControlFile().Purge();

                // Detect if song is playing...
                if (_songPlayer != null)
                {
                    e.Cancel = (_songPlayer.PlayerStatus == PlayerStatus.PlayingSong);
                    if (e.Cancel)
                    {
                        msg = Properties.Resources.NO_CLOSE_SONG_PLAYING;
                    }
                }

                // Detect if media page is showing media...
                if (!e.Cancel &&
                    _mediaPageController != null)
                {
                    if (_mediaPageController.VideoState != MediaPageMediaState.Hidden ||
                        _mediaPageController.MediaState != MediaPageMediaState.Hidden ||
                        _mediaPageController.BrowserState != MediaPageMediaState.Hidden ||
                        _mediaPageController.AudioState != MediaPageMediaState.Hidden)
                    {
                        e.Cancel = true;
                        msg = Properties.Resources.NO_CLOSE_MEDIA_PRESENTED;
                    }
                }

                // Check to see if storing meeting timings...
                if (!e.Cancel && _storingMtgTimings)
                {
                    e.Cancel = true;
                    msg = Properties.Resources.STORING_TIMINGS;
                }
                
                // Check to see if recording...
                if (!e.Cancel &&
                    _recording)
                {
                    DisplayRecordingPage();

                    ConfirmBox cb = new ConfirmBox();
                    cb.Owner = this;
                    cb.TbMessage.Text = Properties.Resources.WILL_STOP_RECORDING;
                    var result = cb.ShowDialog();

                    // Closing the confirm box without a choice gives null and counts as cancel;
                    // only an explicit yes aborts the recording.
                    e.Cancel = (result == null || result == false);
                    if (!e.Cancel)
                    {
                        // Close recording
                        HandleAbortRecording();
                    }
                }

                if (!e.Cancel && _talkTimers != null && _talkTimers.IsTimerRunning())
                {
                    e.Cancel = true;
                    msg = Properties.Resources.NO_CLOSE_TIMER_RUNNING;
                }

                // Check for externally mounted volumes performing updates...
                if (!e.Cancel && 
                    _removableMediaCtrls != null && 
                    _removableMediaCtrls.Active)
                {
                    // Active removable-media controls are switched off and add one second of
                    // waiting before the window closes.
                    _removableMediaCtrls.Active = false;
                    extraSleep += 1000;
                }

                // Window size and position are saved only when the close goes ahead, so a blocked
                // close leaves the stored settings untouched.
                if (!e.Cancel)
                {
                    // Save the settings...
                    MainWindowSettings mws = new MainWindowSettings();
                    if (WindowState == WindowState.Normal && !_abortedStartUp)
                    {
                        mws.WindowHeight = Height;
                        mws.WindowWidth = Width;
                        mws.WindowTop = Top;
                        mws.WindowLeft = Left;
                    }
                    mws.WindowState = WindowState;
                    mws.Save();
                    ApplicationOptions.Instance.Save();
                }

                // OK to go!
                if (!e.Cancel)
                {
                    // Stop the background music...
                    if (_songPlayer != null && _playingBackground)
                    {
                        _songPlayer.Stop();
                    }

                    _mediaPageController?.AppClosing();

                    _clockServer?.Stop();

                    _toaster?.Close();
                }

                _closingApp = !e.Cancel;

                // The warning is shown only when the close was blocked and a check set a message;
                // the recording confirmation sets none.
                if (!_closingApp && msg != null)
                {
                    _toaster.ShowWarning(msg, null);
                }

                // Subscribers get a closing notification and another second of waiting, so
                // extraSleep can reach 2000 ms.
                if (_closingApp && _eventNotifier != null)
                {
                    if (_eventNotifier?.SubscriberCount > 0)
                    {
                        _eventNotifier?.NotifyClosingApp();
                        extraSleep += 1000;
                    }
                }

                if (_closingApp && extraSleep > 0)
                {
                    // Blocks the UI thread for the accumulated time before the close proceeds.
                    Thread.Sleep(extraSleep);
                }
            }
        }

        /// <summary>
        /// Aborts recording and waits for the recorder's finish callback, pumping messages every
        /// 150 ms for at most 30 rounds, about 4.5 seconds of sleep. The finish callback is
        /// replaced by a wrapper that still calls OnRecordingFinished and then sets the local flag.
        /// </summary>
        private void HandleAbortRecording()
        {
            SoundBoxEventLog.WriteEventLogInfo("Aborted recording");

            bool finished = false;
            _recorder.OnRecordingFinished = ((path, date) =>
            {
                OnRecordingFinished(path, date);
                finished = true;
            });

            _recordingCancellationTokenSource.Cancel();
            _recorder.Stop(false);

            int count = 0;
            while (!finished)
            {
                // Pumping window messages lets work marshalled to the UI thread, such as
                // OnRecordingFinished's Dispatcher calls, run while this loop holds that thread.
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(150);

                if (++count == 30)
                {
                    // Approx 5 seconds elapsed
                    break;
                }
            }
        }

        #region Background Music

        /// <summary>
        /// The check is repeated inside _backgroundMusicLocker so only one caller starts the fade,
        /// and only that caller gets true. Setting _shouldStopBackground first makes OnSongStop end
        /// the snippet chain instead of playing another snippet.
        /// </summary>
        private bool FadeAndStopBackgroundMusic()
        {
            bool result = false;
            if (!_shouldStopBackground && _playingBackground)
            {
                lock (_backgroundMusicLocker)
                {
                    if (!_shouldStopBackground && _playingBackground)
                    {
                        _shouldStopBackground = true;
                        SetBackgroundMusicBtnCaption(Properties.Resources.FADING_OUT, String.Empty);
                        BtnPlayBackground.IsEnabled = false;
                        result = true;

                        _songPlayer.FadeOutAndStop();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Acts as a toggle: it fades out when background music is playing and starts it otherwise,
        /// notifying subscribers either way.
        /// </summary>
        private void btnPlayBackground_Click(object sender, RoutedEventArgs e)
        {
            if (_playingBackground)
            {
                FadeAndStopBackgroundMusic();
                _eventNotifier?.NotifyStopBackgroundMusic();
            }
            else
            {
                StartPlayingBackgroundMusic();
                _eventNotifier?.NotifyStartBackgroundMusic();
            }
        }

        /// <summary>
        /// Starts background music only if none is playing and the button is enabled. The button is
        /// disabled while a numbered song plays or a fade runs. Clearing
        /// _currentlyPlayingControlGrp makes later player events count as background playback.
        /// </summary>
        private bool StartPlayingBackgroundMusic()
        {
            bool result = false;

            if (!_playingBackground)
            {
                lock (_backgroundMusicLocker)
                {
                    if (!_playingBackground &&
                        BtnPlayBackground.IsEnabled)
                    {
                        if (BackgroundMusicAvailable())
                        {
                            _currentlyPlayingControlGrp = null;
                            _playingBackground = true;
                            _shouldStopBackground = false;
                            SetBackgroundMusicBtnCaption(Properties.Resources.STOP_BACKGROUND_MUSIC, Properties.Resources.BACKGROUND_MUSIC);
                            PlayBackgroundMusicSnippet();
                            result = true;
                            if (_automatedMode && _recording)
                            {
                                FadeOutAndStopRecording(); // Fade out recording as we play background music when automation enabled
                            }
                        }
                        else
                        {
                            // With no background music files, the warning toast is shown and false
                            // is returned, leaving all state unchanged.
                            _toaster.ShowWarning(Properties.Resources.NO_BACKGROUND_MUSIC, null);
                        }
                    }
                }
            }

            return result;
        }

        private bool BackgroundMusicAvailable()
        {
            return _songData.BackgroundMusicAvailable();
        }
        
        /// <summary>
        /// Plays one randomly chosen file, or nothing when the name is empty or whitespace. The
        /// UseSnippets option decides whether a snippet is played. Errors are handled as in
        /// OnPlaySong: sound-library errors are shown to the user, and any error stops the player.
        /// </summary>
        private void PlayBackgroundMusicSnippet()
        {
            string file = _songData.GetRandomBackgroundMusicFile();
            if (!String.IsNullOrWhiteSpace(file))
            {
                try
                {
                    _songPlayer.PlaySnippet(file, ApplicationOptions.Instance.BackgroundMusic.UseSnippets);
                }
                catch (FModException fmod)
                {
                    SoundBoxEventLog.WriteEventLogError(fmod.ToString());
                    _songPlayer.Stop();
                    SimpleMessageBox.ShowError(this, fmod.Message);
                }
                catch (Exception ex)
                {
                    SoundBoxEventLog.WriteEventLogError(ex.ToString());
                    _songPlayer.Stop();
                }
            }
        }

        #endregion
        
    }
}
