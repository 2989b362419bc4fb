using System.Diagnostics;

namespace SoundBox.Lyrics2017
{
    /// <summary>
    /// A stopwatch for a song that is already playing: it starts from the audio time elapsed when
    /// it is created or restarted. Read from the lyric timer thread, so access is locked.
    /// </summary>
    public class SongStopWatch
    {
        private readonly Stopwatch _stopwatch = new Stopwatch();
        private readonly object _locker = new object();
        private long _startElapsedMs;

        public SongStopWatch(long elapsedMs)
        {
            Restart(elapsedMs);
        }

        public void Restart(long elapsedMs)
        {
            lock (_locker)
            {
                _startElapsedMs = elapsedMs;
                _stopwatch.Restart();
            }
        }

        public void Stop()
        {
            lock (_locker)
            {
                _stopwatch.Stop();
            }
        }

        public long ElapsedMs
        {
            get
            {
                lock (_locker)
                {
                    return _startElapsedMs + _stopwatch.ElapsedMilliseconds;
                }
            }
        }
    }
}
