using System;
using System.Linq;
using SoundBox2014.AppOptions;
using SoundBox2014.Countdown;
using Xunit;

namespace SoundBox.Tests.Part008
{
    // The groups' Load and Save go through Properties.Settings, whose WindowsState setting is a
    // WPF type: ApplicationSettingsBase reflects every setting's type on first use, so Settings
    // can't be built under the test host. These tests run the grid-facing rules the groups hold.
    public class AppOptionsTests
    {
        [Fact]
        public void EveryVolumeChoiceRoundTrips()
        {
            var choices = new VolumeSource().GetValues().Select(i => (string)i.Value).ToList();
            Assert.Equal(11, choices.Count);
            var playback = new AppOptionsPlayback();
            var music = new AppOptionsBackgroundMusic();
            foreach (var choice in choices)
            {
                playback.TimerBellVolume = choice;
                music.VolumeStr = choice;
                Assert.Equal(choice, playback.TimerBellVolume);
                Assert.Equal(choice, music.VolumeStr);
            }
        }

        [Fact]
        public void CountdownPositionDefaultsToCentreAndEveryChoiceRoundTrips()
        {
            var countdown = new AppOptionsCountdown();
            Assert.Equal(CountdownPosition.Centre, countdown.CountdownPos);
            var choices = new CountdownPosSource().GetValues().Select(i => (string)i.Value).ToList();
            Assert.Equal(Enum.GetValues<CountdownPosition>().Length, choices.Count);
            for (int i = 0; i < choices.Count; i++)
            {
                countdown.CountdownPosStr = choices[i];
                Assert.Equal((CountdownPosition)i, countdown.CountdownPos);
                Assert.Equal(choices[i], countdown.CountdownPosStr);
            }
        }
    }
}
