/*
 * Each test starts and ends with no control file. Values are read back through new
 * MediaControlFile instances, so they must come from the file and not from the instance that saved
 * them. Saving the same image and monitor again replaces the entry, and Purge removes the entries
 * whose image no longer exists.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SoundBox2014.FilePresentation;
using SoundBox2014.FolderManagement;
using Xunit;

namespace SoundBox.Tests.Part008.Presentation
{
    /// <summary>
    /// The store of each image's zoom and position per monitor (media_control_file_1.xml in the
    /// app-data folder), as the image preview and the presentation window use it.
    /// </summary>
    [Collection("PROCESS_SETTINGS")]
    public class MediaControlFileTests : IDisposable
    {
        /// <summary>
        /// The same file the application uses, so it is deleted both in the constructor and in
        /// Dispose.
        /// </summary>
        private readonly string _controlFile = Path.Combine(FolderManager.GetAppDataFolder(), "media_control_file_1.xml");
        private readonly string _images = Directory.CreateTempSubdirectory("sb008mcf").FullName;

        public MediaControlFileTests()
        {
            File.Delete(_controlFile);
        }

        public void Dispose()
        {
            File.Delete(_controlFile);
            Directory.Delete(_images, true);
        }

        [Fact]
        public void SavedAdjustmentsReadBackPerImageAndMonitorAndAreUpdatedInPlace()
        {
            var image = Path.Combine(_images, "Slide1.jpg");
            var store = new MediaControlFile();
            // DISPLAY2 is saved twice; the second save must replace the first, not add an entry.
            store.Save(new ImageFileAdjustments { Name = image, Monitor = @"\\.\DISPLAY2", Zoom = 1.5, X = 0.25, Y = 0.75 });
            store.Save(new ImageFileAdjustments { Name = image, Monitor = @"\\.\DISPLAY1", Zoom = 2 });
            store.Save(new ImageFileAdjustments { Name = image, Monitor = @"\\.\DISPLAY2", Zoom = 3, X = 0.1, Y = 0.2 });

            // A new store reads the file; names and monitors match without regard to case.
            var read = new MediaControlFile().GetFileAdjustments(image.ToUpperInvariant(), @"\\.\display2");
            Assert.Equal((3.0, 0.1, 0.2), (read.Zoom, read.X, read.Y));
            Assert.Equal(2, new MediaControlFile().GetFileAdjustments(image, @"\\.\DISPLAY1").Zoom);
            // A monitor that was never saved gives null.
            Assert.Null(new MediaControlFile().GetFileAdjustments(image, @"\\.\DISPLAY3"));
            // Two file elements remain, one per monitor, so the repeated save changed the existing
            // entry.
            Assert.Equal(2, XDocument.Load(_controlFile).Descendants("file").Count());
        }

        [Fact]
        public void PurgeDropsOnlyTheEntriesOfImagesThatAreGone()
        {
            var kept = Path.Combine(_images, "kept.png");
            var gone = Path.Combine(_images, "gone.png");
            // Only kept.png is written to disk; gone.png never exists.
            File.WriteAllText(kept, "png");
            var store = new MediaControlFile();
            store.Save(new ImageFileAdjustments { Name = kept, Monitor = "M", Zoom = 1.2 });
            store.Save(new ImageFileAdjustments { Name = gone, Monitor = "M", Zoom = 1.3 });

            // One instance purges and another reads, so the purge must be written to the file.
            new MediaControlFile().Purge();

            var after = new MediaControlFile();
            Assert.Equal(1.2, after.GetFileAdjustments(kept, "M").Zoom);
            Assert.Null(after.GetFileAdjustments(gone, "M"));
        }
    }
}
