/*
 * Covers two parts of the recording export. FileCopier copies dated recordings to a drive, either
 * into a MeetingRecordings year/month/date layout or flat into the drive root. It reports progress
 * per file and gives an error string on completion. Burner finds the single CD-writer volume,
 * which SOUNDBOX_DISC_FOLDER directs to a temp folder. It writes the chosen files there
 * asynchronously, reporting progress through a shared BurnData and a result code through
 * OnCompleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IMAPI2.MediaItem;
using SoundBox2014;
using SoundBox2014.CDBurn;
using SoundBox2014.Properties;
using Xunit;

namespace SoundBox.Tests.Part008.Audio
{
    public class FileCopierTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "sbcopy_" + Guid.NewGuid().ToString("N"));

        public void Dispose() => Directory.Delete(_root, true);

        private string NewFile(string relativePath, long length)
        {
            var path = Path.Combine(_root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // SetLength gives the file its size without writing any data.
            using (var fs = File.Create(path)) fs.SetLength(length);
            return path;
        }

        /// <summary>
        /// The results are read right after Copy returns, so both callbacks have run by then; done
        /// holds the drive and the error string, and a null error means success.
        /// </summary>
        private (List<string> progress, string[] done) Copy(string drive, string[] files, bool intoRoot)
        {
            var progress = new List<string>();
            string[] done = null;
            new FileCopier(drive)
            {
                OnProgress = (d, msg) => progress.Add(msg),
                OnCompleted = (d, err) => done = new[] { d, err }
            }.Copy(files, intoRoot);
            return (progress, done);
        }

        [Fact]
        public void CopiesIntoTheDatedLayoutOrTheDriveRootSkippingUndatedFiles()
        {
            var drive = Directory.CreateDirectory(Path.Combine(_root, "usb")).FullName;
            // The folder names year, month and date are what let a recording be placed in the
            // dated layout.
            var dated = NewFile(Path.Combine("rec", "2014", "06", "2014-06-01", "talk.mp3"), 10);
            var undated = NewFile(Path.Combine("rec", "misc", "other.mp3"), 10);

            var (progress, done) = Copy(drive, new[] { dated, undated }, false);

            // A null error means the copy succeeded.
            Assert.Equal(new[] { drive, null }, done);
            // Only one progress message appears, numbered 1 of 2, because the undated file is
            // skipped without one.
            Assert.Equal(new[] { string.Format(Resources.COPYING_X_OF_Y, 1, 2) }, progress);
            Assert.True(File.Exists(Path.Combine(drive, "MeetingRecordings", "2014", "06", "2014-06-01", "talk.mp3")));
            // The undated file is not copied anywhere, not even to the root.
            Assert.False(File.Exists(Path.Combine(drive, "other.mp3")));

            // With intoRoot set, the dated folders are dropped and the file goes straight into the
            // drive root.
            Copy(drive, new[] { dated }, true);
            Assert.True(File.Exists(Path.Combine(drive, "talk.mp3")));
        }

        [Fact]
        public void AnswersNoFilesAndNoSpace()
        {
            var drive = Directory.CreateDirectory(Path.Combine(_root, "usb")).FullName;
            // An empty list completes with the NO_FILES message.
            Assert.Equal(Resources.NO_FILES, Copy(drive, new string[0], false).done[1]);

            // A sparse file as large as the drive's free space needs more than the 5% headroom allows.
            var big = NewFile(Path.Combine("rec", "2014", "06", "2014-06-01", "big.wav"), new DriveInfo(drive).AvailableFreeSpace);
            var (progress, done) = Copy(drive, new[] { big }, false);
            Assert.Equal(Resources.NO_SPACE, done[1]);
            // The space check comes before any copying, so no progress is reported.
            Assert.Empty(progress);
        }
    }

    /// <summary>
    /// This shares the PROCESS_SETTINGS collection with MediaLinksApiTests, so tests that set
    /// process environment variables never run in parallel.
    /// </summary>
    [Collection("PROCESS_SETTINGS")]
    public class BurnerTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "sbburn_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The variable is set before any Burner is built in the test.
        /// </summary>
        public BurnerTests() => Environment.SetEnvironmentVariable("SOUNDBOX_DISC_FOLDER", Path.Combine(_root, "disc"));

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SOUNDBOX_DISC_FOLDER", null);
            Directory.Delete(_root, true);
        }

        [Fact]
        public void BurnsTheChosenRecordingsOnTheRecorderOfTheChosenVolume()
        {
            // Under this setting exactly one writer volume is reported.
            var volume = Assert.Single(Burner.GetCDWriterVolumes());
            // A volume other than the reported one is not supported.
            using (var other = new Burner("E:\\"))
                Assert.False(other.Supported);

            var rec = Directory.CreateDirectory(Path.Combine(_root, "rec")).FullName;
            var names = new[] { "2014-06-01 10-00-00.mp3", "2014-06-01 11-00-00.mp3" };
            foreach (var name in names)
                File.WriteAllText(Path.Combine(rec, name), name);

            BurnData progress = null;
            var result = new TaskCompletionSource<int>();
            // The burn completes on its own, so OnCompleted feeds a TaskCompletionSource that the
            // test waits on.
            using var burner = new Burner(volume) { OnProgress = bd => progress = bd, OnCompleted = r => result.SetResult(r) };
            Assert.True(burner.Supported);
            burner.Burn(names.Select(n => (IMediaItem)new FileItem(Path.Combine(rec, n))).ToList(), false);

            Assert.True(result.Task.Wait(TimeSpan.FromSeconds(30)));
            // A result of 0 marks a successful burn.
            Assert.Equal(0, result.Task.Result);
            // Both recordings land in the volume folder under their own names.
            Assert.Equal(names, Directory.GetFiles(volume).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(names[1], File.ReadAllText(Path.Combine(volume, names[1])));
            // The progress record is shared; once the write is done it holds the write's last figures.
            Assert.True(SpinWait.SpinUntil(() => progress != null, 5000));
            Assert.Equal(BURN_MEDIA_TASK.BURN_MEDIA_TASK_WRITING, progress.task);
            // The write ended on its last sector: the sector count equals lastWrittenLba minus
            // startLba.
            Assert.Equal(progress.sectorCount, progress.lastWrittenLba - progress.startLba);
        }
    }
}
