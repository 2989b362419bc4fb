/*
 * Records a meeting's events in the static LocalDataStore, which each test backs with a new
 * database file in its own temp folder. The tests then read the timings back, check the overtime
 * and validity rules, and write the PDF timing report. RecordMeeting makes its calls in the order
 * a meeting runs, from start to actual end. The report test swaps the command-line singleton to
 * set the timing folder and restores it afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SoundBox2014;
using SoundBox2014.LocalDataStore;
using Xunit;
using Store = SoundBox2014.LocalDataStore.LocalDataStore;

namespace SoundBox.Tests.Part008.Timers
{
    // LocalDataStore and the command line are static: these tests run with the others that set them.
    [Collection("PROCESS_SETTINGS")]
    public sealed class LocalDataStoreTests : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory("sb-store").FullName;

        public LocalDataStoreTests()
        {
            // Points the static store at a new database file inside this test's folder.
            Store.Init(Path.Combine(_folder, "SoundBox.db"));
            // This machine has no Arial: PDFsharp falls back to its own fonts.
            PdfSharp.Fonts.GlobalFontSettings.FallbackFontResolver ??= new PdfSharp.Snippets.Font.FailsafeFontResolver();
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private static void RecordMeeting(int plannedEndMinsFromNow)
        {
            // The meeting started 90 minutes ago. The planned end is given relative to now, and
            // the actual end, set by the last call, is now.
            Store.InsertMeetingStart(DateTime.Now.AddMinutes(-90));
            Store.InsertPlannedMeetingEnd(DateTime.Now.AddMinutes(plannedEndMinsFromNow));
            Store.InsertSongStart("Song 12");
            Store.InsertSongStop();
            Store.InsertVideoStart("Video 1");
            Store.InsertVideoStop();
            // The last argument comes back as AdaptedDuration: 4 minutes, against the 5 passed
            // before it.
            Store.InsertTimerStart("Talk", true, TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(4));
            Store.InsertTimerStop();
            Store.InsertActualMeetingEnd();
        }

        [Fact]
        public void MeetingIsStoredAndItsTimingReportWritten()
        {
            RecordMeeting(plannedEndMinsFromNow: 3);
            Assert.True(Store.ValidCurrentMeetingTimes());
            Store.Save();

            var stored = Store.GetCurrentMeetingTimes();
            var part = stored.Parts.Single();
            Assert.Equal(("Talk", true, TimeSpan.FromMinutes(4)), (part.Description, part.IsStudentTalk, part.AdaptedDuration));
            Assert.NotNull(part.End);
            Assert.Equal("Song 12", stored.Songs.Single().Description);
            // The media page's videos, as the report's Videos section lists them.
            var video = stored.Videos.Single();
            Assert.Equal("Video 1", video.Description);
            Assert.NotNull(video.End);
            // Overtime is actual end minus planned end. Ending now against a plan 3 minutes ahead
            // gives about -3 minutes, with 0.1 either side for the time the test itself takes.
            Assert.InRange(stored.GetMeetingOvertime().TotalMinutes, -3.1, -2.9);

            // The program started with /timingFolder writes its reports there, by year.
            var parser = typeof(CommandLineParser).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
            // The current singleton is kept so that the finally block can restore it for the other
            // tests in the collection.
            var previous = parser.GetValue(null);
            parser.SetValue(null, Activator.CreateInstance(typeof(CommandLineParser), BindingFlags.NonPublic | BindingFlags.Instance,
                null, new object[] { new[] { "SoundBox.exe", "/timingFolder", _folder } }, null));
            try
            {
                var report = TimingReportGeneration.Execute("North");
                // Reports go into a subfolder named for the current year under the timing folder.
                Assert.Equal(Path.Combine(_folder, DateTime.Now.Year.ToString()), Path.GetDirectoryName(report));
                Assert.StartsWith("%PDF", File.ReadAllText(report).Substring(0, 4));
            }
            finally
            {
                parser.SetValue(null, previous);
            }
        }

        [Fact]
        public void MeetingTwentyMinutesOffPlanIsInvalidAndPurgeForgetsIt()
        {
            // The actual end is 21 minutes past the planned end, which the store rejects.
            RecordMeeting(plannedEndMinsFromNow: -21);
            Assert.False(Store.ValidCurrentMeetingTimes());

            RecordMeeting(plannedEndMinsFromNow: -19);
            // Recorded again with the end 19 minutes past plan, it is valid, so the limit lies
            // between 19 and 21 minutes.
            Assert.True(Store.ValidCurrentMeetingTimes());
            // Purging drops the current meeting, after which no valid times remain.
            Store.PurgeCurrentMeetingTimes();
            Assert.False(Store.ValidCurrentMeetingTimes());
        }
    }
}
