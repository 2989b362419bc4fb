/*
 * Checks the static rules of MediaPageController. These cover which files of a set of folders each
 * page lists and in what order, and when a folder counts as a slideshow. They also cover how
 * FillEnumeration reports items with ids from a MediaItemMap, and which status actions are allowed
 * for what is shown. The constructor fills one temporary folder with videos, audio, a web
 * shortcut, an image, a PDF, a text file, an image folder and an empty folder; Dispose deletes it
 * all.
 */
using System;
using System.IO;
using System.Linq;
using SoundBox2014;
using SoundBox2014.ClockServer;
using SoundBox2014.MediaPage;
using Xunit;

namespace SoundBox.Tests.Part008.MediaPage
{
    /// <summary>
    /// The media page's plain rules: what a folder lists per page, and the API's enumeration and
    /// status-action answers.
    /// </summary>
    public class MediaPageControllerTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test instance, since xUnit creates a new instance for each test.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "sbmedia_" + Guid.NewGuid().ToString("N"));

        public MediaPageControllerTests()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "Slides"));
            Directory.CreateDirectory(Path.Combine(_folder, "Empty"));
            foreach (var name in new[] { "b.mp4", "W1-001 a.mp4", "song.mp3", "site.url", "pic.JPG", "doc.pdf", "notes.txt", "Slides/1.png" })
            {
                File.WriteAllText(Path.Combine(_folder, name), "x");
            }
        }

        public void Dispose() => Directory.Delete(_folder, true);

        private string[] Listed(MediaPlayBackType page) =>
            MediaPageController.GetMediaPaths(new[] { _folder, Path.Combine(_folder, "missing") }, page).Select(Path.GetFileName).ToArray();

        [Fact]
        public void EachPageListsItsKindsWithCodedItemsFirst()
        {
            // The Video page also lists audio. 'W1-001 a.mp4' carries a listing code, so it comes
            // first.
            Assert.Equal(new[] { "W1-001 a.mp4", "b.mp4", "song.mp3" }, Listed(MediaPlayBackType.Video));
            Assert.Equal(new[] { "site.url" }, Listed(MediaPlayBackType.Website));
            // Folders count as slideshows only when they hold images.
            Assert.Equal(new[] { "doc.pdf", "pic.JPG", "Slides" }, Listed(MediaPlayBackType.File));
            Assert.Equal(MediaFileType.Slideshow, MediaPageController.GetMediaFileType(Path.Combine(_folder, "Slides")));
            Assert.Equal(MediaFileType.Audio, MediaPageController.GetMediaFileType("x.MP3"));
        }

        [Fact]
        public void EnumerationGivesStableIdsAndAnUnknownKeyIsNotFound()
        {
            var map = new MediaItemMap();
            var paths = MediaPageController.GetMediaPaths(new[] { _folder }, MediaPlayBackType.File);
            var all = new EnumerateMediaEventArgs();
            MediaPageController.FillEnumeration(all, paths, MediaTab.Images, map, Path.GetFileNameWithoutExtension);
            // Three items: the PDF, the image and the Slides folder.
            Assert.Equal(3, all.Count());
            var pdf = all.MediaInfo.Single(m => m.Title == "doc");
            Assert.Equal("Pdf", pdf.Type);
            // The id handed out resolves back to the full path through the same map.
            Assert.Equal(Path.Combine(_folder, "doc.pdf"), map.GetPath(pdf.Id));

            // Asking again with a known key returns only that item, under the same id, so the ids
            // stay stable across calls.
            var one = new EnumerateMediaEventArgs { OptionalMediaItemKey = pdf.Id };
            MediaPageController.FillEnumeration(one, paths, MediaTab.Images, map, Path.GetFileNameWithoutExtension);
            Assert.Equal(pdf.Id, one.MediaInfo.Single().Id);
            Assert.Equal(ClockServerErrorCode.Success, one.ErrorCode);

            var none = new EnumerateMediaEventArgs { OptionalMediaItemKey = "nope" };
            MediaPageController.FillEnumeration(none, paths, MediaTab.Images, map, Path.GetFileNameWithoutExtension);
            // An unknown key gives MediaNotFound rather than an empty success.
            Assert.Equal(ClockServerErrorCode.MediaNotFound, none.ErrorCode);
        }

        /// <summary>
        /// Each row gives an action and whether something is presented, whether it is a video and
        /// whether it is a slideshow. With nothing presented even stop is rejected. Pause needs a
        /// video, next needs a slideshow, and an unknown action such as rewind is rejected whatever
        /// is shown.
        /// </summary>
        [Theory]
        [InlineData("stop", false, false, false, ClockServerErrorCode.InvalidMediaCommand)]
        [InlineData("pause", true, false, false, ClockServerErrorCode.InvalidMediaCommand)]
        [InlineData("pause", true, true, false, ClockServerErrorCode.Success)]
        [InlineData("next", true, false, false, ClockServerErrorCode.NotSlideshow)]
        [InlineData("next", true, false, true, ClockServerErrorCode.Success)]
        [InlineData("rewind", true, true, true, ClockServerErrorCode.InvalidMediaCommand)]
        public void StatusActionsAreCheckedAgainstWhatIsPresented(string action, bool presenting, bool video, bool slideShow, ClockServerErrorCode expected)
        {
            Assert.Equal(expected, MediaPageController.CheckStatusAction(action, presenting, video, slideShow));
        }
    }
}
