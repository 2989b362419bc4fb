using System;
using System.Collections.Generic;
using System.IO;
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
            using (var fs = File.Create(path)) fs.SetLength(length);
            return path;
        }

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
            var dated = NewFile(Path.Combine("rec", "2014", "06", "2014-06-01", "talk.mp3"), 10);
            var undated = NewFile(Path.Combine("rec", "misc", "other.mp3"), 10);

            var (progress, done) = Copy(drive, new[] { dated, undated }, false);

            Assert.Equal(new[] { drive, null }, done);
            Assert.Equal(new[] { string.Format(Resources.COPYING_X_OF_Y, 1, 2) }, progress);
            Assert.True(File.Exists(Path.Combine(drive, "MeetingRecordings", "2014", "06", "2014-06-01", "talk.mp3")));
            Assert.False(File.Exists(Path.Combine(drive, "other.mp3")));

            Copy(drive, new[] { dated }, true);
            Assert.True(File.Exists(Path.Combine(drive, "talk.mp3")));
        }

        [Fact]
        public void AnswersNoFilesAndNoSpace()
        {
            var drive = Directory.CreateDirectory(Path.Combine(_root, "usb")).FullName;
            Assert.Equal(Resources.NO_FILES, Copy(drive, new string[0], false).done[1]);

            // A sparse file as large as the drive's free space needs more than the 5% headroom allows.
            var big = NewFile(Path.Combine("rec", "2014", "06", "2014-06-01", "big.wav"), new DriveInfo(drive).AvailableFreeSpace);
            var (progress, done) = Copy(drive, new[] { big }, false);
            Assert.Equal(Resources.NO_SPACE, done[1]);
            Assert.Empty(progress);
        }
    }

    public class BurnerTests
    {
        [Fact]
        public void WithoutADiscWriterServiceNoVolumesAndNoRecorder()
        {
            Assert.Empty(Burner.GetCDWriterVolumes());
            using var burner = new Burner("E:\\");
            Assert.False(burner.Supported);
            Assert.False(burner.Burning);
        }
    }
}
