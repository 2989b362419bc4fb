/*
 * Checks a set of small helpers: rounding a time to the nearest quarter hour, finding the weekday
 * on or before a date, and turning a congregation name into a folder name. It also covers rounding
 * a fraction to a multiple of ten percent, hashing a file by its content, and the end-of-life
 * date.
 */
using System;
using System.IO;
using SoundBox2014;
using Xunit;

namespace SoundBox.Tests.Part008
{
    public class UtilsTests
    {
        [Theory]
        [InlineData("2017-03-01 19:28:00", "2017-03-01 19:30:00")]
        [InlineData("2017-03-01 19:37:29", "2017-03-01 19:30:00")]
        [InlineData("2017-03-01 23:52:30", "2017-03-02 00:00:00")]
        public void NearestQuarterOfAnHour(string time, string expected)
        {
            // 19:28 is 2 minutes from 19:30. 19:37:29 is 7:29 from 19:30 and 7:31 from 19:45, so
            // it rounds down. 23:52:30 is 7:30 either way and rounds up, across midnight to the
            // next day.
            var result = Utils.GetNearestQuarterOfAnHour(DateTime.SpecifyKind(DateTime.Parse(time), DateTimeKind.Utc));
            Assert.Equal(DateTime.Parse(expected), result);
            // The expected value's Kind is Unspecified, and DateTime equality ignores Kind, so
            // Kind is checked separately.
            Assert.Equal(DateTimeKind.Utc, result.Kind);
        }

        [Fact]
        public void PrevIsTheWeekdayOnOrBeforeTheDate()
        {
            var wednesday = new DateTime(2017, 3, 8);
            // 8 March 2017 is a Wednesday, so its Monday is the 6th. A date already on the day
            // returns itself, and Thursday goes back into the previous week, to the 2nd.
            Assert.Equal(new DateTime(2017, 3, 6), wednesday.Prev(DayOfWeek.Monday));
            Assert.Equal(new DateTime(2017, 3, 6), Utils.Prev(new DateTime(2017, 3, 6), DayOfWeek.Monday));
            Assert.Equal(new DateTime(2017, 3, 2), wednesday.Prev(DayOfWeek.Thursday));
        }

        [Fact]
        public void CleanCongNameGivesAFolderName()
        {
            // The colon and slash are removed and the ends trimmed, leaving the inner space.
            Assert.Equal("North East", Utils.CleanCongName("  North: East/ "));
            Assert.Equal(string.Empty, Utils.CleanCongName(null));
        }

        [Theory]
        [InlineData(0.73f, 70)]
        [InlineData(0.75f, 80)]
        [InlineData(0.04f, 0)]
        [InlineData(1.3f, 100)]
        public void FloatToNearestTenPercent(float value, int expected)
        {
            // Values round to the nearest tenth, with a half going up (0.75 gives 80), and are
            // capped at 100 (1.3 gives 100).
            Assert.Equal(expected, Utils.FloatToNearestTenPercent(value));
        }

        [Fact]
        public void BigFileHashFollowsTheContent()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "abc");
                // The expected digest is for the three bytes of "abc"; changing one byte gives a
                // different digest.
                Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Utils.CalculateBigFileHash(file));
                File.WriteAllText(file, "abd");
                Assert.NotEqual("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Utils.CalculateBigFileHash(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void EndOfLifeIsIn2018AndInForce()
        {
            Assert.Equal(2018, Utils.SoundBoxEndOfLife().Year);
            Assert.True(Utils.IsSoundBoxEndOfLife());
        }
    }
}
