/*
 * Works out the folders the application reads and writes, under the user's documents, shared
 * program data, application data and temp locations, and creates them when they are missing. Most
 * public getters first ask CommandLineParser for an override. Otherwise they build a path under a
 * fixed root, and the ShareMedia option chooses between a shared root with a culture subfolder and
 * a per-congregation root under the documents media folder. Most paths go through
 * CreateFolderIfRequired, whose createdJustNow flag lets GetWebsitesFolder seed a new folder with
 * shortcut files. Background images are found by a fixed fallback search. Media calendar folders
 * are matched to a date by parsing subfolder names as dates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SoundBox2014.AppOptions;

namespace SoundBox2014.FolderManagement
{
    #region Folder Manager

    static class FolderManager
    {
        /// <summary>
        /// Subfolder name for website shortcuts, and also the folder under the common app data
        /// folder that CopyWebsiteLinksFiles copies from.
        /// </summary>
        private const string MEDIA_TYPE_WEBSITES = "Websites";
        /// <summary>
        /// Subfolder name holding the media calendar, which is split into per-year folders of dated
        /// subfolders.
        /// </summary>
        private const String MEDIA_CALENDAR = "MediaCalendar";

        /// <summary>
        /// Creates the folder only when it is missing and reports that through createdJustNow.
        /// grantAllAccess applies only to that creation, so an existing folder keeps its
        /// permissions.
        /// </summary>
        private static void CreateFolderIfRequired(String folder, Boolean grantAllAccess, out Boolean createdJustNow)
        {
            createdJustNow = false;
            if (!Directory.Exists(folder))
            {
                Utils.CreateDirectory(folder);
                if (grantAllAccess)
                {
                    Utils.GrantAccessToFolder(folder);
                }
                createdJustNow = true;
            }
        }

        /// <summary>
        /// Tries three names for one designation and extension and returns the first that exists,
        /// or null. With designation "fr" and ext "png" it tries background.fr.png, then
        /// background.fr.png.png, then background.fr.jpg.png. A null or empty designation drops
        /// that part of the name.
        /// </summary>
        private static String GetValidBackgroundImage(String baseFolder, String designation, String ext)
        {
            var validImageName = String.IsNullOrEmpty(designation)
                                     ? Path.Combine(baseFolder, "background." + ext)
                                     : Path.Combine(baseFolder, "background." + designation + "." + ext);
            if (!File.Exists(validImageName))
            {
                // In case user saved file with .png twice (background.culture.png.png)
                validImageName = String.IsNullOrEmpty(designation)
                                     ? Path.Combine(baseFolder, "background." + "png." + ext)
                                     : Path.Combine(baseFolder, "background." + designation + "." + "png." + ext);
                if (!File.Exists(validImageName))
                {
                    // In case user saved file with .jpg twice (background.culture.jpg.jpg)
                    validImageName = String.IsNullOrEmpty(designation)
                                         ? Path.Combine(baseFolder, "background." + "jpg." + ext)
                                         : Path.Combine(baseFolder, "background." + designation + "." + "jpg." + ext);

                    if (!File.Exists(validImageName))
                    {
                        validImageName = null;
                    }
                }
            }
            return validImageName;
        }

        private static String GetValidBackgroundImage(String baseFolder, String designation)
        {
            // First, search for .png...
            var ext = "png";
            var validImageName = GetValidBackgroundImage(baseFolder, designation, ext);

            // Second, search for .jpg...
            if (!File.Exists(validImageName))
            {
                // File.Exists returns false for null, so a failed png search always falls through
                // to the jpg search. A png therefore wins over a jpg with the same designation.
                ext = "jpg";
                validImageName = GetValidBackgroundImage(baseFolder, designation, ext);
            }

            return validImageName;
        }

        /// <summary>
        /// Stops at the first designation that has an image. An empty congName skips straight to
        /// the culture names: the full name such as fr-FR, then the two-letter name such as fr.
        /// </summary>
        private static String GetBackgroundImage(String baseFolder,
                                                String congName)
        {
            String validImageName = null;

            // 1) Congregation-specific
            if (!String.IsNullOrEmpty(congName))
            {
                validImageName = GetValidBackgroundImage(baseFolder, congName);
            }

            // 2) Language based image
            if (validImageName == null)
            {
                var language = MediaCulture.CurrentMediaCulture;
                validImageName = GetValidBackgroundImage(baseFolder, language.Name)
                                 ?? GetValidBackgroundImage(baseFolder, language.TwoLetterISOLanguageName);
            }

            // 3) Generic image
            if (validImageName == null)
            {
                validImageName = GetValidBackgroundImage(baseFolder, null);
            }

            return validImageName;
        }

        /// <summary>
        /// The documents folder is searched through every designation before the common folder is
        /// tried. Any image there, even a generic one, beats a congregation-specific image in the
        /// common folder. Both lookups create their root folder as a side effect, and the result is
        /// null when neither folder has an image.
        /// </summary>
        public static String GetBackgroundImageFile(String congName)
        {
            return GetBackgroundImage(GetMySoundBoxDocumentsFolder(), congName)
                ?? GetBackgroundImage(GetSoundBoxCommonAppFolder(allowCmdLineRedirection: true), congName);
        }

        /// <summary>
        /// A command-line videos folder is used as given and is created without granting access.
        /// Otherwise the ShareMedia option picks the shared or the congregation folder named
        /// Videos.
        /// </summary>
        public static String GetVideoFolder(String congName)
        {
            String folder;
            bool createdJustNow;
            var cmdLine = CommandLineParser.Instance.GetVideosFolder();
            if (cmdLine != null)
            {
                folder = cmdLine;
                CreateFolderIfRequired(folder, false, out createdJustNow);
            }
            else
            {
                folder = GetMediaRootFolder(congName, "Videos", out createdJustNow);
            }

            return folder;
        }

        /// <summary>
        /// Resolved the same way as GetVideoFolder, under the MediaFiles name.
        /// </summary>
        public static String GetMediaFileFolder(String congName)
        {
            String folder;
            bool createdJustNow;
            var cmdLine = CommandLineParser.Instance.GetMediaFilesFolder();
            if (cmdLine != null)
            {
                folder = cmdLine;
                CreateFolderIfRequired(folder, false, out createdJustNow);
            }
            else
            {
                folder = GetMediaRootFolder(congName, "MediaFiles", out createdJustNow);
            }

            return folder;
        }

        /// <summary>
        /// Resolved like GetVideoFolder, but the calendar has its own shared and congregation
        /// getters built on MEDIA_CALENDAR.
        /// </summary>
        public static String GetMediaCalendarFolder(String congName)
        {
            String folder;
            bool createdJustNow;
            var cmdLine = CommandLineParser.Instance.GetMediaCalendarFolder();
            if (cmdLine != null)
            {
                folder = cmdLine;
                CreateFolderIfRequired(folder, false, out createdJustNow);
            }
            else
            {
                folder = ApplicationOptions.Instance.MediaGeneral.ShareMedia
                             ? GetSharedMediaCalendarFolder(out createdJustNow)
                             : GetCongSpecificMediaCalendarFolder(congName, out createdJustNow);
            }
            return folder;
        }

        /// <summary>
        /// Resolved like GetVideoFolder. A folder created by this very call is also seeded with the
        /// default .url files, so seeding happens once and an existing folder is never refilled.
        /// </summary>
        public static String GetWebsitesFolder(String congName)
        {
            String folder;
            bool createdJustNow;
            var cmdLine = CommandLineParser.Instance.GetWebsitesFolder();
            if (cmdLine != null)
            {
                folder = cmdLine;
                CreateFolderIfRequired(folder, false, out createdJustNow);
            }
            else
            {
                folder = GetMediaRootFolder(congName, MEDIA_TYPE_WEBSITES, out createdJustNow);
            }

            if (createdJustNow)
            {
                CopyWebsiteLinksFiles(folder);
            }

            return folder;
        }

        /// <summary>
        /// Copies each .url file from the Websites folder of the non-redirected common folder into
        /// destFolder. Nothing is copied when that source folder does not exist.
        /// </summary>
        private static void CopyWebsiteLinksFiles(String destFolder)
        {
            var sourceFolder = Path.Combine(GetSoundBoxCommonAppFolder(allowCmdLineRedirection: false), MEDIA_TYPE_WEBSITES);
            if (Directory.Exists(sourceFolder))
            {
                foreach (var file in Directory.EnumerateFiles(sourceFolder, "*.url"))
                {
                    var fileName = Path.GetFileName(file);
                    if (!String.IsNullOrEmpty(fileName))
                    {
                        File.Copy(file, Path.Combine(destFolder, fileName));
                    }
                }
            }
        }

        /// <summary>
        /// ShareMedia on gives one folder for all congregations; off gives a folder per cleaned
        /// congregation name.
        /// </summary>
        private static String GetMediaRootFolder(String congName, String mediaTypeName, out Boolean createdJustNow)
        {
            return ApplicationOptions.Instance.MediaGeneral.ShareMedia
                       ? GetSharedMediaRootFolder(mediaTypeName, out createdJustNow)
                       : GetCongSpecificMediaRootFolder(congName, mediaTypeName, out createdJustNow);
        }

        /// <summary>
        /// The path is documents media folder, then media type, then cleaned congregation name. It
        /// is created with access granted to all.
        /// </summary>
        private static String GetCongSpecificMediaRootFolder(String congName, String mediaTypeName, out Boolean createdJustNow)
        {
            var folder = Path.Combine(GetMySoundBoxDocumentsMediaFolder(), mediaTypeName, Utils.CleanCongName(congName));
            CreateFolderIfRequired(folder, grantAllAccess: true, createdJustNow: out createdJustNow);
            return folder;
        }

        private static String GetCongSpecificMediaCalendarFolder(String congName, out Boolean createdJustNow)
        {
            var folder = Path.Combine(GetMySoundBoxDocumentsMediaFolder(), MEDIA_CALENDAR, Utils.CleanCongName(congName));
            CreateFolderIfRequired(folder, grantAllAccess: true, createdJustNow: out createdJustNow);
            return folder;
        }

        /// <summary>
        /// Shared media sits under the common app folder. A culture-name subfolder is added
        /// whenever Utils.EnglishCulture is false for the media culture, so a culture named fr-FR
        /// gives a path ending in the media type name and then fr-FR.
        /// </summary>
        private static String GetSharedMediaRootFolder(String mediaTypeName, out Boolean createdJustNow)
        {
            var folder = Path.Combine(GetSoundBoxCommonAppFolder(), mediaTypeName);

            // Language-specific
            var language = MediaCulture.CurrentMediaCulture;
            if (!Utils.EnglishCulture(language))
            {
                folder = Path.Combine(folder, language.Name);
            }
            CreateFolderIfRequired(folder, grantAllAccess: true, createdJustNow: out createdJustNow);
            return folder;
        }

        /// <summary>
        /// Same layout as GetSharedMediaRootFolder, under the MediaCalendar name.
        /// </summary>
        private static String GetSharedMediaCalendarFolder(out Boolean createdJustNow)
        {
            var folder = Path.Combine(GetSoundBoxCommonAppFolder(), MEDIA_CALENDAR);

            // Language-specific
            var language = MediaCulture.CurrentMediaCulture;
            if (!Utils.EnglishCulture(language))
            {
                folder = Path.Combine(folder, language.Name);
            }
            CreateFolderIfRequired(folder, grantAllAccess: true, createdJustNow: out createdJustNow);
            return folder;
        }

        /// <summary>
        /// Gathers the calendar folders that belong to the date's week and to the same weekday or
        /// weekend half as the date. Returns an empty list when the calendar root does not exist.
        /// </summary>
        public static IEnumerable<String> GetMediaCalendarFoldersForDate(String congName, DateTime mediaCalendarDate)
        {
            var folderList = new List<String>();

            // Start of the week window: folders from this day up to, but not including, seven days
            // later are accepted.
            var prevMonday = Utils.Prev(mediaCalendarDate, DayOfWeek.Monday);

            // Media Calendar folder names
            var root = GetMediaCalendarFolder(congName);
            if (Directory.Exists(root))
            {
                // The folder of the date's own year is searched, and that of the other year when
                // the week began or ends there.
                folderList.AddRange(GetAutoFoldersFromYearFolder(Path.Combine(root, mediaCalendarDate.Year.ToString()), prevMonday, mediaCalendarDate));
                if (prevMonday.Year != mediaCalendarDate.Year)
                {
                    folderList.AddRange(GetAutoFoldersFromYearFolder(Path.Combine(root, prevMonday.Year.ToString()), prevMonday, mediaCalendarDate));
                }
                if (prevMonday.AddDays(6).Year != mediaCalendarDate.Year)
                {
                    folderList.AddRange(GetAutoFoldersFromYearFolder(Path.Combine(root, prevMonday.AddDays(6).Year.ToString()), prevMonday, mediaCalendarDate));
                }
            }
            return folderList;
        }

        /// <summary>
        /// Unlike the week search, this names exactly one folder, root/year/yyyy-MM-dd, and creates
        /// it if missing. The result is null only when the calendar root does not exist.
        /// </summary>
        public static String GetDefinitiveMediaCalendarFolderForDate(String congName, DateTime mediaCalendarDate)
        {
            String definitiveFolder = null;
            var root = GetMediaCalendarFolder(congName);
            if (Directory.Exists(root))
            {
                definitiveFolder = GetDefinitiveAutoFolderFromYearFolder(Path.Combine(root, mediaCalendarDate.Year.ToString()), mediaCalendarDate);
            }
            return definitiveFolder;
        }

        private static Boolean IsWeekend(DateTime dt)
        {
            return dt.DayOfWeek == DayOfWeek.Saturday || dt.DayOfWeek == DayOfWeek.Sunday;
        }

        /// <summary>
        /// Keeps subfolders whose name parses as a date in the invariant culture, falls in the
        /// half-open range [prevMonday, prevMonday + 7 days) and has the same weekend status as the
        /// date. For a Saturday, a folder named for the Sunday of that week is kept and one for its
        /// Wednesday is not. A name that is not a date is ignored, and a missing year folder gives
        /// an empty list.
        /// </summary>
        private static IEnumerable<String> GetAutoFoldersFromYearFolder(String yearFolder, DateTime prevMonday, DateTime mediaCalendarDate)
        {
            var folderList = new List<String>();
            var bWeekend = IsWeekend(mediaCalendarDate);
            if (Directory.Exists(yearFolder))
            {
                foreach (var fullWeekFolder in Directory.EnumerateDirectories(yearFolder))
                {
                    DateTime folderDate;
                    if (DateTime.TryParse(Path.GetFileName(fullWeekFolder), CultureInfo.InvariantCulture, DateTimeStyles.None, out folderDate) &&
                        folderDate.Date >= prevMonday.Date &&
                        folderDate.Date < prevMonday.AddDays(7).Date &&
                        IsWeekend(folderDate.Date) == bWeekend)
                    {
                        folderList.Add(fullWeekFolder);
                    }
                }
            }
            return folderList;
        }

        private static String GetDefinitiveAutoFolderFromYearFolder(String yearFolder, DateTime mediaCalendarDate)
        {
            // The yyyy-MM-dd name parses back with the invariant TryParse in
            // GetAutoFoldersFromYearFolder, so folders made here are found by the week search.
            var newFolder = Path.Combine(yearFolder, mediaCalendarDate.ToString("yyyy-MM-dd"));
            if (!Directory.Exists(newFolder))
            {
                Utils.CreateDirectory(newFolder);
            }
            return newFolder;
        }

        /// <summary>
        /// The SoundBox folder in the user's Personal folder, created without granting extra
        /// access. Every caller therefore creates it as a side effect.
        /// </summary>
        private static String GetMySoundBoxDocumentsFolder()
        {
            var retVal = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SoundBox");
            Boolean createdJustNow;
            CreateFolderIfRequired(retVal, grantAllAccess: false, createdJustNow: out createdJustNow);
            return retVal;
        }

        /// <summary>
        /// A command-line data folder replaces SoundBox\Media entirely, so congregation media then
        /// sits directly under it.
        /// </summary>
        private static String GetMySoundBoxDocumentsMediaFolder()
        {
            var dataFolder = CommandLineParser.Instance.GetDataFolder();
            var retVal = !String.IsNullOrEmpty(dataFolder)
                ? dataFolder
                : Path.Combine(GetMySoundBoxDocumentsFolder(), "Media");

            Boolean createdJustNow;
            CreateFolderIfRequired(retVal, grantAllAccess: false, createdJustNow: out createdJustNow);
            return retVal;
        }

        /// <summary>
        /// The SoundBox folder under common application data, or the command-line data folder when
        /// redirection is allowed and one is given. Either one is created with access granted to
        /// all. CopyWebsiteLinksFiles passes false so that it reads from common application data
        /// even when a data folder is set.
        /// </summary>
        public static String GetSoundBoxCommonAppFolder(Boolean allowCmdLineRedirection = true)
        {
            var retVal = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SoundBox");

            Boolean createdJustNow;
            if (allowCmdLineRedirection)
            {
                var dataFolder = CommandLineParser.Instance.GetDataFolder();
                if (!String.IsNullOrEmpty(dataFolder))
                {
                    retVal = dataFolder;
                }
            }
            CreateFolderIfRequired(retVal, grantAllAccess: true, createdJustNow: out createdJustNow);
            return retVal;
        }

        public static String GetAppDataFolder()
        {
            var retVal = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SoundBox");
            Boolean createdJustNow;
            CreateFolderIfRequired(retVal, grantAllAccess: false, createdJustNow: out createdJustNow);
            return retVal;
        }

        /// <summary>
        /// A command-line songs folder is used as given, with no culture subfolder. Unlike the
        /// media getters, it is still created with access granted to all.
        /// </summary>
        public static String GetSongsFolder()
        {
            String folder;
            bool createdJustNow;
            var cmdLine = CommandLineParser.Instance.GetSongsFolder();
            if (cmdLine != null)
            {
                folder = cmdLine;
            }
            else
            {
                folder = Path.Combine(GetSoundBoxCommonAppFolder(), "Songs");

                // Language-specific
                var language = MediaCulture.CurrentMediaCulture;
                if (!Utils.EnglishCulture(language))
                {
                    folder = Path.Combine(folder, language.Name);
                }
            }
            CreateFolderIfRequired(folder, grantAllAccess: true, createdJustNow: out createdJustNow);
            return folder;
        }

        /// <summary>
        /// Lyrics sit under the resolved songs folder, so they follow its command-line and culture
        /// choice.
        /// </summary>
        public static String GetLyricsFolder()
        {
            var folder = Path.Combine(GetSongsFolder(), "Lyrics");
            Boolean createdJustNow;
            CreateFolderIfRequired(folder, grantAllAccess: true, createdJustNow: out createdJustNow);
            return folder;
        }

        public static String GetMiscMusicFolder()
        {
            var folder = CommandLineParser.Instance.GetMiscFolder() ?? Path.Combine(GetSoundBoxCommonAppFolder(), "Misc");
            Boolean createdJustNow;
            CreateFolderIfRequired(folder, grantAllAccess: true, createdJustNow: out createdJustNow);
            return folder;
        }

        /// <summary>
        /// The cleaned congregation name is appended even to a command-line recordings folder.
        /// GetTimingReportsFolder, by contrast, uses a command-line folder as is.
        /// </summary>
        public static String GetRecordingsFolderRoot(String congName)
        {
            var folder = Path.Combine(CommandLineParser.Instance.GetRecordingsFolder() ?? Path.Combine(GetMySoundBoxDocumentsFolder(), "Recordings"), Utils.CleanCongName(congName));
            Boolean createdJustNow;
            CreateFolderIfRequired(folder, grantAllAccess: false, createdJustNow: out createdJustNow);
            return folder;
        }

        public static String GetDropBoxFolder()
        {
            var folder = Path.Combine(GetSoundBoxCommonAppFolder(), "Dropbox");
            Boolean createdJustNow;
            CreateFolderIfRequired(folder, grantAllAccess: true, createdJustNow: out createdJustNow);
            return folder;
        }

        public static String GetDataStoreFolder(String congName)
        {
            var folder = Path.Combine(GetMySoundBoxDocumentsFolder(), "LocalDataStore", Utils.CleanCongName(congName));
            Boolean createdJustNow;
            CreateFolderIfRequired(folder, grantAllAccess: false, createdJustNow: out createdJustNow);
            return folder;
        }

        /// <summary>
        /// With allowCreate false nothing is created here, but resolving the default path still
        /// creates the documents SoundBox folder.
        /// </summary>
        public static String GetTimingReportsFolder(String congName, Boolean allowCreate)
        {
            var folder = CommandLineParser.Instance.GetTimingReportsFolder()
                       ?? Path.Combine(GetMySoundBoxDocumentsFolder(), "TimingReports", Utils.CleanCongName(congName));

            if (allowCreate)
            {
                Boolean createdJustNow;
                CreateFolderIfRequired(folder, grantAllAccess: false, createdJustNow: out createdJustNow);
            }
            return folder;
        }

        /// <summary>
        /// Builds root, then year, then two-digit month, then the full yyyy-MM-dd date from now.
        /// allowCreate governs only the dated folders; GetRecordingsFolderRoot always creates the
        /// congregation root.
        /// </summary>
        public static String GetRecordingsFolder(String congName, DateTime now, Boolean allowCreate)
        {
            var folder = Path.Combine(GetRecordingsFolderRoot(congName), now.ToString("yyyy"), now.ToString("MM"), now.ToString("yyyy-MM-dd"));
            if (allowCreate)
            {
                Boolean createdJustNow;
                CreateFolderIfRequired(folder, grantAllAccess: false, createdJustNow: out createdJustNow);
            }
            return folder;
        }

        public static String GetTempFolder()
        {
            return Path.GetTempPath();
        }

        /// <summary>
        /// Created on each call under the system temp path.
        /// </summary>
        public static String GetTempRecordingFolder()
        {
            var folder = Path.Combine(GetTempFolder(), "SoundBox\\Recordings");
            Boolean createdJustNow;
            CreateFolderIfRequired(folder, grantAllAccess: false, createdJustNow: out createdJustNow);
            return folder;
        }

        /// <summary>
        /// A new path whose name is a 32-hex-digit GUID with an .mp3 extension. Only the folder is
        /// created, not the file.
        /// </summary>
        public static String GetTempRecordingFile()
        {
            var folder = GetTempRecordingFolder();
            var tempFile = Guid.NewGuid().ToString("N") + ".mp3";
            return Path.Combine(folder, tempFile);
        }
    }

    #endregion

}
