/*
 * Checks where FolderManager places its folders, both from command-line settings and from the
 * defaults under the user's Documents folder. FolderManager reads the process-wide
 * CommandLineParser singleton. UseCommandLine therefore builds a parser through the private
 * constructor and stores it in the private static _instance field, and Dispose sets that field
 * back to null. The PROCESS_SETTINGS collection keeps these tests from running in parallel with
 * other tests in that collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SoundBox2014;
using SoundBox2014.FolderManagement;
using Xunit;

namespace SoundBox.Tests.Part008
{
    // FolderManager reads CommandLineParser.Instance; each test installs a parser built from its
    // own items in that singleton.
    [Collection("PROCESS_SETTINGS")]
    public class FolderManagerTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temporary root, deleted in Dispose.
        /// </summary>
        private readonly string _root = Directory.CreateTempSubdirectory().FullName;
        private static readonly FieldInfo InstanceField =
            typeof(CommandLineParser).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);

        private static void UseCommandLine(params string[] items)
        {
            // Element 0 must be the program path, as the parser's constructor expects, so the
            // given items follow it.
            var args = new[] { "SoundBox.exe" }.Concat(items).ToArray();
            InstanceField.SetValue(null, Activator.CreateInstance(typeof(CommandLineParser),
                BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { args }, null));
        }

        public void Dispose()
        {
            InstanceField.SetValue(null, null);
            Directory.Delete(_root, true);
        }

        [Fact]
        public void FoldersGivenOnTheCommandLine()
        {
            string songs = Path.Combine(_root, "my songs"), rec = Path.Combine(_root, "rec"), timing = Path.Combine(_root, "timing");
            UseCommandLine("/songsFolder=" + songs, "/recFolder", rec, "/timingFolder=" + timing);

            Assert.Equal(songs, FolderManager.GetSongsFolder());
            // The lyrics folder must exist on disk once it has been asked for.
            Assert.True(Directory.Exists(FolderManager.GetLyricsFolder()));

            // The colon is dropped from the congregation name, so 'North: East' becomes 'North
            // East'. The day folder nests the year, the two-digit month and a yyyy-MM-dd name, and
            // allowCreate makes it exist.
            var day = FolderManager.GetRecordingsFolder("North: East", new DateTime(2017, 3, 8), allowCreate: true);
            Assert.Equal(Path.Combine(rec, "North East", "2017", "03", "2017-03-08"), day);
            Assert.True(Directory.Exists(day));

            // A command-line timing folder gets no congregation subfolder.
            Assert.Equal(timing, FolderManager.GetTimingReportsFolder("North", allowCreate: false));
        }

        [Fact]
        public void MediaCalendarFoldersOfTheDatesWeekAndSide()
        {
            var cal = Path.Combine(_root, "cal");
            // Day folders around the test dates, plus a folder 'notes' that has no date and must
            // be ignored.
            foreach (var name in new[] { "2017-03-06", "2017-03-08", "2017-03-11", "2017-03-13", "notes" })
                Directory.CreateDirectory(Path.Combine(cal, "2017", name));
            UseCommandLine("/mediaCalendarFolder=" + cal);

            // For the Wednesday, the midweek side of its week is the Monday and Wednesday folders;
            // the next Monday belongs to another week. For the Sunday, only the Saturday folder of
            // that weekend is returned.
            var midweek = FolderManager.GetMediaCalendarFoldersForDate("North", new DateTime(2017, 3, 8)).Select(Path.GetFileName);
            Assert.Equal(new[] { "2017-03-06", "2017-03-08" }, midweek.OrderBy(x => x));
            var weekend = FolderManager.GetMediaCalendarFoldersForDate("North", new DateTime(2017, 3, 12)).Select(Path.GetFileName);
            Assert.Equal(new[] { "2017-03-11" }, weekend);

            // For a date with no folder yet, the definitive folder is named after that date and is
            // created by the call.
            Assert.Equal(Path.Combine(cal, "2017", "2017-03-09"),
                FolderManager.GetDefinitiveMediaCalendarFolderForDate("North", new DateTime(2017, 3, 9)));
            Assert.True(Directory.Exists(Path.Combine(cal, "2017", "2017-03-09")));
        }

        [Fact]
        public void DefaultFoldersSitUnderTheUsersDocuments()
        {
            // With no items, every folder falls back to its default.
            UseCommandLine();
            // A unique congregation name keeps the created folder apart from real data and from
            // other runs.
            var cong = "Test " + Guid.NewGuid().ToString("N");
            var docs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SoundBox");
            // The '/' and '?' cannot appear in a folder name and are dropped, leaving exactly the
            // congregation name.
            var store = FolderManager.GetDataStoreFolder(cong + "/?");
            try
            {
                Assert.Equal(Path.Combine(docs, "LocalDataStore", cong), store);
                Assert.True(Directory.Exists(store));
                Assert.Equal(Path.Combine(docs, "TimingReports", cong), FolderManager.GetTimingReportsFolder(cong, allowCreate: false));
            }
            finally
            {
                // Only the store folder is removed; its parents under Documents stay.
                Directory.Delete(store);
            }
        }
    }
}
