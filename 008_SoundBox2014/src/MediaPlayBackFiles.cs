using System;
using System.Linq;

namespace SoundBox2014
{
    /// <summary>
    /// The file types the media page plays, each as a dotted extension; callers compare them
    /// without regard to case. Videos go to the video page, .url shortcuts to the website page,
    /// and images and PDFs to the media file page.
    /// </summary>
    internal static class MediaPlayBackFiles
    {
        public static string[] GetSupportedVideoExtensions()
        {
            return new[] { ".mp4", ".m4v", ".mkv", ".wmv", ".avi", ".mov", ".mpg", ".mpeg", ".mp3" };
        }

        public static string[] GetSupportedWebsiteExtensions()
        {
            return new[] { ".url" };
        }

        public static string[] GetSupportedImageFileExtensions()
        {
            return new[] { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff" };
        }

        public static string[] GetSupportedMediaFileExtensions()
        {
            return GetSupportedImageFileExtensions().Concat(new[] { ".pdf" }).ToArray();
        }

        public static string[] AllSupportedExtensions()
        {
            return GetSupportedVideoExtensions()
                .Concat(GetSupportedWebsiteExtensions())
                .Concat(GetSupportedMediaFileExtensions())
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToArray();
        }
    }
}
