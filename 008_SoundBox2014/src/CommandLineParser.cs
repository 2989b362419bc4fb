namespace SoundBox2014
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using log4net;

    /// <summary>
    /// If the user passes arguments in via the command line we want to be able to find
    /// recognise a given parameter and retrieve its setting.
    ///
    /// E.g. "soundbox /songsFolder c:\users\joe\songs -nogpu"
    ///
    /// In the above call parameters will be set in the given dictionary:
    ///
    /// key="/songsFolder", value="c:\users\joe\songs"
    ///
    /// In the call above we also request that the GPU (graphics card) is not to be used:
    /// the "-nogpu" switch is added to the list of switches.
    /// </summary>
    internal class CommandLineParser
    {
        #region Command line switch and settings constants

        // we can pass in:
        // /cong ENGLISH - set CONG to ENGLISH
        // /lang=en-US, /lang=fr-FR - set UI to English (US) or French
        // /mediaLang="de-DE e-GB"
        // /songsFolder="R:\songs" - music/songs folder
        // /recFolder="J:\temp\recordings"
        // /timingFolder="D:\Reports\Timing Reports"
        // -nogpu - don't use GPU capabilities
        // -nooptions - hide the 'options' navigation bookmark
        // -norecord - hide the 'record' navigation bookmark
        // -notimer - hide the 'timer' navigation bookmark
        // -nomedia - hide the 'media' navigation bookmark
        // -nocopy - hide the 'copy' navigation bookmark
        // -reset - remove all bookmarks from customised toolbar
        // -touchfix - assume a touch-screen and buttons sized accordingly
        // /dataFolder=
        // /commandFile=R:\cong\kingdom.txt
        // /websitesFolder="Z:\Soundbox Updates\websites"
        // /mediaFilesFolder="H:\_m_files"
        // -nolyrics
        // -noautosongs
        // /midweekStart=09:45
        // /weekendStart=14:15

        private readonly List<string> _rawItems;
        private readonly List<string> _switches;
        private readonly Dictionary<string, string> _parameters;
        private bool _parsed;

        /// <summary>
        /// Matched against whole items, ignoring case, and stored lower-cased. IsSwitchSet compares
        /// with the list's default case-sensitive equality, so callers must pass the lower-case
        /// form, e.g. "-nogpu".
        /// </summary>
        private readonly string[] _switchValues =
        {
            "-nogpu", // -nogpu
            "-nooptions", // -nooptions
            "-norecord", // -norecord
            "-notimer", // -notimer
            "-nocopy", // -nocopy
            "-nomedia", // -nomedia
            "-touchfix", // -touchfix
            "-reset", // -reset
            "-nolyrics", // nolyrics
            "-noautosongs" // noautosongs
        };

        private const string CONG_KEY = "/cong";
        private const string LANG_KEY = "/lang";
        private const string MEDIA_LANG_KEY = "/mediaLang";
        private const string SONGS_FOLDER_KEY = "/songsFolder";
        private const string VIDEOS_FOLDER_KEY = "/videosFolder";
        private const string MISC_FOLDER_KEY = "/miscFolder";
        private const string RECORDINGS_FOLDER_KEY = "/recFolder";
        private const string TIMING_REPORTS_FOLDER_KEY = "/timingFolder";
        private const string MEDIA_FILES_FOLDER_KEY = "/mediaFilesFolder";
        private const string MEDIA_CALENDAR_FOLDER_KEY = "/mediaCalendarFolder";
        private const string WEBSITES_FOLDER_KEY = "/websitesFolder";
        private const string DATA_FOLDER = "/dataFolder";
        private const string COMMAND_FILE = "/commandFile";
        private const string MIDWEEK_START = "/midweekStart";
        private const string WEEKEND_START = "/weekendStart";

        /// <summary>
        /// Matched with StartsWith in array order, and the first hit wins. A key that is a prefix
        /// of another must come after it. Any text after the key becomes the value, e.g.
        /// "/langfr-FR" gives key "/lang" and value "fr-FR".
        /// </summary>
        private readonly string[] _paramKeys =
        {
            CONG_KEY,
            LANG_KEY,
            MEDIA_LANG_KEY,
            SONGS_FOLDER_KEY,
            VIDEOS_FOLDER_KEY,
            MISC_FOLDER_KEY,
            RECORDINGS_FOLDER_KEY,
            MEDIA_FILES_FOLDER_KEY,
            MEDIA_CALENDAR_FOLDER_KEY,
            WEBSITES_FOLDER_KEY,
            DATA_FOLDER,
            COMMAND_FILE,
            MIDWEEK_START,
            WEEKEND_START,
            TIMING_REPORTS_FOLDER_KEY
        };

        #endregion Command line switch and settings constants

        private static CommandLineParser _instance;

        /// <summary>
        /// Created on first access and reads the process's own command line.
        /// </summary>
        public static CommandLineParser Instance => _instance ?? (_instance = new CommandLineParser());

        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public string GetCong()
        {
            return GetParamValue(CONG_KEY);
        }

        public string GetLang()
        {
            return GetParamValue(LANG_KEY);
        }

        public string GetMediaLang()
        {
            return GetParamValue(MEDIA_LANG_KEY);
        }

        private TimeSpan? TimeSpanFromString(string s)
        {
            // Any value that doesn't match the exact "hh:mm" form yields null, including a missing
            // parameter; "09:45" gives 9 hours 45 minutes.
            if (TimeSpan.TryParseExact(s, "hh\\:mm", CultureInfo.InvariantCulture, out TimeSpan ts))
            {
                return ts;
            }
            return null;
        }

        public TimeSpan? GetMidweekStart()
        {
            string val = GetParamValue(MIDWEEK_START);
            return TimeSpanFromString(val);
        }

        public TimeSpan? GetWeekendStart()
        {
            string val = GetParamValue(WEEKEND_START);
            return TimeSpanFromString(val);
        }

        public string GetSongsFolder()
        {
            return GetParamValue(SONGS_FOLDER_KEY);
        }

        public string GetVideosFolder()
        {
            return GetParamValue(VIDEOS_FOLDER_KEY);
        }

        public string GetMiscFolder()
        {
            return GetParamValue(MISC_FOLDER_KEY);
        }

        public string GetRecordingsFolder()
        {
            return GetParamValue(RECORDINGS_FOLDER_KEY);
        }

        public string GetTimingReportsFolder()
        {
            return GetParamValue(TIMING_REPORTS_FOLDER_KEY);
        }

        public string GetMediaFilesFolder()
        {
            return GetParamValue(MEDIA_FILES_FOLDER_KEY);
        }

        public string GetMediaCalendarFolder()
        {
            return GetParamValue(MEDIA_CALENDAR_FOLDER_KEY);
        }

        public string GetWebsitesFolder()
        {
            return GetParamValue(WEBSITES_FOLDER_KEY);
        }

        public string GetDataFolder()
        {
            return GetParamValue(DATA_FOLDER);
        }

        public string GetCommandFile()
        {
            return GetParamValue(COMMAND_FILE);
        }

        private CommandLineParser(string[] args = null)
        {
            // Element 0 of GetCommandLineArgs is the program path, which is why Parse skips the
            // first item by default.
            _rawItems = (args ?? Environment.GetCommandLineArgs()).ToList();
            _switches = new List<string>();
            // Keys ignore case, so "/SONGSFOLDER" and "/songsFolder" are the same parameter.
            _parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Parsing is lazy: it happens on the first read of Switches or Parameters, and only once.
        /// </summary>
        public IEnumerable<string> Switches
        {
            get
            {
                Parse();
                return _switches;
            }
        }
        public IReadOnlyDictionary<string, string> Parameters
        {
            get
            {
                Parse();
                return _parameters;
            }
        }

        public bool IsSwitchSet(string key)
        {
            return Switches.Contains(key);
        }

        /// <summary>
        /// Returns defValue when the key was given neither on the command line nor in the command
        /// file.
        /// </summary>
        public string GetParamValue(string key, string defValue = null)
        {
            string ret = defValue;
            if (Parameters.ContainsKey(key))
            {
                ret = Parameters[key];
            }
            return ret;
        }

        private void Parse(bool skipFirstArg = true, bool lookForCommandFile = true)
        {
            if (_parsed) return;

            StringBuilder sb = new StringBuilder();

            string currentParamKey = null;
            // The shell splits unquoted paths at spaces. Items that follow a key and aren't keys
            // or switches are rejoined with single spaces, e.g. "/songsFolder" "R:\my" "songs"
            // gives "R:\my songs".
            for (int i = skipFirstArg ? 1 : 0; i < _rawItems.Count; i++)
            {
                string item = _rawItems[i];
                // A lone "=" is skipped, so "/lang = en-US" still gives "en-US".
                if (string.IsNullOrWhiteSpace(item) || item.Equals("="))
                {
                    continue;
                }
                if (_switchValues.Contains(item, StringComparer.OrdinalIgnoreCase))
                {
                    _switches.Add(item.ToLower());

                    // save a param that may have been in progress
                    SaveParam(currentParamKey, sb);
                }
                else
                {
                    // if the argument value starts with a value of _paramKeys
                    // we have come across a parameter value pair
                    string paramKey = _paramKeys.FirstOrDefault(x => item.StartsWith(x, StringComparison.OrdinalIgnoreCase));
                    if (paramKey != null)
                    {
                        // save a param that may have been in progress
                        SaveParam(currentParamKey, sb);
                        // start currently building a new param value pair
                        currentParamKey = paramKey;
                        sb.Clear();
                        // sometimes the = is missing in something like 
                        // "/songsFolder" "R:/my songs folder"
                        // so we need to add everything after /songsFolder first to the sb
                        if (item.Length > paramKey.Length)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(" ");
                            }
                            // Every "=" in the rest of the item is removed, not only the leading
                            // one, e.g. "/lang=en-US" gives "en-US".
                            sb.Append(item.Substring(paramKey.Length).Replace("=", "").Trim());
                        }
                    }
                    else
                    {
                        // we are in the process of building a param value pair
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }
                        // Items seen before any key build up with a null key, which SaveParam
                        // ignores, and the next key clears them.
                        sb.Append(item);
                    }
                }
            }

            // if there is still a value that hasn't been saved save it now
            SaveParam(currentParamKey, sb);

            // Must be set before the command file is read. GetCommandFile goes through Parameters,
            // which calls Parse again, and without this flag Parse would recurse without end.
            _parsed = true;

            // are there command file switches to parse (and merge with command line switches)?
            if (lookForCommandFile)
            {
                string cmdFile = GetCommandFileIncDefaultOne();
                if (cmdFile != null) ParseCommandFile(cmdFile);
            }
        }

        private string GetCommandFileIncDefaultOne()
        {
            string cmdFile = GetCommandFile();

            // Fallback file name relative to the current working directory. It is used only when
            // no /commandFile was given.
            if (cmdFile == null && File.Exists("args.txt"))
            {
                cmdFile = "args.txt";
            }

            return cmdFile;
        }

        /// <summary>
        /// e.g. for args specified in a file:
        ///
        /// -nopptx
        /// -nolyrics
        ///
        /// This method will merge the command line switches with those also in the command file
        /// but won't duplicate switches.
        /// </summary>
        /// <param name="cmdFile"></param>
        private void ParseCommandFile(string cmdFile)
        {
            try
            {
                if (File.Exists(cmdFile))
                {
                    // A separate instance parses the file lines with no program path to skip, and
                    // it doesn't look for a further command file, so a /commandFile inside the
                    // file is not followed.
                    CommandLineParser parser = new CommandLineParser(GetArgsFromFile(cmdFile));
                    parser.Parse(false, false);

                    // go through all the parameters looking for ones that haven't already been set
                    // by a value on the command line
                    foreach (var kvp in parser.Parameters)
                    {
                        // Command-line values win over the file, and switches are merged without
                        // duplicates.
                        if (!_parameters.ContainsKey(kvp.Key))
                        {
                            _parameters.Add(kvp.Key, kvp.Value);
                        }
                    }

                    // same for switches
                    foreach (var s in parser.Switches)
                    {
                        if (!_switches.Contains(s))
                        {
                            _switches.Add(s);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so whatever came from the command line stays in
                // effect.
                SoundBoxEventLog.WriteEventLogError(ex.ToString());
            }
        }

        private string[] GetArgsFromFile(string cmdFile)
        {
            List<string> args = new List<string>();
            foreach (string line in File.ReadAllLines(cmdFile))
            {
                string lineTrim = line.Trim();
                if (!string.IsNullOrEmpty(lineTrim))
                {
                    // Each line is one item, and only lines starting with "/" or "-" are kept, so
                    // a key and its value must share a line. For example, /songsFolder="R:\my
                    // songs" gives "R:\my songs" once the quotes are removed.
                    if (lineTrim.StartsWith("/") || lineTrim.StartsWith("-"))
                    {
                        args.Add(lineTrim.Replace("\"", ""));
                    }
                }
            }
            return args.ToArray();
        }

        private void SaveParam(string currentKey, StringBuilder currentParamValue)
        {
            // An empty value is not stored. The first value for a key wins, so "/cong A /cong B"
            // keeps "A".
            if (!string.IsNullOrEmpty(currentKey) && currentParamValue.Length > 0)
            {
                // we don't want to clobber existing params that can also be in command files
                if (!_parameters.ContainsKey(currentKey))
                {
                    _parameters.Add(currentKey, currentParamValue.ToString());
                }
            }
        }
    }
}
