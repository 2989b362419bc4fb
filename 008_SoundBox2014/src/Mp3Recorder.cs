/*
 * Records audio from a capture driver into a temporary file, as raw WAV or as MP3 through
 * Mp3Encoder, and moves it to its final name once it is complete. Start creates the file and the
 * capture sound and arms a one-shot timer; each tick copies the newly recorded part of the sound's
 * ring buffer, fades it while a fade runs, writes or encodes it, reports levels and re-arms the
 * timer. Stop only sets the fade-out flags; the tick that finds the fade value at zero finishes
 * the file, tags MP3 output and raises OnFaded(false) and OnRecordingFinished. Tick work runs
 * under the sound system's shared lock.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Timers;
using FMOD;
using SoundBox2014.FolderManagement;
using SoundBox2014.MP3Tags;
using SoundBox2014.POCO;
using SoundBox2014.Properties;
using TagLib;
using File = System.IO.File;
using Math = System.Math;
using Timer = System.Timers.Timer;

namespace SoundBox2014
{
    internal sealed class Mp3Recorder : IDisposable
    {
        /// <summary>
        /// Serves both as the polling interval and as the minimum gap between two level reports.
        /// </summary>
        private const int REPORT_VOLUME_INTERVAL_MS = 10;
        /// <summary>
        /// Full-scale magnitude of a 16-bit sample; levels are reported as percentages of it.
        /// </summary>
        private const int MAX_LEVEL = 32767;
        /// <summary>
        /// The smoothed level falls by this much (327) at each report, so a full-scale peak takes
        /// about 100 reports to fall to zero.
        /// </summary>
        private const int VUSPEED = MAX_LEVEL / 100;

        public delegate void OnErrorEvent(string errMsg);
        public delegate void OnFadedEvent(bool fadedIn);
        public delegate void OnRecordingFinishedEvent(string filePath, DateTime recordingDate);
        public delegate void OnReportVolumeEvent(int levelPercent, int smoothedLevelPercent);

        private readonly SoundSystem _soundSystem;
        private Sound _sound;
        private FileStream _fileStream;
        /// <summary>
        /// Length of the capture sound in the same units as the record position; used to unwrap a
        /// position that has wrapped round.
        /// </summary>
        private uint _soundLength;
        /// <summary>
        /// Record position reached at the previous tick; the data from here to the current position
        /// is the next block to take.
        /// </summary>
        private uint _lastRecordPos;
        /// <summary>
        /// Bytes of PCM taken so far; it becomes the data chunk size of the final WAV header.
        /// </summary>
        private int _dataLength;
        private readonly Timer _timer;
        private readonly int _driverId;
        private int _smoothedLevel;
        /// <summary>
        /// Refreshed after every block that was locked, not only after blocks that were reported.
        /// </summary>
        private int _tickCountLastReportedVolume;
        /// <summary>
        /// Set by Start and Stop on the caller's thread and read on the timer thread, hence
        /// volatile.
        /// </summary>
        private volatile bool _fadingIn;
        private volatile bool _fadingOut;
        /// <summary>
        /// Gain numerator, running between 0 and _fadeSpeed; samples are scaled by _fadeValue /
        /// _fadeSpeed during a fade.
        /// </summary>
        private volatile int _fadeValue;
        /// <summary>
        /// Held while the fade value is stepped down or cut to zero, so a cut from another thread
        /// cannot land between the step's check and its decrement.
        /// </summary>
        private readonly object _fadeLocker = new object();
        private DateTime _recordingDate;
        private readonly bool _rawWave;
        private readonly Mp3Encoder _mp3Encoder;
        /// <summary>
        /// Number of blocks a fade takes, and the gain denominator.
        /// </summary>
        private readonly int _fadeSpeed;
        /// <summary>
        /// Built from the resource image at the first tagging and reused for later recordings.
        /// </summary>
        private IPicture _albumArt;
        private string _tempFileName;
        private string _finalFileName;

        public RecordingMp3Tags Tags { get; set; }
        public OnReportVolumeEvent OnReportVolume { private get; set; }
        public OnFadedEvent OnFaded { private get; set; }
        public OnErrorEvent OnError { private get; set; }
        public OnRecordingFinishedEvent OnRecordingFinished { private get; set; }

        public Mp3Recorder(SoundSystem ss, int driverId, uint mp3BitRate, bool rawWave = false)
        {
            // Read once here, so a changed option only applies to recorders created afterwards.
            _fadeSpeed = AppOptions.ApplicationOptions.Instance.Recording.RecordingVolumeFade;
            _rawWave = rawWave;
            Tags = new RecordingMp3Tags();
            _soundSystem = ss;
            _driverId = driverId;
            WaveFormat wf = new WaveFormat(44100, 16, 1);

            // In raw WAV mode no encoder is created and _mp3Encoder stays null; every use of it is
            // guarded by the _rawWave flag.
            if (!_rawWave)
            {
                _mp3Encoder = new Mp3Encoder(wf, mp3BitRate)
                                  {
                                      OnDataAvailable = OnMp3DataAvailable 
                                  };
            }

            // One-shot: each tick re-arms the timer itself, so ticks never overlap and recording
            // stops simply by not re-arming.
            _timer = new Timer(REPORT_VOLUME_INTERVAL_MS) {Enabled = false, AutoReset = false};
            _timer.Elapsed += FTimer_Elapsed;
        }

        private void OnMp3DataAvailable(byte[] buf, uint len)
        {
            // Encoded bytes are appended to the open recording stream, so encoding must only
            // happen while that stream is open.
            _fileStream.Write(buf, 0, (int) len);
        }

        private void FTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            bool stop=false;
            string error = null;

            lock (_soundSystem._locker)
            {
                try
                {
                    uint recpos = _soundSystem.GetRecordPosition(_driverId);
                    // Masking clears the sign bit, keeping the value non-negative after
                    // Environment.TickCount wraps into negative numbers.
                    int tickCount = Environment.TickCount & int.MaxValue;
                    bool reportVolume = OnReportVolume != null &&
                                        Math.Abs(tickCount - _tickCountLastReportedVolume) > REPORT_VOLUME_INTERVAL_MS;
                    if (recpos != _lastRecordPos)
                    {
                        IntPtr ptr1 = IntPtr.Zero;
                        IntPtr ptr2 = IntPtr.Zero;
                        uint len1 = 0;
                        uint len2 = 0;
                        // When the position has wrapped, the difference is negative and the sound
                        // length is added back: with a length of 44100, a previous position of
                        // 44000 and a current one of 100 the block is -43900 + 44100 = 200.
                        int blockLength = (int) (recpos - _lastRecordPos);

		                if (blockLength < 0)
			                blockLength += (int) _soundLength;

                        // Positions are doubled into byte offsets, two bytes per sample; if the
                        // range runs past the end of the ring buffer the lock also returns a
                        // second region in ptr2 and len2.
                        RESULT result = _sound.@lock(_lastRecordPos*2, (uint)(blockLength*2), ref ptr1, ref ptr2, ref len1, ref len2);
                        int maxLevel = 0;

                        if (result == RESULT.OK)
                        {
                            try
                            {
                                if (ptr1 != IntPtr.Zero && len1 > 0)
                                {
                                    // The locked region is copied into a managed array because
                                    // FadeWav changes samples in place and the writers take
                                    // arrays; the first region is handled before the second so the
                                    // audio stays in order.
                                    byte[] buf = new byte[len1];
                                    Marshal.Copy(ptr1, buf, 0, (int) len1);
                                    _dataLength += (int) len1;
                                    WriteData(buf, (int) len1);

                                    if (reportVolume)
                                    {
                                        int vol = GetMaxVolume(buf, len1);
                                        if (vol > maxLevel)
                                            maxLevel = vol;
                                    }
                                }

                                if (ptr2 != IntPtr.Zero && len2 > 0)
                                {
                                    byte[] buf = new byte[len2];
                                    Marshal.Copy(ptr2, buf, 0, (int) len2);
                                    _dataLength += (int) len2;
                                    WriteData(buf, (int) len2);

                                    if (reportVolume)
                                    {
                                        int vol = GetMaxVolume(buf, len2);
                                        if (vol > maxLevel)
                                            maxLevel = vol;
                                    }
                                    
                                }

                                _tickCountLastReportedVolume = Environment.TickCount & int.MaxValue;
                            }
                            finally
                            {
                                // Unlocking in finally releases the region even if writing or
                                // encoding throws.
                                _sound.unlock(ptr1, ptr2, len1, len2);
                            }
                        }

                        // If the lock failed, maxLevel is still 0 and a silent level is reported.
                        if (reportVolume)
                            ReportVolume(maxLevel);

                        _lastRecordPos = recpos;
                    }

                    // The fade-out is over, or Stop cut it to zero, so the timer is not re-armed
                    // and the file is finished below; otherwise polling goes on.
                    if (_fadingOut && _fadeValue == 0)
                        stop = true;
                    else
                        _timer.Start();

                    _soundSystem.Update();
                }
                catch (Exception ex)
                {
                    // Only the message is kept; it is dealt with outside the lock, where the
                    // stream is closed and listeners are told.
                    error = ex.Message;
                }
            }

            // Finishing happens after the lock is released, in this order: final header or encoder
            // flush, close, MP3 header and tags, then the move to the final name.
            if (stop)
            {
                try
                {
                    // Rewrites the header at the file's start with the real data length, replacing
                    // the zero-length header written by Start.
                    if (_rawWave)
                        WriteWavHeader(_dataLength);
                    else
                        _mp3Encoder.Flush();

                    _fileStream.Close();

                    if (!_rawWave)
                    {
                        // The stream was opened with FileShare.None and both this call and the
                        // tagger work on the file by path, so the stream is closed first.
                        _mp3Encoder.WriteHeader(_fileStream.Name);
                        WriteMp3Tags();
                        // Clearing the tags keeps them from being applied to the next recording.
                        Tags.Clear();
                    }

                    _fadingIn = false;
                    _fadingOut = false;
                    File.Move(_tempFileName, _finalFileName);

                    if (OnFaded != null)
                        OnFaded(false);

                    if (OnRecordingFinished != null)
                        OnRecordingFinished(_finalFileName, _recordingDate);
                }
                catch (Exception ex)
                {
                    // Finishing failed (the final name exists, or tagging failed): the file stays
                    // temporary and listeners are told as on any other error.
                    if (OnFaded != null)
                        OnFaded(false);

                    if (OnError != null)
                        OnError(ex.Message);
                }
            }
            else
            {
                // On an error the file is closed but left under its temporary name.
                if (!string.IsNullOrEmpty(error))
                {
                    _fileStream.Close();

                    if (OnFaded != null)
                        OnFaded(false);

                    if (OnError != null)
                        OnError(error);
                }
            }
        }

        private void WriteMp3Tags()
        {
            string performer = Tags?.Speaker;
            string title = Tags?.Title;
            // An empty title falls back to the final file's name without its extension, e.g. a
            // file named "Talk 3.mp3" gets the title "Talk 3"; a performer is only set when a
            // speaker is given.
            string trackTitle = string.IsNullOrEmpty(title) ? Path.GetFileNameWithoutExtension(_finalFileName) : title;
            string trackArtist = string.IsNullOrEmpty(performer) ? string.Empty : performer;

            using (var tf = TagLib.File.Create(_tempFileName))
            {
                TagLib.Tag tag = tf.GetTag(TagTypes.Id3v2);
                tag.Title = trackTitle;
                // The album is the resource text followed by the abbreviated month and the
                // four-digit year at the time of tagging.
                tag.Album = $"{Resources.MEETINGS}, {System.DateTime.Now.ToString("MMM yyyy")}";

                if (!string.IsNullOrEmpty(trackArtist))
                    tag.Performers = new[] {trackArtist};

                if (_albumArt == null)
                {
                    Bitmap bmAlbum = Resources.mp3AlbumArt;
                    ImageConverter converter = new ImageConverter();
                    byte[] imageBytes = (byte[])converter.ConvertTo(bmAlbum, typeof(byte[]));
                    _albumArt = new Picture(new ByteVector(imageBytes));
                }

                // The picture list is replaced, so the file carries exactly one picture.
                tf.Tag.Pictures = new IPicture[] {_albumArt};
                tf.Save();
            }
        }

        private void WriteData(byte[] buf, int len)
        {
            if (_fadingIn)
            {
                // Once the gain reaches full scale, the block passes unscaled and listeners learn
                // that the fade-in ended.
                if (_fadeValue == _fadeSpeed)
                {
                    if (OnFaded != null)
                    {
                        OnFaded(true);
                        _fadingIn = false;
                    }
                }
                else
                {
                    // The gain rises one step per block: with a fade speed of 50, the first block
                    // is scaled by 1/50 and the 49th by 49/50.
                    ++_fadeValue;
                    FadeWav(buf, len);
                }
            }
            else if (_fadingOut)
            {
                lock (_fadeLocker)
                {
                    // Each block lowers the gain by one step, so a fade-out from full scale lasts
                    // _fadeSpeed blocks; at zero the blocks pass on unscaled and the next tick
                    // check stops the recording.
                    if (_fadeValue != 0)
                    {
                        --_fadeValue;
                        FadeWav(buf, len);
                    }
                }
            }

            if (_rawWave)
            {
                _fileStream.Write(buf, 0, len);
            }
            else
            {
                _mp3Encoder.ProcessWAVData(buf, 0, (uint) len);
            }
        }

        private void FadeWav(byte[] buf, int len)
        {
            for (int indx = 0; indx < len; indx += 2)
            {
                // Each 16-bit sample is scaled with integer division: the sample 1000 at a fade
                // value of 10 and a fade speed of 50 becomes 1000 * 10 / 50 = 200.
                byte[] tempBuf = BitConverter.GetBytes((short)(BitConverter.ToInt16(buf, indx) * _fadeValue / _fadeSpeed));
                buf[indx] = tempBuf[0];
                buf[indx + 1] = tempBuf[1];
            }
        }

        private int GetMaxVolume(byte[] buf, uint len)
        {
            // Only the first 128 bytes (64 samples) of a block are scanned, which keeps metering
            // cheap but can miss peaks later in the block.
            int scanLength = (int) (len > 128 ? 128 : len);
            int maxLevel = 0;

            for (int indx = 0; indx < scanLength; indx += 2)
            {
                short val = BitConverter.ToInt16(buf, indx);
                
                if(val<0)
                    val = (short)-(val+1);  //+1 to make -32768 into 32767
                
                if (val > maxLevel)
                    maxLevel = val;
            }
            return maxLevel;
        }

        private void ReportVolume(int maxLevel)
        {
            // A higher peak raises the smoothed level at once, and every report then lowers it by
            // VUSPEED: a peak of 16000 gives 16000 + 327 - 327 = 16000, reported as 16000 * 100 /
            // 32767 = 48; a following silent block gives 15673, reported as 47.
            if (maxLevel > _smoothedLevel)
            {
                _smoothedLevel = maxLevel + VUSPEED;
            }

            _smoothedLevel -= VUSPEED;

            if (_smoothedLevel < 0)
            {
                _smoothedLevel = 0;
            }

            OnReportVolume(maxLevel*100/MAX_LEVEL, _smoothedLevel*100/MAX_LEVEL);
        }

        public void Start(string fileName, DateTime recordingDate)
        {
            // Recording goes to a temporary file first; the final name is only used after the file
            // has been completed.
            _tempFileName = FolderManager.GetTempRecordingFile();
            _finalFileName = fileName;
            CreateFile(_tempFileName);
            _fadingIn = true;
            _fadingOut = false;
            _recordingDate = recordingDate;

            _sound = _soundSystem.CreateSoundForRecorder();
            _soundSystem.RecordStart(_sound, _driverId);
            // Positions and length counters start from zero for the new capture sound.
            _lastRecordPos = 0;
            _dataLength = 0;
            _soundLength = _soundSystem.GetSoundLength(_sound);

            // A placeholder header of length zero makes the audio data start after the header; the
            // tick that finishes rewrites it with the real length.
            if (_rawWave)
                WriteWavHeader(0);

            _timer.Start();
        }

        public void Stop(bool fade = true)
        {
            _fadingIn = false;
            _fadingOut = true;

            // Without a fade, the gain is cut to zero under the fade lock, so the next tick
            // finishes the recording at once.
            if (!fade)
                lock (_fadeLocker)
                    _fadeValue = 0;
        }

        private void CreateFile(string fileName)
        {
            // Any stream left from an earlier recording is released before the new file is
            // created.
            _fileStream?.Dispose();

            _fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
        }

        private void WriteWavHeader(int length)
        {
            SOUND_TYPE type = SOUND_TYPE.UNKNOWN;
            SOUND_FORMAT format = SOUND_FORMAT.NONE;
            int channels = 0;
            int bits = 0;
            int priority = 0;
            float frequency = 0;
            float volume = 0;

            // Without a capture sound there is no format to describe, and nothing is written.
            if (_sound == null)
                return;

            _sound.getFormat(ref type, ref format, ref channels, ref bits);
            // Only the default frequency is used from this call; the format call above supplies
            // the channel count and bit depth.
            _sound.getDefaults(ref frequency, ref volume, ref volume, ref priority);
            _fileStream.Seek(0, SeekOrigin.Begin);

            FmtChunk fmt = new FmtChunk();
            fmt.chunk = new RiffChunk {id = new char[4]};
            fmt.chunk.id[0] = 'f';
            fmt.chunk.id[1] = 'm';
            fmt.chunk.id[2] = 't';
            fmt.chunk.id[3] = ' ';
            // The fmt chunk size excludes its own id and size fields, counting only the format
            // fields after them.
            fmt.chunk.size = Marshal.SizeOf(fmt) - Marshal.SizeOf(new RiffChunk());
            // Format tag 1 marks uncompressed PCM.
            fmt.wFormatTag = 1;
            fmt.nChannels = (ushort)channels;
            fmt.nSamplesPerSec = (uint) frequency;
            // For example, 44100 Hz, one channel and 16 bits give 88200 bytes per second and a
            // block align of 2.
            fmt.nAvgBytesPerSec = (uint) (frequency*channels*bits/8);
            fmt.nBlockAlign = (ushort)(channels * bits / 8);
            fmt.wBitsPerSample = (ushort) bits;

            DataChunk data = new DataChunk();
            data.chunk = new RiffChunk {id = new char[4]};
            data.chunk.id[0] = 'd';
            data.chunk.id[1] = 'a';
            data.chunk.id[2] = 't';
            data.chunk.id[3] = 'a';
            data.chunk.size = length;

            WavHeader header = new WavHeader();
            header.chunk = new RiffChunk {id = new char[4]};
            header.chunk.id[0] = 'R';
            header.chunk.id[1] = 'I';
            header.chunk.id[2] = 'F';
            header.chunk.id[3] = 'F';
            // The RIFF size counts everything after its own id and size: "WAVE", the fmt chunk and
            // the data chunk, i.e. 36 + length.
            header.chunk.size = 4 + Marshal.SizeOf(fmt) + Marshal.SizeOf(new RiffChunk()) + length;
            header.rifftype = new char[4];
            header.rifftype[0] = 'W';
            header.rifftype[1] = 'A';
            header.rifftype[2] = 'V';
            header.rifftype[3] = 'E';

            // Each structure is marshalled into unmanaged memory and copied out, which yields its
            // bytes in the marshalled layout; the unmanaged memory is freed before writing.
            IntPtr hHeader = Marshal.AllocHGlobal(Marshal.SizeOf(header));
            IntPtr hFmt = Marshal.AllocHGlobal(Marshal.SizeOf(fmt));
            IntPtr hData = Marshal.AllocHGlobal(Marshal.SizeOf(data));
            byte[] bHeader = new byte[Marshal.SizeOf(header)];
            byte[] bFmt = new byte[Marshal.SizeOf(fmt)];
            byte[] bData = new byte[Marshal.SizeOf(data)];

            Marshal.StructureToPtr(header, hHeader, false);
            Marshal.Copy(hHeader, bHeader, 0, Marshal.SizeOf(header));
            Marshal.StructureToPtr(fmt, hFmt, false);
            Marshal.Copy(hFmt, bFmt, 0, Marshal.SizeOf(fmt));
            Marshal.StructureToPtr(data, hData, false);
            Marshal.Copy(hData, bData, 0, Marshal.SizeOf(data));
            Marshal.FreeHGlobal(hHeader);
            Marshal.FreeHGlobal(hFmt);
            Marshal.FreeHGlobal(hData);
            
            // RIFF header, fmt chunk and data chunk are written one after another at the file's
            // start, where the seek above left the position.
            _fileStream.Write(bHeader, 0, Marshal.SizeOf(header));
            _fileStream.Write(bFmt, 0, Marshal.SizeOf(fmt));
            _fileStream.Write(bData, 0, Marshal.SizeOf(data));
        }

        public void Dispose()
        {
            // The timer is disposed first so no new tick starts while the stream and the encoder
            // are being released.
            _timer.Dispose();
            _fileStream?.Dispose();

            _mp3Encoder?.Dispose();
        }
    }
}
