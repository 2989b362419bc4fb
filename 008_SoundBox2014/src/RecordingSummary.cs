using System;
using System.Globalization;
using System.IO;
using System.Linq;
using SoundBox2014.POCO;

namespace SoundBox2014
{
    /// <summary>
    /// The plain rules behind the Record tab: the name of a new recording, the elapsed time shown
    /// while recording, and the summary of the recordings in a folder.
    /// </summary>
    internal static class RecordingSummary
    {
        private const string RECORDING_EXTENSION = ".mp3";

        /// <summary>
        /// A recording is named after its start, e.g. "2024-03-17 19-30-05.mp3". A name already
        /// taken gets " (2)", " (3)" and so on, because the recorder's final move must not find an
        /// existing file.
        /// </summary>
        public static string GetNewRecordingFile(string folder, DateTime start)
        {
            string baseName = start.ToString("yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture);
            string file = Path.Combine(folder, baseName + RECORDING_EXTENSION);
            for (int n = 2; File.Exists(file); n++)
            {
                file = Path.Combine(folder, $"{baseName} ({n}){RECORDING_EXTENSION}");
            }
            return file;
        }

        /// <summary>
        /// Hours, minutes and seconds, with hours not wrapped at a day: 1 h 2 min 3 s gives
        /// "01:02:03". A negative span (a clock change) shows as "00:00:00".
        /// </summary>
        public static string FormatElapsed(TimeSpan elapsed)
        {
            if (elapsed < TimeSpan.Zero)
            {
                elapsed = TimeSpan.Zero;
            }
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}",
                (int)elapsed.TotalHours, elapsed.Minutes, elapsed.Seconds);
        }

        /// <summary>
        /// Counts the MP3 recordings directly in the folder and their size; a missing folder gives
        /// no recordings.
        /// </summary>
        public static RecordingStats GetStats(string folder)
        {
            var stats = new RecordingStats();
            if (Directory.Exists(folder))
            {
                foreach (var file in new DirectoryInfo(folder).EnumerateFiles("*" + RECORDING_EXTENSION))
                {
                    stats.NumRecordings++;
                    stats.TotalBytes += file.Length;
                }
            }
            return stats;
        }

        /// <summary>
        /// The summary line under the recording time, e.g. "3 recordings, 45.2 MB".
        /// </summary>
        public static string Describe(RecordingStats stats)
        {
            return string.Format(CultureInfo.CurrentCulture, Properties.Resources.RECORDINGS_SUMMARY,
                stats.NumRecordings, stats.TotalBytes / (1024.0 * 1024.0));
        }

        /// <summary>
        /// The recording day folders under the root (year\month\yyyy-MM-dd), newest first.
        /// Folders whose name is not a date are left out.
        /// </summary>
        public static string[] GetDayFolders(string recordingsRoot)
        {
            if (!Directory.Exists(recordingsRoot))
            {
                return new string[0];
            }

            return Directory.EnumerateDirectories(recordingsRoot, "*", SearchOption.AllDirectories)
                .Where(d => FileCopier.GetDateFromFolderName(d).HasValue)
                .OrderByDescending(d => FileCopier.GetDateFromFolderName(d).Value)
                .ToArray();
        }
    }
}
