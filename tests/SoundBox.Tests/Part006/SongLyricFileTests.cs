using System.Threading;
using SoundBox.Lyrics2017;
using Xunit;

namespace SoundBox.Tests.Part006
{
    public class SongLyricFileTests
    {
        [Theory]
        // A sentence break beats a later comma.
        [InlineData("Sing out with joy. Praise him, all of you", "Sing out with joy.", "Praise him, all of you")]
        // No sentence break: a semicolon.
        [InlineData("We walk in his ways; we trust in his name", "We walk in his ways;", "we trust in his name")]
        // A comma in the first third is passed over for one further in.
        [InlineData("Oh, we will sing his praise, all of our days", "Oh, we will sing his praise,", "all of our days")]
        // A comma in the last sixth is rejected: the first space from the middle.
        [InlineData("Raise your voices high and sing to him, yes", "Raise your voices high", "and sing to him, yes")]
        public void SplitLine_SplitsAtTheBestBreak(string line, string first, string second)
        {
            var halves = SongLyricFile.SplitLine(line);

            Assert.Equal(first, halves.Item1);
            Assert.Equal(second, halves.Item2);
        }

        [Theory]
        [InlineData("Hallelujah")]
        [InlineData("Praise Jehovah")]
        [InlineData("")]
        public void SplitLine_ReturnsNullWhenThereIsNoBreak(string line)
        {
            Assert.Null(SongLyricFile.SplitLine(line));
        }

        [Fact]
        public void SongStopWatch_CountsOnFromTheElapsedTime()
        {
            var watch = new SongStopWatch(5000);
            Thread.Sleep(30);
            Assert.InRange(watch.ElapsedMs, 5030, 9000);

            watch.Restart(100);
            watch.Stop();
            var stopped = watch.ElapsedMs;
            Thread.Sleep(30);
            Assert.InRange(stopped, 100, 4000);
            Assert.Equal(stopped, watch.ElapsedMs);
        }
    }
}
