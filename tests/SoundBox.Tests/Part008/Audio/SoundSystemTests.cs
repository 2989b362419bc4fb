/*
 * Exercises SoundSystem directly. The tests initialise driver 0, list the playback and recording
 * drivers, and expect FModException for a bad driver index and for a missing file. They also play
 * one short sound on a channel until it ends.
 */
using System;
using System.IO;
using System.Threading;
using SoundBox2014;
using SoundBox2014.Properties;
using Xunit;

namespace SoundBox.Tests.Part008.Audio
{
    public class SoundSystemTests
    {
        [Fact]
        public void SetUpListsDevicesAndRejectsUnknownDriver()
        {
            using var ss = new SoundSystem();
            ss.Init(0);

            // Exactly one playback and one recording driver are expected, so index 1 is out of
            // range and Init(1) must fail with the INVALID_DRIVER_ID resource text.
            Assert.Equal(1, ss.GetNumPlaybackDrivers());
            Assert.False(string.IsNullOrEmpty(ss.GetPlaybackDriverInfo(0)));
            Assert.Equal(1, ss.GetNumRecordingDrivers());
            Assert.False(string.IsNullOrEmpty(ss.GetRecordingDriverInfo(0)));
            Assert.Equal(Resources.INVALID_DRIVER_ID, Assert.Throws<FModException>(() => ss.Init(1)).Message);
            Assert.Contains("File not found", Assert.Throws<FModException>(() => ss.CreateMp3FileSound("/no/such/bell.mp3")).Message);
        }

        [Fact]
        public void BellPlaysAtItsVolumeUntilTheFileEnds()
        {
            var bell = AudioFiles.SilentMp3(0.6);
            try
            {
                using var ss = new SoundSystem();
                ss.Init(0);
                // As MainWindow rings the bell: paused, volume, then unpaused.
                var snd = ss.CreateMp3FileSound(bell);
                var ch = ss.PlaySound(snd, true);
                ch.Volume = 0.4f;
                ch.IsPaused = false;

                // A 0.6-second file must report a length between 550 and 700 ms.
                Assert.InRange(ss.GetLengthMS(snd), 550, 700);
                Assert.True(ch.IsPlaying);
                Assert.Equal(0.4f, ch.Volume);
                // 900 ms is well past the roughly 600 ms sound, so the channel must have finished
                // by the next check.
                Thread.Sleep(900);
                // The finished channel's invalid handle is not an error: it simply no longer plays.
                Assert.False(ch.IsPlaying);
                // The finished channel reports position 0 instead of throwing.
                Assert.Equal(0, ch.GetPosition());
            }
            finally
            {
                File.Delete(bell);
            }
        }
    }
}
