/*
 * Builds download URLs for the app's XML data files, each offered by two hosts: every Url1 member
 * joins a file name to one base address and every Url2 member to another. Both bases are read from
 * environment variables on each access, with fixed fallbacks, so a changed variable affects every
 * URL built afterwards. A Url1 and Url2 pair can be passed together to
 * WebLoad.XDocLoadWithUserAgent, which races them and keeps the first document parsed.
 */
using System;

namespace SoundBox.Core
{
    public static class StaticWebDataFiles
    {
        // The environment variables point the mirrors at another host (a local server in tests).
        private static string AzureBlobHome
        {
            // The fallback ends in a slash because file names are appended with no separator.
            get { return Environment.GetEnvironmentVariable("SOUNDBOX_AZURE_BLOB_HOME") ?? "https://storage.example/meeting-feeds/"; }
        }

        private static string Cv8Home
        {
            get { return Environment.GetEnvironmentVariable("SOUNDBOX_CV8_HOME") ?? "http://downloads.example/app/"; }
        }

        public static string MtgSongsFileName
        {
            // Unlike the public fields below, this name cannot be reassigned.
            get { return "mtg_songs_1.xml"; }
        }

        public static string MtgSongsUrl1
        {
            get { return Cv8Home + MtgSongsFileName; }
        }

        public static string MtgSongsUrl2
        {
            get { return AzureBlobHome + MtgSongsFileName; }
        }

        public static string OldSongSourcesUrl1
        {
            get { return Cv8Home + OldSongSourcesFileName; }
        }

        public static string OldSongSourcesUrl2
        {
            get { return AzureBlobHome + OldSongSourcesFileName; }
        }

        public static string LanguageCodesUrl1
        {
            get { return Cv8Home + LanguageCodesFileName; }
        }

        public static string LanguageCodesUrl2
        {
            get { return AzureBlobHome + LanguageCodesFileName; }
        }

        public static string VersionUrl1
        {
            get { return Cv8Home + VersionFileName; }
        }

        public static string VersionUrl2
        {
            get { return AzureBlobHome + VersionFileName; }
        }

        public static string CurationControlUrl1
        {
            get { return Cv8Home + CurationControlFileName; }
        }

        public static string CurationControlUrl2
        {
            get { return AzureBlobHome + CurationControlFileName; }
        }

        /// <summary>
        /// The meetings feed of one media language (e.g. "en"): the meetings, their slideshows and
        /// the media items to fetch into the media calendar.
        /// </summary>
        public static string MeetingsFeedFileName(string language)
        {
            // With language "en" this gives meetings_en_1.xml; the value is inserted unchecked, so
            // a null language yields meetings__1.xml.
            return "meetings_" + language + "_1.xml";
        }

        public static string MeetingsFeedUrl1(string language)
        {
            return Cv8Home + MeetingsFeedFileName(language);
        }

        public static string MeetingsFeedUrl2(string language)
        {
            return AzureBlobHome + MeetingsFeedFileName(language);
        }

        /// <summary>
        /// These are writable public fields, and the Url getters read them on each call, so an
        /// assignment changes every URL built from them afterwards.
        /// </summary>
        public static string OldSongSourcesFileName = "song_sources_5.xml";
        public static string LanguageCodesFileName = "language_codes_1.xml";
        public static string VersionFileName = "ver_1.xml";
        public static string CurationControlFileName = "curation_control_1.xml";
    }
}
