/*
 * Drives Mp3Player against a real SoundSystem with generated silent MP3 files and checks the
 * callbacks, progress events and status it reports. Each test builds a Run, whose Player method
 * wires every callback and ProgressEvent into counters, a queue and a wait handle. The test then
 * starts playback and blocks on the Stopped handle before asserting. A full song must give one
 * start, one stop and one lyric end with rising progress. A snippet must begin near 20 seconds,
 * fade in, fade out on request and stop without a lyric end.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using SoundBox2014;
using SoundBox2014.player;
using Xunit;

namespace SoundBox.Tests.Part008.Audio
{
    public class Mp3PlayerTests
    {
        /// <summary>
        /// Collects what one player reports. The callbacks may arrive on other threads, so the
        /// counters use Interlocked and the progress events go into a concurrent queue.
        /// </summary>
        private sealed class Run
        {
            public readonly ConcurrentQueue<MP3PlayerProgressEventArgs> Progress = new ConcurrentQueue<MP3PlayerProgressEventArgs>();
            /// <summary>
            /// Set by the stop callback, so a test can wait for the end of playback instead of
            /// sleeping a fixed time.
            /// </summary>
            public readonly ManualResetEventSlim Stopped = new ManualResetEventSlim();
            public int Started, Stops, LyricEnds;

            public Mp3Player Player(SoundSystem ss)
            {
                var p = new Mp3Player(ss)
                {
                    OnSoundStarted = () => Interlocked.Increment(ref Started),
                    OnSoundStopped = () => { Interlocked.Increment(ref Stops); Stopped.Set(); },
                    OnSongLyricEnd = () => Interlocked.Increment(ref LyricEnds)
                };
                p.ProgressEvent += (s, e) => Progress.Enqueue(e);
                return p;
            }
        }

        [Fact]
        public void SongRaisesStartProgressLyricEndAndOneStop()
        {
            var song = AudioFiles.SilentMp3(3);
            try
            {
                using var ss = new SoundSystem();
                ss.Init(0);
                var run = new Run();
                var player = run.Player(ss);

                player.Play(song);

                Assert.True(run.Stopped.Wait(8000));
                // Lets any callback raised just after the stop, such as a second stop or a late
                // lyric end, arrive before the counts are compared.
                Thread.Sleep(100);
                Assert.Equal((1, 1, 1), (run.Started, run.Stops, run.LyricEnds));
                Assert.Equal(PlayerStatus.NotPlaying, player.PlayerStatus);
                var elapsed = run.Progress.Select(p => p.ElapsedMs).ToList();
                Assert.NotEmpty(elapsed);
                // Elapsed times must never go backwards: the list must equal its own sorted copy.
                Assert.Equal(elapsed.OrderBy(e => e), elapsed);
                Assert.All(run.Progress, p => Assert.Equal(PlayerStatus.PlayingSong, p.Status));
                // With a 3-second file, the last progress report must fall late in the song,
                // between 70 and 100 percent.
                Assert.InRange(run.Progress.Last().PercentageComplete, 70, 100);
            }
            finally
            {
                File.Delete(song);
            }
        }

        [Fact]
        public void SnippetStartsAt20sFadesInThenFadesOutAndStopsWithoutLyricEnd()
        {
            var music = AudioFiles.SilentMp3(32);
            try
            {
                using var ss = new SoundSystem();
                ss.Init(0);
                var run = new Run();
                var player = run.Player(ss);

                player.PlaySnippet(music, useSnippets: true);
                // Waits until the fade-in is over and the player reports plain background playing;
                // only then is the fade-out requested.
                Assert.True(SpinWait.SpinUntil(() => player.PlayerStatus == PlayerStatus.PlayingBackground, 9000));
                player.FadeOutAndStop();

                // The status changes as soon as FadeOutAndStop returns, before the stop callback
                // fires.
                Assert.Equal(PlayerStatus.FadingOutBackground, player.PlayerStatus);
                Assert.True(run.Stopped.Wait(9000));
                var progress = run.Progress.ToList();
                // The first report lies 20 to 22 seconds into the 32-second file and is made
                // during the fade-in, so the snippet skips ahead before playing.
                Assert.InRange(progress[0].ElapsedMs, 20000, 22000);
                Assert.Equal(PlayerStatus.FadingInBackground, progress[0].Status);
                Assert.Contains(progress, p => p.Status == PlayerStatus.FadingOutBackground);
                Assert.Equal((1, 1, 0), (run.Started, run.Stops, run.LyricEnds));
                // A last report before 31 seconds shows that the fade-out ended playback before
                // the file ran out.
                Assert.True(progress.Last().ElapsedMs < 31000);
            }
            finally
            {
                File.Delete(music);
            }
        }
    }
}
