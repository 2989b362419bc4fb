/*
 * Checks how MediaListingCode reads meeting codes at the start of media titles, and the extension
 * lists of MediaPlayBackFiles. It also checks that VideoThumbs caches a frame grabbed by an ffmpeg
 * program. The thumbnail test puts its own ffmpeg script first on PATH and counts its calls. A
 * frame is grabbed only when none is cached or the video has changed since.
 */
using System;
using System.IO;
using System.Linq;
using SoundBox2014;
using Xunit;

namespace SoundBox.Tests.Part008.Presentation
{
    /// <summary>
    /// Meeting listing codes in media titles, the media page's file types and the video
    /// thumbnails that ffmpeg grabs.
    /// </summary>
    public class MediaListingAndFilesTests
    {
        /// <summary>
        /// Leading spaces are ignored, and the stripped title loses the code and the space after
        /// it. A bare code with no text after it gives no code. So do an unknown letter such as X
        /// and a letter among the digits; in all three cases the title is left as it is.
        /// </summary>
        [Theory]
        [InlineData("  M1-235 Treasures intro", "M1-235", "Treasures intro")]
        [InlineData("W2-234 Study", "W2-234", "Study")]
        [InlineData("M1-235", null, "M1-235")]
        [InlineData("X1-235 Other", null, "X1-235 Other")]
        [InlineData("M1-2a5 Other", null, "M1-2a5 Other")]
        public void ListingCodesAreFoundAndStripped(string title, string code, string stripped)
        {
            Assert.Equal(code, MediaListingCode.GetListingCode(title));
            Assert.Equal(stripped, MediaListingCode.StripListingCode(title));
        }

        [Fact]
        public void ListingCodesGiveTheMeetingAndItsPart()
        {
            // The letter picks the meeting and the digit after it the part: M3 is Living and W2 is
            // WtStudy. A W code asked for a midweek part gives Unknown, and so does a part digit
            // that the meeting does not use, such as W9.
            Assert.Equal(MidWeekOrWeekend.MidWeek, MediaListingCode.MidWeekOrWeekend("M3-100"));
            Assert.Equal(MidWeekOrWeekend.Weekend, MediaListingCode.MidWeekOrWeekend("W1-100"));
            Assert.Equal(MidWeekPart.Living, MediaListingCode.GetMidWeekPart("M3-100"));
            Assert.Equal(MidWeekPart.Unknown, MediaListingCode.GetMidWeekPart("W3-100"));
            Assert.Equal(WeekendPart.WtStudy, MediaListingCode.GetWeekendPart("W2-100"));
            Assert.Equal(WeekendPart.Unknown, MediaListingCode.GetWeekendPart("W9-100"));
            // Coded items sort before the others.
            Assert.True(MediaListingCode.CompareMediaItems("W2-001 Z", "A video") < 0);
            Assert.True(MediaListingCode.CompareMediaItems("A video", "M1-001 Z") > 0);
        }

        [Fact]
        public void EachSupportedExtensionBelongsToOnePageAndAllAreAccepted()
        {
            var video = MediaPlayBackFiles.GetSupportedVideoExtensions();
            var web = MediaPlayBackFiles.GetSupportedWebsiteExtensions();
            var media = MediaPlayBackFiles.GetSupportedMediaFileExtensions();
            var all = MediaPlayBackFiles.AllSupportedExtensions();

            Assert.Equal(video.Length + web.Length + media.Length, all.Length);
            Assert.All(video.Concat(web).Concat(media), ext => Assert.Contains(ext, all));
            // Every image extension must also be one of the media-file page's extensions.
            Assert.Subset(media.ToHashSet(), MediaPlayBackFiles.GetSupportedImageFileExtensions().ToHashSet());
            Assert.Contains(".mp4", video);
            Assert.Contains(".url", web);
            Assert.Contains(".pdf", media);
        }

        /// <summary>
        /// A stand-in ffmpeg on PATH writes the frame and logs each call. PATH is process-wide,
        /// hence the collection.
        /// </summary>
        [Collection("PROCESS_SETTINGS")]
        public class VideoThumbnails
        {
            [Fact]
            public void AFrameIsGrabbedOnceAndAgainOnlyWhenTheVideoChanges()
            {
                var dir = Directory.CreateTempSubdirectory("sb008thumbs").FullName;
                var video = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".mp4");
                var log = Path.Combine(dir, "calls.log");
                var ffmpeg = Path.Combine(dir, "ffmpeg");
                File.WriteAllText(video, "video");
                // The script appends its arguments to the log, takes its last argument as the
                // output path and writes 'frame' there. The test can then see each call and the
                // file it produced.
                File.WriteAllText(ffmpeg, "#!/bin/sh\necho \"$@\" >> '" + log + "'\nfor a; do last=\"$a\"; done\nprintf frame > \"$last\"\n");
                // Without the execute bit the shell could not run the script from PATH;
                // SetUnixFileMode works only on Unix-like systems.
                File.SetUnixFileMode(ffmpeg, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
                var path = Environment.GetEnvironmentVariable("PATH");
                // Putting the temporary folder first on PATH makes this script the ffmpeg that is
                // found.
                Environment.SetEnvironmentVariable("PATH", dir + Path.PathSeparator + path);
                string thumb = null;
                try
                {
                    thumb = VideoThumbs.GetVideoThumbnailFile(video, true);
                    Assert.Equal("frame", File.ReadAllText(thumb));
                    // A second request returns the same file without running ffmpeg again, hence
                    // the single log line.
                    Assert.Equal(thumb, VideoThumbs.GetVideoThumbnailFile(video, true));
                    Assert.Single(File.ReadAllLines(log));
                    // The grab seeks 2 seconds in and reads the video; the output path follows.
                    Assert.StartsWith("-ss 2 -i " + video + " ", File.ReadAllLines(log)[0]);

                    // Moving the video's write time five minutes ahead makes it newer than the
                    // thumbnail, so the next request must grab again and add a log line.
                    File.SetLastWriteTimeUtc(video, DateTime.UtcNow.AddMinutes(5));
                    VideoThumbs.GetVideoThumbnailFile(video, true);
                    Assert.Equal(2, File.ReadAllLines(log).Length);
                }
                finally
                {
                    // PATH is restored before any file is deleted, so a failing delete cannot
                    // leave it pointing at the temporary folder.
                    Environment.SetEnvironmentVariable("PATH", path);
                    if (thumb != null)
                    {
                        File.Delete(thumb);
                    }
                    Directory.Delete(dir, true);
                }
            }
        }
    }
}
