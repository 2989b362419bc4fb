/*
 * Deletes old year, month and date folders under a congregation's recordings and media calendar
 * roots, choosing only those enabled in the options. Execute first checks the local clock against
 * the Date header of an HTTP HEAD response. If that check fails for any reason, nothing is
 * deleted, because a wrong clock would make current folders look old. The full list of folders is
 * built before any deletion, and every deletion is logged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using SoundBox2014.AppOptions;
using SoundBox2014.FolderManagement;

namespace SoundBox2014
{
    internal class MediaFilePurgeManager
    {
        private const int OLD_RECORDINGS_DAYS = 182; // a ball park days value for 6 months
        /// <summary>
        /// Integer division makes this 30 days.
        /// </summary>
        private const int OLD_MEDIA_DAYS = 365 / 12; // approximately a month

        private readonly string _rootRecordingsFolderName;
        private readonly string _rootMediaCalendarFolderName;

        public MediaFilePurgeManager(string congName)
        {
            _rootRecordingsFolderName = FolderManager.GetRecordingsFolderRoot(congName);
            _rootMediaCalendarFolderName = FolderManager.GetMediaCalendarFolder(congName);
        }

        private IEnumerable<string> GetFoldersToPurge()
        {
            var result = new List<string>();
            // Recordings are listed first, then media. An exception while listing either one, such
            // as a missing root folder, reaches the catch in Execute, and then nothing is deleted.
            if (ApplicationOptions.Instance.Recording.PurgeRecordings) result.AddRange(GetRecordingFoldersToPurge());
            if (ApplicationOptions.Instance.MediaGeneral.PurgeCalendar) result.AddRange(GetMediaFoldersToPurge());
            return result;
        }

        private IEnumerable<string> GetMediaFoldersToPurge()
        {
            var result = new List<string>();
            foreach (var yearFolderName in Directory.EnumerateDirectories(_rootMediaCalendarFolderName))
            {
                int year;
                // Only folders named as whole years after 2010 are considered. Folders for later
                // years are kept.
                if (int.TryParse(yearFolderName.Substring(yearFolderName.LastIndexOf(Path.DirectorySeparatorChar) + 1), out year) && year > 2010)
                {
                    if (year <= DateTime.UtcNow.Year)
                    {
                        var yearEnd = new DateTime(year, 12, 31);
                        // For example, the 2022 folder goes as a whole once more than 30 days have
                        // passed since 31 Dec 2022. That happens on 31 Jan 2023.
                        if ((DateTime.UtcNow - yearEnd).TotalDays > OLD_MEDIA_DAYS)
                        {
                            result.Add(yearFolderName); // the year is over, there is no way anything in this folder will be current
                            continue;
                        }
                        var yearStart = new DateTime(year, 1, 1);
                        // Until 30 days into the folder's year, none of its date folders can be
                        // that old, so they are not listed.
                        if ((DateTime.UtcNow - yearStart).TotalDays > OLD_MEDIA_DAYS) // examine the date subfolders
                        {
                            foreach (var dateFolderName in Directory.EnumerateDirectories(yearFolderName))
                            {
                                DateTime dateFolder;
                                // Date folder names are parsed with the invariant culture. A
                                // folder whose name does not parse is kept.
                                if (DateTime.TryParse(dateFolderName.Substring(dateFolderName.LastIndexOf(Path.DirectorySeparatorChar) + 1), CultureInfo.InvariantCulture, DateTimeStyles.None, out dateFolder))
                                {
                                    if ((DateTime.UtcNow - dateFolder).TotalDays > OLD_MEDIA_DAYS) result.Add(dateFolderName);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        private IEnumerable<string> GetRecordingFoldersToPurge()
        {
            var result = new List<string>();
            foreach (var yearFolderName in Directory.EnumerateDirectories(_rootRecordingsFolderName))
            {
                int year;
                // This uses the same year filter as the media folders, but the limit is 182 days
                // and the subfolders are numbered months from 1 to 12.
                if (int.TryParse(yearFolderName.Substring(yearFolderName.LastIndexOf(Path.DirectorySeparatorChar) + 1), out year) && year > 2010 && year <= DateTime.UtcNow.Year)
                {
                    var yearEnd = new DateTime(year, 12, 31);
                    if ((DateTime.UtcNow - yearEnd).TotalDays > OLD_RECORDINGS_DAYS)
                    {
                        result.Add(yearFolderName); // the year is over, there is no way anything in this folder will be current
                        continue;
                    }
                    var yearStart = new DateTime(year, 1, 1);
                    if ((DateTime.UtcNow - yearStart).TotalDays > OLD_RECORDINGS_DAYS) // examine the month subfolders
                    {
                        foreach (var monthFolderName in Directory.EnumerateDirectories(yearFolderName))
                        {
                            int month;
                            if (int.TryParse(monthFolderName.Substring(monthFolderName.LastIndexOf(Path.DirectorySeparatorChar) + 1), out month) && month > 0 && month <= 12)
                            {
                                // For example, month 2 of 2023 gives 1 Mar 2023 minus one day,
                                // which is 28 Feb 2023. The month is purged once more than 182
                                // days have passed since then.
                                var monthEnd = new DateTime(year, month, 1).AddMonths(1).AddDays(-1); // last day of month
                                if ((DateTime.UtcNow - monthEnd).TotalDays > OLD_RECORDINGS_DAYS) result.Add(monthFolderName);
                            }
                        }
                    }
                }
            }
            return result;
        }

        public void Execute()
        {
            try
            {
                if (SystemDateSeemsCorrect())
                {
                    foreach (var folderToDelete in GetFoldersToPurge())
                    {
                        // Each deletion has its own try block, so one folder that is locked or
                        // gone does not stop the rest.
                        if (!string.IsNullOrEmpty(folderToDelete) && Directory.Exists(folderToDelete))
                        {
                            try
                            {
                                // Recursive, so all files and subfolders are removed too.
                                Directory.Delete(folderToDelete, true);
                                SoundBoxEventLog.WriteEventLogInfo("Purged folder: " + folderToDelete);
                            }
                            catch (Exception)
                            {
                                SoundBoxEventLog.WriteEventLogError("Could not purge folder: " + folderToDelete);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SoundBoxEventLog.WriteEventLogError(ex.ToString());
            }
        }

        private bool SystemDateSeemsCorrect()
        {
            bool result = false;
            try
            {
                // The Date header of a HEAD response from the address in an environment variable,
                // or from a fixed fallback, acts as an outside clock. The call blocks for up to 15
                // seconds.
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromMilliseconds(15000);
                    var request = new HttpRequestMessage(HttpMethod.Head, Environment.GetEnvironmentVariable("SOUNDBOX_TIMECHECK_URL") ?? "http://timecheck.example");
                    DateTimeOffset? date = client.SendAsync(request).Result.Headers.Date;
                    if (date.HasValue)
                    {
                        // The check passes only when the local UTC time lies within two hours of
                        // the server's time. A missing header, a timeout or any error leaves the
                        // result false.
                        result = Math.Abs((DateTime.UtcNow - date.Value.UtcDateTime).TotalHours) < 2;
                    }
                }
            }
            catch (Exception ex)
            {
                SoundBoxEventLog.WriteEventLogError(ex.ToString());
            }
            return result;
        }

    }
}
