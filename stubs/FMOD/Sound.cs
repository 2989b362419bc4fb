// Stands in for the FMOD Ex 4.44 Sound object (fmodex.dll): a file sound knows its length, format and tags
// (TagLibSharp reads them from the file); a user sound owns a zeroed PCM buffer that a recording locks.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace FMOD
{
    public class Sound
    {
        private readonly System _system;
        private readonly List<TAG> _tags = new List<TAG>();
        private IntPtr _buffer;
        private uint _bufferBytes;
        private uint _fileBytes;
        private uint _lengthMs;
        private SOUND_TYPE _type;
        private int _channels;

        private Sound(System system)
        {
            _system = system;
        }

        internal bool Released { get; private set; }
        internal bool IsUser => _buffer != IntPtr.Zero;
        internal int Frequency { get; private set; }
        internal uint LengthMs => _lengthMs;
        internal uint LengthSamples => IsUser ? _bufferBytes / (uint)(_channels * 2) : (uint)((ulong)_lengthMs * (ulong)Frequency / 1000);

        internal static Sound CreateUser(System system, uint lengthBytes, int channels, int frequency)
        {
            var s = new Sound(system) { _bufferBytes = lengthBytes, _channels = channels, Frequency = frequency, _type = SOUND_TYPE.USER };
            s._buffer = Marshal.AllocHGlobal((int)lengthBytes);
            Marshal.Copy(new byte[lengthBytes], 0, s._buffer, (int)lengthBytes);
            s._lengthMs = (uint)((ulong)s.LengthSamples * 1000 / (ulong)frequency);
            return s;
        }

        /// <summary>Null when TagLibSharp does not know the file as audio.</summary>
        internal static Sound CreateFromFile(System system, string path)
        {
            try
            {
                using (var f = TagLib.File.Create(path))
                {
                    if (f.Properties == null || f.Properties.AudioSampleRate <= 0) return null;
                    // Length, channel count and rate come from TagLibSharp reading the file's
                    // header; nothing is decoded. The type is only ever MPEG or UNKNOWN, whereas
                    // FMOD names other formats too, such as WAV, OGGVORBIS or FLAC.
                    var s = new Sound(system)
                    {
                        _lengthMs = (uint)f.Properties.Duration.TotalMilliseconds,
                        _channels = f.Properties.AudioChannels,
                        Frequency = f.Properties.AudioSampleRate,
                        _fileBytes = (uint)f.Length,
                        _type = f is TagLib.Mpeg.AudioFile ? SOUND_TYPE.MPEG : SOUND_TYPE.UNKNOWN
                    };
                    // At most three tags exist, under these three names, whatever tag format the
                    // file uses. FMOD lists every tag the file carries, under names that depend on
                    // the tag format; ID3v2 frames, for instance, keep their frame ids.
                    s.AddTag("TITLE", f.Tag.Title);
                    s.AddTag("ARTIST", f.Tag.FirstPerformer);
                    s.AddTag("ALBUM", f.Tag.Album);
                    return s;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void AddTag(string name, string data)
        {
            if (!string.IsNullOrEmpty(data)) _tags.Add(new TAG { name = name, data = data });
        }

        public RESULT getLength(ref uint length, TIMEUNIT unit)
        {
            if (Released) return RESULT.ERR_INVALID_HANDLE;
            switch (unit)
            {
                case TIMEUNIT.MS: length = _lengthMs; break;
                case TIMEUNIT.PCM: length = LengthSamples; break;
                case TIMEUNIT.PCMBYTES: length = LengthSamples * (uint)_channels * 2; break;
                default: length = IsUser ? _bufferBytes : _fileBytes; break;
            }
            return RESULT.OK;
        }

        public RESULT getNumTags(ref int numTags, ref int numTagsUpdated)
        {
            if (Released) return RESULT.ERR_INVALID_HANDLE;
            numTags = _tags.Count;
            numTagsUpdated = 0;
            return RESULT.OK;
        }

        /// <summary>With a name, index counts only the tags of that name.</summary>
        public RESULT getTag(string name, int index, ref TAG tag)
        {
            if (Released) return RESULT.ERR_INVALID_HANDLE;
            var matching = name == null ? _tags : _tags.FindAll(t => t.name == name);
            if (index < 0 || index >= matching.Count) return RESULT.ERR_INVALID_PARAM;
            tag = matching[index];
            return RESULT.OK;
        }

        public RESULT getFormat(ref SOUND_TYPE type, ref SOUND_FORMAT format, ref int channels, ref int bits)
        {
            if (Released) return RESULT.ERR_INVALID_HANDLE;
            type = _type;
            // Every sound reports PCM16 at 16 bits, whatever the file holds. FMOD reports the
            // sound's own format and bit depth, so an 8-bit WAV would give PCM8 and 8.
            format = SOUND_FORMAT.PCM16;
            channels = _channels;
            bits = 16;
            return RESULT.OK;
        }

        public RESULT getDefaults(ref float frequency, ref float volume, ref float pan, ref int priority)
        {
            if (Released) return RESULT.ERR_INVALID_HANDLE;
            frequency = Frequency;
            volume = 1.0f;
            pan = 0f;
            priority = 128;
            return RESULT.OK;
        }

        /// <summary>A span that runs past the end of the buffer comes back as two regions, the second from the start.</summary>
        public RESULT @lock(uint offset, uint length, ref IntPtr ptr1, ref IntPtr ptr2, ref uint len1, ref uint len2)
        {
            if (Released) return RESULT.ERR_INVALID_HANDLE;
            if (!IsUser) return RESULT.ERR_BADCOMMAND;
            if (offset >= _bufferBytes || length == 0 || length > _bufferBytes) return RESULT.ERR_INVALID_PARAM;
            len1 = Math.Min(length, _bufferBytes - offset);
            len2 = length - len1;
            ptr1 = _buffer + (int)offset;
            ptr2 = len2 > 0 ? _buffer : IntPtr.Zero;
            return RESULT.OK;
        }

        public RESULT unlock(IntPtr ptr1, IntPtr ptr2, uint len1, uint len2)
        {
            return Released ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }

        public RESULT release()
        {
            if (Released) return RESULT.ERR_INVALID_HANDLE;
            Released = true;
            if (_buffer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_buffer);
                _buffer = IntPtr.Zero;
            }
            _system.Forget(this);
            return RESULT.OK;
        }
    }
}
