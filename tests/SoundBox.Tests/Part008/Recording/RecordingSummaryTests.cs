/*
 * Checks how RecordingSummary counts, describes, finds and names MP3 recordings kept in a tree of
 * year, month and day folders, and how it shows a recording's running time. Each test builds its
 * tree in a unique temporary folder and deletes it afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using SoundBox2014;
using Xunit;

namespace SoundBox.Tests.Part008.Recording
{
    public class RecordingSummaryTests
    {
        [Fact]
        public void SummaryCountsTheMp3RecordingsOfTheFolderAndTheirSize()
        {
            var root = Path.Combine(Path.GetTempPath(), "sbrec_" + Guid.NewGuid().ToString("N"));
            var day = Path.Combine(root, "2024", "03", "2024-03-17");
            Directory.CreateDirectory(day);
            // A folder without a date next to the day folder, which GetDayFolders must skip.
            Directory.CreateDirectory(Path.Combine(root, "2024", "03", "notes"));
            try
            {
                File.WriteAllBytes(Path.Combine(day, "a.mp3"), new byte[1024 * 1024]);
                File.WriteAllBytes(Path.Combine(day, "b.mp3"), new byte[512 * 1024]);
                // The text file is neither counted nor added to the size.
                File.WriteAllText(Path.Combine(day, "readme.txt"), "not a recording");

                var stats = RecordingSummary.GetStats(day);
                Assert.Equal(2, stats.NumRecordings);
                // 1 MiB plus 512 KiB is 1,572,864 bytes.
                Assert.Equal(1536L * 1024, stats.TotalBytes);
                // A missing folder gives zero recordings rather than an exception.
                Assert.Equal(0, RecordingSummary.GetStats(Path.Combine(root, "missing")).NumRecordings);

                var ui = Thread.CurrentThread.CurrentUICulture;
                var culture = Thread.CurrentThread.CurrentCulture;
                // Invariant culture fixes the decimal point and the resource language, so the text
                // compares exactly; both cultures are restored afterwards.
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                try
                {
                    // 1,572,864 bytes divided by 1024 twice is 1.5, shown as 1.5 MB.
                    Assert.Equal("2 recordings, 1.5 MB", RecordingSummary.Describe(stats));
                }
                finally
                {
                    Thread.CurrentThread.CurrentUICulture = ui;
                    Thread.CurrentThread.CurrentCulture = culture;
                }

                // Only the dated day folders hold recordings, newest first.
                Directory.CreateDirectory(Path.Combine(root, "2024", "04", "2024-04-02"));
                Assert.Equal(new[] { "2024-04-02", "2024-03-17" },
                    Array.ConvertAll(RecordingSummary.GetDayFolders(root), Path.GetFileName));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void NewRecordingNameIsItsStartAndNeverATakenName()
        {
            var folder = Path.Combine(Path.GetTempPath(), "sbrec_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var start = new DateTime(2024, 3, 17, 19, 30, 5);
                // The name is the start time as yyyy-MM-dd HH-mm-ss plus .mp3, with hyphens in
                // place of colons, so 19:30:05 becomes 19-30-05.
                var first = RecordingSummary.GetNewRecordingFile(folder, start);
                Assert.Equal("2024-03-17 19-30-05.mp3", Path.GetFileName(first));
                File.WriteAllText(first, "");
                // Once that file exists, the same start time gets ' (2)' before the extension.
                Assert.Equal("2024-03-17 19-30-05 (2).mp3", Path.GetFileName(RecordingSummary.GetNewRecordingFile(folder, start)));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Hours beyond 24 are shown as they are rather than rolled into days, so 26 hours prints
        /// 26. A negative span prints as zero.
        /// </summary>
        [Theory]
        [InlineData(1, 2, 3, "01:02:03")]
        [InlineData(26, 0, 9, "26:00:09")]
        [InlineData(0, 0, -5, "00:00:00")]
        public void RecordingTimeShowsHoursMinutesSeconds(int h, int m, int s, string expected)
        {
            Assert.Equal(expected, RecordingSummary.FormatElapsed(new TimeSpan(h, m, s)));
        }
    }
}
