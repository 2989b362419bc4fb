// Stands in for the FMOD Ex 4.44 Channel object (fmodex.dll): one playing sound's state. The position
// advances with the clock while the channel is not paused; at the sound's end, on stop or when the sound
// is released, the channel is freed and every call answers ERR_INVALID_HANDLE.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace FMOD
{
    public class Channel
    {
        private readonly object _locker = new object();
        private readonly Sound _sound;
        private readonly Stopwatch _clock = new Stopwatch();
        private readonly List<DSPConnection> _dsps = new List<DSPConnection>();
        private double _startMs;
        private bool _paused;
        private bool _stopped;
        private float _volume = 1.0f;

        internal Channel(Sound sound, bool paused)
        {
            _sound = sound;
            _paused = paused;
            if (!paused) _clock.Start();
        }

        private double PositionMs => _startMs + _clock.Elapsed.TotalMilliseconds;

        private bool Alive
        {
            get
            {
                if (!_stopped && (_sound.Released || PositionMs >= _sound.LengthMs)) _stopped = true;
                return !_stopped;
            }
        }

        private RESULT Do(Action action)
        {
            lock (_locker)
            {
                if (!Alive) return RESULT.ERR_INVALID_HANDLE;
                action();
                return RESULT.OK;
            }
        }

        public RESULT setPosition(uint position, TIMEUNIT unit)
        {
            double ms = unit == TIMEUNIT.PCM ? position * 1000.0 / _sound.Frequency : position;
            // Only MS and PCM are accepted here. FMOD also takes PCMBYTES, which this stub answers
            // with ERR_INVALID_PARAM.
            if (unit != TIMEUNIT.MS && unit != TIMEUNIT.PCM) return RESULT.ERR_INVALID_PARAM;
            lock (_locker)
            {
                if (!Alive) return RESULT.ERR_INVALID_HANDLE;
                if (ms >= _sound.LengthMs) return RESULT.ERR_INVALID_PARAM;
                _startMs = ms;
                if (_paused) _clock.Reset(); else _clock.Restart();
                return RESULT.OK;
            }
        }

        public RESULT getPosition(ref uint position, TIMEUNIT unit)
        {
            // Positions come back in milliseconds only. FMOD also reports PCM and PCMBYTES
            // positions, which this stub rejects with ERR_INVALID_PARAM.
            if (unit != TIMEUNIT.MS) return RESULT.ERR_INVALID_PARAM;
            uint pos = 0;
            var result = Do(() => pos = (uint)Math.Min(PositionMs, _sound.LengthMs));
            position = pos;
            return result;
        }

        public RESULT getPaused(ref bool paused)
        {
            bool p = false;
            var result = Do(() => p = _paused);
            paused = p;
            return result;
        }

        public RESULT setPaused(bool paused)
        {
            return Do(() =>
            {
                if (paused == _paused) return;
                _paused = paused;
                if (paused) _clock.Stop(); else _clock.Start();
            });
        }

        /// <summary>True while the channel holds its sound, paused or not.</summary>
        public RESULT isPlaying(ref bool isPlaying)
        {
            bool p = false;
            var result = Do(() => p = true);
            isPlaying = p;
            return result;
        }

        public RESULT getVolume(ref float volume)
        {
            float v = 0f;
            var result = Do(() => v = _volume);
            volume = v;
            return result;
        }

        /// <summary>Clamped to 0..1.</summary>
        public RESULT setVolume(float volume)
        {
            return Do(() => _volume = Math.Clamp(volume, 0f, 1f));
        }

        public RESULT stop()
        {
            return Do(() => _stopped = true);
        }

        public RESULT getCurrentSound(ref Sound sound)
        {
            Sound s = null;
            var result = Do(() => s = _sound);
            sound = s;
            return result;
        }

        public RESULT addDSP(DSP dsp, ref DSPConnection connection)
        {
            if (dsp == null) return RESULT.ERR_INVALID_PARAM;
            DSPConnection c = null;
            // The DSP is only kept in a list and never touches any signal. FMOD would run it on
            // the channel's output.
            var result = Do(() => _dsps.Add(c = new DSPConnection(dsp)));
            connection = c;
            return result;
        }
    }
}
