// Stands in for the FMOD Ex 4.44 System object (fmodex.dll): device lists, set-up, sounds, channels and
// recording. No audio reaches a device: the one playback and one recording device are this stand-in's own,
// sounds get the length of their file, channels run on the clock and recordings are filled with silence.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace FMOD
{
    public class System
    {
        /// <summary>The version this stand-in answers: FMOD Ex 4.44.61, packed as 0xXXXXYYZZ.</summary>
        public const uint VERSION = 0x44461;

        /// <summary>
        /// There is always exactly one playback and one recording device, whatever hardware the
        /// machine has. FMOD lists the system's real devices, and the count may be zero.
        /// </summary>
        private static readonly string[] PlaybackDrivers = { "Stand-in output" };
        private static readonly string[] RecordDrivers = { "Stand-in input" };

        private readonly object _locker = new object();
        private readonly List<Sound> _sounds = new List<Sound>();
        private readonly Dictionary<int, Recording> _recordings = new Dictionary<int, Recording>();
        private bool _initialised;
        private bool _released;
        private int _driver;
        private SPEAKERMODE _speakerMode = SPEAKERMODE.STEREO;
        private OUTPUTTYPE _output = OUTPUTTYPE.AUTODETECT;
        private uint _streamBufferSize = 16384;
        private uint _dspBufferLength = 1024;
        private int _dspBufferCount = 4;
        private int _sampleRate = 48000;
        private SOUND_FORMAT _format = SOUND_FORMAT.PCMFLOAT;
        private int _numOutputChannels;
        private int _maxInputChannels = 6;
        private DSP_RESAMPLER _resampler = DSP_RESAMPLER.LINEAR;

        internal System()
        {
        }

        private sealed class Recording
        {
            public Sound Sound;
            public bool Loop;
            public Stopwatch Clock;
        }

        #region Set-up

        public RESULT getVersion(ref uint version)
        {
            version = VERSION;
            return _released ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }

        public RESULT setStreamBufferSize(uint size, TIMEUNIT unit)
        {
            if (size == 0 || unit == TIMEUNIT.MS && size > 60000) return RESULT.ERR_INVALID_PARAM;
            _streamBufferSize = size;
            return RESULT.OK;
        }

        public RESULT setDriver(int driver)
        {
            if (driver < 0 || driver >= PlaybackDrivers.Length) return RESULT.ERR_INVALID_PARAM;
            _driver = driver;
            return RESULT.OK;
        }

        public RESULT setSpeakerMode(SPEAKERMODE mode)
        {
            _speakerMode = mode;
            return RESULT.OK;
        }

        public RESULT getSpeakerMode(ref SPEAKERMODE mode)
        {
            mode = _speakerMode;
            return RESULT.OK;
        }

        public RESULT setDSPBufferSize(uint bufferLength, int numBuffers)
        {
            if (bufferLength == 0 || numBuffers < 2) return RESULT.ERR_INVALID_PARAM;
            _dspBufferLength = bufferLength;
            _dspBufferCount = numBuffers;
            return RESULT.OK;
        }

        public RESULT setOutput(OUTPUTTYPE output)
        {
            if (_initialised) return RESULT.ERR_BADCOMMAND;
            _output = output;
            return RESULT.OK;
        }

        /// <summary>
        /// The flags and extra driver data are ignored, and no output device is opened. Init only
        /// marks the system ready, so playSound works afterwards.
        /// </summary>
        public RESULT init(int maxChannels, INITFLAGS flags, IntPtr extraDriverData)
        {
            if (maxChannels <= 0) return RESULT.ERR_INVALID_PARAM;
            _initialised = true;
            return RESULT.OK;
        }

        /// <summary>Frees every sound the system created (their channels stop) and ends the recordings.</summary>
        public RESULT close()
        {
            lock (_locker)
            {
                foreach (var s in _sounds.ToList()) s.release();
                _sounds.Clear();
                _recordings.Clear();
                _initialised = false;
            }
            return RESULT.OK;
        }

        public RESULT release()
        {
            close();
            _released = true;
            return RESULT.OK;
        }

        /// <summary>
        /// Nothing is processed here. FMOD's update fires callbacks and does the per-frame mixer
        /// work. In this stub channels end by the clock alone, whether update is called or not.
        /// </summary>
        public RESULT update()
        {
            return _released ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }

        public RESULT setSoftwareFormat(int sampleRate, SOUND_FORMAT format, int numOutputChannels, int maxInputChannels, DSP_RESAMPLER resampler)
        {
            if (_initialised) return RESULT.ERR_BADCOMMAND;
            if (sampleRate < 8000 || sampleRate > 192000) return RESULT.ERR_INVALID_PARAM;
            _sampleRate = sampleRate;
            _format = format;
            _numOutputChannels = numOutputChannels;
            _maxInputChannels = maxInputChannels;
            _resampler = resampler;
            return RESULT.OK;
        }

        /// <summary>An output channel count of 0 means "as the speaker mode has".</summary>
        public RESULT getSoftwareFormat(ref int sampleRate, ref SOUND_FORMAT format, ref int numOutputChannels, ref int maxInputChannels, ref DSP_RESAMPLER resampler, ref int bits)
        {
            sampleRate = _sampleRate;
            format = _format;
            numOutputChannels = _numOutputChannels > 0 ? _numOutputChannels : _speakerMode == SPEAKERMODE.MONO ? 1 : 2;
            maxInputChannels = _maxInputChannels;
            resampler = _resampler;
            bits = _format == SOUND_FORMAT.PCM16 ? 16 : 32;
            return RESULT.OK;
        }

        #endregion

        #region Devices

        public RESULT getNumDrivers(ref int numDrivers)
        {
            numDrivers = PlaybackDrivers.Length;
            return RESULT.OK;
        }

        public RESULT getDriverInfo(int id, StringBuilder name, int nameLength, ref GUID guid)
        {
            return DriverInfo(PlaybackDrivers, id, name, nameLength, ref guid);
        }

        public RESULT getDriverCaps(int id, ref CAPS caps, ref int controlPanelOutputRate, ref SPEAKERMODE controlPanelSpeakerMode)
        {
            if (id < 0 || id >= PlaybackDrivers.Length) return RESULT.ERR_INVALID_PARAM;
            caps = CAPS.NONE;
            // These capabilities are fixed for every device. FMOD reports the device's own
            // control-panel rate and speaker mode.
            controlPanelOutputRate = 48000;
            controlPanelSpeakerMode = SPEAKERMODE.STEREO;
            return RESULT.OK;
        }

        public RESULT getRecordNumDrivers(ref int numDrivers)
        {
            numDrivers = RecordDrivers.Length;
            return RESULT.OK;
        }

        public RESULT getRecordDriverInfo(int id, StringBuilder name, int nameLength, ref GUID guid)
        {
            return DriverInfo(RecordDrivers, id, name, nameLength, ref guid);
        }

        public RESULT getRecordDriverCaps(int id, ref CAPS caps, ref int minFrequency, ref int maxFrequency)
        {
            if (id < 0 || id >= RecordDrivers.Length) return RESULT.ERR_INVALID_PARAM;
            caps = CAPS.NONE;
            minFrequency = 8000;
            maxFrequency = 48000;
            return RESULT.OK;
        }

        private static RESULT DriverInfo(string[] drivers, int id, StringBuilder name, int nameLength, ref GUID guid)
        {
            if (id < 0 || id >= drivers.Length || name == null) return RESULT.ERR_INVALID_PARAM;
            var text = drivers[id];
            name.Clear().Append(text.Length < nameLength ? text : text.Substring(0, Math.Max(0, nameLength - 1)));
            // A name-based GUID keeps a device's id the same from one run to the next.
            var bytes = new byte[16];
            Encoding.UTF8.GetBytes(text, 0, Math.Min(text.Length, 16), bytes, 0);
            guid.Value = new Guid(bytes);
            return RESULT.OK;
        }

        #endregion

        #region Sounds and channels

        public RESULT createSound(string name, MODE mode, ref CREATESOUNDEXINFO exinfo, ref Sound sound)
        {
            Sound created;
            if ((mode & MODE.OPENUSER) != 0)
            {
                // User sounds are accepted only as PCM16. FMOD also takes PCM8, PCM24, PCM32 and
                // PCMFLOAT. Mode flags such as a stream request make no difference to file sounds
                // here.
                if (exinfo.length == 0 || exinfo.numchannels <= 0 || exinfo.defaultfrequency <= 0 || exinfo.format != SOUND_FORMAT.PCM16)
                    return RESULT.ERR_INVALID_PARAM;
                created = Sound.CreateUser(this, exinfo.length, exinfo.numchannels, exinfo.defaultfrequency);
            }
            else
            {
                if (string.IsNullOrEmpty(name)) return RESULT.ERR_INVALID_PARAM;
                if (!File.Exists(name)) return RESULT.ERR_FILE_NOTFOUND;
                created = Sound.CreateFromFile(this, name);
                if (created == null) return RESULT.ERR_FORMAT;
            }

            lock (_locker) _sounds.Add(created);
            sound = created;
            return RESULT.OK;
        }

        public RESULT createSound(string name, MODE mode, ref Sound sound)
        {
            var exinfo = new CREATESOUNDEXINFO();
            return createSound(name, mode, ref exinfo, ref sound);
        }

        internal void Forget(Sound sound)
        {
            lock (_locker) _sounds.Remove(sound);
        }

        public RESULT playSound(CHANNELINDEX index, Sound sound, bool paused, ref Channel channel)
        {
            if (!_initialised) return RESULT.ERR_UNINITIALIZED;
            if (sound == null || sound.Released) return RESULT.ERR_INVALID_HANDLE;
            // The channel index is ignored, and channels are neither kept nor counted against
            // init's maxChannels, so every call makes a fresh Channel. FMOD picks a free channel,
            // or steals one by priority, from those maxChannels.
            channel = new Channel(sound, paused);
            return RESULT.OK;
        }

        /// <summary>Nothing is mixed, so the output is silence: every value is 0.</summary>
        public RESULT getWaveData(float[] waveArray, int numValues, int channelOffset)
        {
            int outputs = 0, rate = 0, inputs = 0, bits = 0;
            var format = SOUND_FORMAT.NONE;
            var resampler = DSP_RESAMPLER.LINEAR;
            getSoftwareFormat(ref rate, ref format, ref outputs, ref inputs, ref resampler, ref bits);
            if (waveArray == null || numValues > waveArray.Length || channelOffset < 0 || channelOffset >= outputs)
                return RESULT.ERR_INVALID_PARAM;
            Array.Clear(waveArray, 0, numValues);
            return RESULT.OK;
        }

        public RESULT createDSPByType(DSP_TYPE type, ref DSP dsp)
        {
            dsp = new DSP(type);
            return RESULT.OK;
        }

        #endregion

        #region Recording

        /// <summary>The device delivers silence: the sound's zeroed buffer is left as it is while the record position moves on with the clock.</summary>
        public RESULT recordStart(int id, Sound sound, bool loop)
        {
            if (id < 0 || id >= RecordDrivers.Length) return RESULT.ERR_INVALID_PARAM;
            if (sound == null || sound.Released) return RESULT.ERR_INVALID_HANDLE;
            if (!sound.IsUser) return RESULT.ERR_BADCOMMAND;
            lock (_locker) _recordings[id] = new Recording { Sound = sound, Loop = loop, Clock = Stopwatch.StartNew() };
            return RESULT.OK;
        }

        /// <summary>In samples, wrapping at the sound's length when looping.</summary>
        public RESULT getRecordPosition(int id, ref uint position)
        {
            if (id < 0 || id >= RecordDrivers.Length) return RESULT.ERR_INVALID_PARAM;
            Recording rec;
            lock (_locker)
            {
                if (!_recordings.TryGetValue(id, out rec) || rec.Sound.Released)
                {
                    position = 0;
                    return RESULT.OK;
                }
            }

            var samples = (ulong)(rec.Clock.Elapsed.TotalSeconds * rec.Sound.Frequency);
            var length = rec.Sound.LengthSamples;
            position = (uint)(rec.Loop ? samples % length : Math.Min(samples, length - 1));
            return RESULT.OK;
        }

        #endregion
    }
}
