namespace SoundBox2014.Properties
{
    /// <summary>
    /// A strongly-typed resource class for looking up localized strings and images (Resources.resx).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan is null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("SoundBox2014.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all resource lookups.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>Looks up a string like "None".</summary>
        internal static string ADAPTIVE_NONE => ResourceManager.GetString("ADAPTIVE_NONE", resourceCulture);

        /// <summary>Looks up a string like "One way (deduct only)".</summary>
        internal static string ADAPTIVE_ONE_WAY => ResourceManager.GetString("ADAPTIVE_ONE_WAY", resourceCulture);

        /// <summary>Looks up a string like "Adaptive timing: {0} added".</summary>
        internal static string ADAPTIVE_TIMER_ADDED => ResourceManager.GetString("ADAPTIVE_TIMER_ADDED", resourceCulture);

        /// <summary>Looks up a string like "Adaptive timing: {0} deducted".</summary>
        internal static string ADAPTIVE_TIMER_DEDUCTED => ResourceManager.GetString("ADAPTIVE_TIMER_DEDUCTED", resourceCulture);

        /// <summary>Looks up a string like "Two way (add or deduct)".</summary>
        internal static string ADAPTIVE_TWO_WAY => ResourceManager.GetString("ADAPTIVE_TWO_WAY", resourceCulture);

        /// <summary>Looks up a string like "Media".</summary>
        internal static string API_MEDIA => ResourceManager.GetString("API_MEDIA", resourceCulture);

        /// <summary>Looks up a string like "Songs".</summary>
        internal static string API_SONGS => ResourceManager.GetString("API_SONGS", resourceCulture);

        /// <summary>Looks up a string like "Timers".</summary>
        internal static string API_TIMER => ResourceManager.GetString("API_TIMER", resourceCulture);

        /// <summary>Looks up a string like "UDP discovery".</summary>
        internal static string API_UDP => ResourceManager.GetString("API_UDP", resourceCulture);

        /// <summary>Looks up a string like "15 seconds before".</summary>
        internal static string AUTO_STOP_15_SECS => ResourceManager.GetString("AUTO_STOP_15_SECS", resourceCulture);

        /// <summary>Looks up a string like "1 minute before".</summary>
        internal static string AUTO_STOP_1_MIN => ResourceManager.GetString("AUTO_STOP_1_MIN", resourceCulture);

        /// <summary>Looks up a string like "2 minutes before".</summary>
        internal static string AUTO_STOP_2_MIN => ResourceManager.GetString("AUTO_STOP_2_MIN", resourceCulture);

        /// <summary>Looks up a string like "30 seconds before".</summary>
        internal static string AUTO_STOP_30_SECS => ResourceManager.GetString("AUTO_STOP_30_SECS", resourceCulture);

        /// <summary>Looks up a string like "3 minutes before".</summary>
        internal static string AUTO_STOP_3_MIN => ResourceManager.GetString("AUTO_STOP_3_MIN", resourceCulture);

        /// <summary>Looks up a string like "No".</summary>
        internal static string AUTO_STOP_NO => ResourceManager.GetString("AUTO_STOP_NO", resourceCulture);

        /// <summary>Looks up a string like "Background music faded out".</summary>
        internal static string BACKGROUND_FADED => ResourceManager.GetString("BACKGROUND_FADED", resourceCulture);

        /// <summary>Looks up a string like "Background music".</summary>
        internal static string BACKGROUND_MUSIC => ResourceManager.GetString("BACKGROUND_MUSIC", resourceCulture);

        /// <summary>Looks up a string like "Completed".</summary>
        internal static string COMPLETED => ResourceManager.GetString("COMPLETED", resourceCulture);

        /// <summary>Looks up a string like "Copying {0} of {1}".</summary>
        internal static string COPYING_X_OF_Y => ResourceManager.GetString("COPYING_X_OF_Y", resourceCulture);

        /// <summary>Looks up a string like "The settings file was corrupt and has been deleted. Please restart SoundBox.".</summary>
        internal static string CORRUPT_SETTINGS1 => ResourceManager.GetString("CORRUPT_SETTINGS1", resourceCulture);

        /// <summary>Looks up a string like "The settings were corrupt and have been reset to their defaults. Please restart ".</summary>
        internal static string CORRUPT_SETTINGS2 => ResourceManager.GetString("CORRUPT_SETTINGS2", resourceCulture);

        /// <summary>Looks up a string like "Could not find the title of song {0}".</summary>
        internal static string COULD_NOT_FIND_TITLE => ResourceManager.GetString("COULD_NOT_FIND_TITLE", resourceCulture);

        /// <summary>Looks up a string like "Could not initialise the MP3 encoder (error {0})".</summary>
        internal static string COULD_NOT_INIT_MP3 => ResourceManager.GetString("COULD_NOT_INIT_MP3", resourceCulture);

        /// <summary>Looks up a string like "1 minute".</summary>
        internal static string COUNTDOWN_1_MIN => ResourceManager.GetString("COUNTDOWN_1_MIN", resourceCulture);

        /// <summary>Looks up a string like "2 minutes".</summary>
        internal static string COUNTDOWN_2_MINS => ResourceManager.GetString("COUNTDOWN_2_MINS", resourceCulture);

        /// <summary>Looks up a string like "3 minutes".</summary>
        internal static string COUNTDOWN_3_MINS => ResourceManager.GetString("COUNTDOWN_3_MINS", resourceCulture);

        /// <summary>Looks up a string like "4 minutes".</summary>
        internal static string COUNTDOWN_4_MINS => ResourceManager.GetString("COUNTDOWN_4_MINS", resourceCulture);

        /// <summary>Looks up a string like "5 minutes".</summary>
        internal static string COUNTDOWN_5_MINS => ResourceManager.GetString("COUNTDOWN_5_MINS", resourceCulture);

        /// <summary>Looks up a string like "Large".</summary>
        internal static string COUNTDOWN_LARGE => ResourceManager.GetString("COUNTDOWN_LARGE", resourceCulture);

        /// <summary>Looks up a string like "Medium".</summary>
        internal static string COUNTDOWN_MEDIUM => ResourceManager.GetString("COUNTDOWN_MEDIUM", resourceCulture);

        /// <summary>Looks up a string like "Small".</summary>
        internal static string COUNTDOWN_SMALL => ResourceManager.GetString("COUNTDOWN_SMALL", resourceCulture);

        /// <summary>Looks up a string like "Bright".</summary>
        internal static string COUNTDOWN_THEME_BRIGHT => ResourceManager.GetString("COUNTDOWN_THEME_BRIGHT", resourceCulture);

        /// <summary>Looks up a string like "Soft".</summary>
        internal static string COUNTDOWN_THEME_SOFT => ResourceManager.GetString("COUNTDOWN_THEME_SOFT", resourceCulture);

        /// <summary>Looks up a string like "Warm".</summary>
        internal static string COUNTDOWN_THEME_WARM => ResourceManager.GetString("COUNTDOWN_THEME_WARM", resourceCulture);

        /// <summary>Looks up a string like "Duplicate song number: {0}".</summary>
        internal static string DUPLICATE_SONG_NUMBER => ResourceManager.GetString("DUPLICATE_SONG_NUMBER", resourceCulture);

        /// <summary>Looks up a string like "This version of SoundBox reaches its end of life in {0}.".</summary>
        internal static string END_OF_LIFE => ResourceManager.GetString("END_OF_LIFE", resourceCulture);

        /// <summary>Looks up a string like "a day".</summary>
        internal static string END_OF_LIFE_DAY => ResourceManager.GetString("END_OF_LIFE_DAY", resourceCulture);

        /// <summary>Looks up a string like "{0} days".</summary>
        internal static string END_OF_LIFE_DAYS => ResourceManager.GetString("END_OF_LIFE_DAYS", resourceCulture);

        /// <summary>Looks up a string like "This version of SoundBox reached its end of life in 2018.".</summary>
        internal static string END_OF_LIFE_ENDED_2018 => ResourceManager.GetString("END_OF_LIFE_ENDED_2018", resourceCulture);

        /// <summary>Looks up a string like "{0} months".</summary>
        internal static string END_OF_LIFE_MONTHS => ResourceManager.GetString("END_OF_LIFE_MONTHS", resourceCulture);

        /// <summary>Looks up a string like "End of life".</summary>
        internal static string END_OF_LIFE_NOTE => ResourceManager.GetString("END_OF_LIFE_NOTE", resourceCulture);

        /// <summary>Looks up a string like "a week".</summary>
        internal static string END_OF_LIFE_WEEK => ResourceManager.GetString("END_OF_LIFE_WEEK", resourceCulture);

        /// <summary>Looks up a string like "{0} weeks".</summary>
        internal static string END_OF_LIFE_WEEKS => ResourceManager.GetString("END_OF_LIFE_WEEKS", resourceCulture);

        /// <summary>Looks up a string like "Error".</summary>
        internal static string ERROR => ResourceManager.GetString("ERROR", resourceCulture);

        /// <summary>Looks up a string like "Events".</summary>
        internal static string EVENTS => ResourceManager.GetString("EVENTS", resourceCulture);

        /// <summary>Looks up a string like "F1 for help".</summary>
        internal static string F1_FOR_HELP => ResourceManager.GetString("F1_FOR_HELP", resourceCulture);

        /// <summary>Looks up a string like "Fading out...".</summary>
        internal static string FADING_OUT => ResourceManager.GetString("FADING_OUT", resourceCulture);

        /// <summary>Looks up a string like "The file name contains escape codes".</summary>
        internal static string FILE_CONTAINS_ESCAPE_CODES => ResourceManager.GetString("FILE_CONTAINS_ESCAPE_CODES", resourceCulture);

        /// <summary>Looks up a string like "FMOD error {0}: {1}".</summary>
        internal static string FMOD_ERROR => ResourceManager.GetString("FMOD_ERROR", resourceCulture);

        /// <summary>Looks up a string like "FMOD version {0} is too old; version {1} or later is needed".</summary>
        internal static string FMOD_ERROR_VER => ResourceManager.GetString("FMOD_ERROR_VER", resourceCulture);

        /// <summary>Looks up a string like "Four weeks".</summary>
        internal static string FOUR_WEEKS => ResourceManager.GetString("FOUR_WEEKS", resourceCulture);

        /// <summary>Looks up a string like "Hide".</summary>
        internal static string HIDE_COUNTDOWN_LINE1 => ResourceManager.GetString("HIDE_COUNTDOWN_LINE1", resourceCulture);

        /// <summary>Looks up a string like "countdown".</summary>
        internal static string HIDE_COUNTDOWN_LINE2 => ResourceManager.GetString("HIDE_COUNTDOWN_LINE2", resourceCulture);

        /// <summary>Looks up a string like "&lt;!DOCTYPE html>".</summary>
        internal static string HtmlTemplate => ResourceManager.GetString("HtmlTemplate", resourceCulture);

        /// <summary>Looks up a string like "Apply".</summary>
        internal static string IMAGE_APPLY => ResourceManager.GetString("IMAGE_APPLY", resourceCulture);

        /// <summary>Looks up a string like "Close".</summary>
        internal static string IMAGE_CLOSE => ResourceManager.GetString("IMAGE_CLOSE", resourceCulture);

        /// <summary>Looks up a string like "Indefinitely".</summary>
        internal static string INDEFINITELY => ResourceManager.GetString("INDEFINITELY", resourceCulture);

        /// <summary>Looks up a string like "Internet connection restored".</summary>
        internal static string INTERNET_RESTORED => ResourceManager.GetString("INTERNET_RESTORED", resourceCulture);

        /// <summary>Looks up a string like "Invalid audio driver".</summary>
        internal static string INVALID_DRIVER_ID => ResourceManager.GetString("INVALID_DRIVER_ID", resourceCulture);

        /// <summary>Looks up a string like "Empty".</summary>
        internal static string LOWER_PANEL_EMPTY => ResourceManager.GetString("LOWER_PANEL_EMPTY", resourceCulture);

        /// <summary>Looks up a string like "Time of day".</summary>
        internal static string LOWER_PANEL_TIME_OF_DAY => ResourceManager.GetString("LOWER_PANEL_TIME_OF_DAY", resourceCulture);

        /// <summary>Looks up a string like "Traffic lights".</summary>
        internal static string LOWER_PANEL_TRAFFIC_LIGHTS => ResourceManager.GetString("LOWER_PANEL_TRAFFIC_LIGHTS", resourceCulture);

        /// <summary>Looks up a string like "Lyrics".</summary>
        internal static string LYRICS => ResourceManager.GetString("LYRICS", resourceCulture);

        /// <summary>Looks up a string like "Bottom".</summary>
        internal static string LYRICS_BOTTOM => ResourceManager.GetString("LYRICS_BOTTOM", resourceCulture);

        /// <summary>Looks up a string like "Centre".</summary>
        internal static string LYRICS_CENTRE => ResourceManager.GetString("LYRICS_CENTRE", resourceCulture);

        /// <summary>Looks up a string like "Left".</summary>
        internal static string LYRICS_LEFT => ResourceManager.GetString("LYRICS_LEFT", resourceCulture);

        /// <summary>Looks up a string like "Lyrics not found for this song".</summary>
        internal static string LYRICS_NOT_FOUND => ResourceManager.GetString("LYRICS_NOT_FOUND", resourceCulture);

        /// <summary>Looks up a string like "Right".</summary>
        internal static string LYRICS_RIGHT => ResourceManager.GetString("LYRICS_RIGHT", resourceCulture);

        /// <summary>Looks up a string like "Aubergine".</summary>
        internal static string LYRICS_THEME_AUBERGINE => ResourceManager.GetString("LYRICS_THEME_AUBERGINE", resourceCulture);

        /// <summary>Looks up a string like "Black".</summary>
        internal static string LYRICS_THEME_BLACK => ResourceManager.GetString("LYRICS_THEME_BLACK", resourceCulture);

        /// <summary>Looks up a string like "Top".</summary>
        internal static string LYRICS_TOP => ResourceManager.GetString("LYRICS_TOP", resourceCulture);

        /// <summary>Looks up a string like "The media API is being used".</summary>
        internal static string MEDIA_API_BEING_USED => ResourceManager.GetString("MEDIA_API_BEING_USED", resourceCulture);

        /// <summary>Looks up a string like "Meetings".</summary>
        internal static string MEETINGS => ResourceManager.GetString("MEETINGS", resourceCulture);

        /// <summary>Looks up a string like "{0} min long".</summary>
        internal static string MINS_LONG => ResourceManager.GetString("MINS_LONG", resourceCulture);

        /// <summary>Looks up a string like "{0} min short".</summary>
        internal static string MINS_SHORT => ResourceManager.GetString("MINS_SHORT", resourceCulture);

        /// <summary>Looks up a string like "Missing song number: {0}".</summary>
        internal static string MISSING_SONG_NUMBER => ResourceManager.GetString("MISSING_SONG_NUMBER", resourceCulture);

        /// <summary>Looks up a string like "Please choose a target monitor first".</summary>
        internal static string MUST_SPECIFY_TARGET => ResourceManager.GetString("MUST_SPECIFY_TARGET", resourceCulture);

        /// <summary>Looks up a string like "Next recording".</summary>
        internal static string NEXT_RECORDING => ResourceManager.GetString("NEXT_RECORDING", resourceCulture);

        /// <summary>Looks up a string like "No background music found".</summary>
        internal static string NO_BACKGROUND_MUSIC => ResourceManager.GetString("NO_BACKGROUND_MUSIC", resourceCulture);

        /// <summary>Looks up a string like "Cannot close while media is being presented".</summary>
        internal static string NO_CLOSE_MEDIA_PRESENTED => ResourceManager.GetString("NO_CLOSE_MEDIA_PRESENTED", resourceCulture);

        /// <summary>Looks up a string like "Cannot close while a song is playing".</summary>
        internal static string NO_CLOSE_SONG_PLAYING => ResourceManager.GetString("NO_CLOSE_SONG_PLAYING", resourceCulture);

        /// <summary>Looks up a string like "Cannot close while a timer is running".</summary>
        internal static string NO_CLOSE_TIMER_RUNNING => ResourceManager.GetString("NO_CLOSE_TIMER_RUNNING", resourceCulture);

        /// <summary>Looks up a string like "No files to copy".</summary>
        internal static string NO_FILES => ResourceManager.GetString("NO_FILES", resourceCulture);

        /// <summary>Looks up a string like "Could not get the file header".</summary>
        internal static string NO_GET_FILE_HEAD => ResourceManager.GetString("NO_GET_FILE_HEAD", resourceCulture);

        /// <summary>Looks up a string like "No Internet connection".</summary>
        internal static string NO_INTERNET => ResourceManager.GetString("NO_INTERNET", resourceCulture);

        /// <summary>Looks up a string like "Recording bit rates need MP3 recording".</summary>
        internal static string NO_MP3 => ResourceManager.GetString("NO_MP3", resourceCulture);

        /// <summary>Looks up a string like "No audio playback device found".</summary>
        internal static string NO_PLAYER_SPECIFIED => ResourceManager.GetString("NO_PLAYER_SPECIFIED", resourceCulture);

        /// <summary>Looks up a string like "No songs found in {0}".</summary>
        internal static string NO_SONGS_FOUND => ResourceManager.GetString("NO_SONGS_FOUND", resourceCulture);

        /// <summary>Looks up a string like "Not enough space on the drive".</summary>
        internal static string NO_SPACE => ResourceManager.GetString("NO_SPACE", resourceCulture);

        /// <summary>Looks up a string like "One week".</summary>
        internal static string ONE_WEEK => ResourceManager.GetString("ONE_WEEK", resourceCulture);

        /// <summary>Looks up a string like "One year".</summary>
        internal static string ONE_YEAR => ResourceManager.GetString("ONE_YEAR", resourceCulture);

        /// <summary>Looks up a string like "Auto-fill songs".</summary>
        internal static string OPTION_AUDIO_AUTO_FILL_SONGS => ResourceManager.GetString("OPTION_AUDIO_AUTO_FILL_SONGS", resourceCulture);

        /// <summary>Looks up a string like "Fill in today's song numbers automatically.".</summary>
        internal static string OPTION_AUDIO_AUTO_FILL_SONGS_D => ResourceManager.GetString("OPTION_AUDIO_AUTO_FILL_SONGS_D", resourceCulture);

        /// <summary>Looks up a string like "Background music".</summary>
        internal static string OPTION_AUDIO_BACKGROUND => ResourceManager.GetString("OPTION_AUDIO_BACKGROUND", resourceCulture);

        /// <summary>Looks up a string like "Background music options.".</summary>
        internal static string OPTION_AUDIO_BACKGROUND_D => ResourceManager.GetString("OPTION_AUDIO_BACKGROUND_D", resourceCulture);

        /// <summary>Looks up a string like "Background image with music only".</summary>
        internal static string OPTION_AUDIO_BACKGROUND_IMAGE => ResourceManager.GetString("OPTION_AUDIO_BACKGROUND_IMAGE", resourceCulture);

        /// <summary>Looks up a string like "Show the background image only while background music plays.".</summary>
        internal static string OPTION_AUDIO_BACKGROUND_IMAGE_D => ResourceManager.GetString("OPTION_AUDIO_BACKGROUND_IMAGE_D", resourceCulture);

        /// <summary>Looks up a string like "Play on launch".</summary>
        internal static string OPTION_AUDIO_BACKGROUND_LAUNCH => ResourceManager.GetString("OPTION_AUDIO_BACKGROUND_LAUNCH", resourceCulture);

        /// <summary>Looks up a string like "Start background music when SoundBox starts.".</summary>
        internal static string OPTION_AUDIO_BACKGROUND_LAUNCH_D => ResourceManager.GetString("OPTION_AUDIO_BACKGROUND_LAUNCH_D", resourceCulture);

        /// <summary>Looks up a string like "Play snippets".</summary>
        internal static string OPTION_AUDIO_BACKGROUND_SNIPPETS => ResourceManager.GetString("OPTION_AUDIO_BACKGROUND_SNIPPETS", resourceCulture);

        /// <summary>Looks up a string like "Play short random snippets of each song.".</summary>
        internal static string OPTION_AUDIO_BACKGROUND_SNIPPETS_D => ResourceManager.GetString("OPTION_AUDIO_BACKGROUND_SNIPPETS_D", resourceCulture);

        /// <summary>Looks up a string like "Background volume".</summary>
        internal static string OPTION_AUDIO_BACKGROUND_VOL => ResourceManager.GetString("OPTION_AUDIO_BACKGROUND_VOL", resourceCulture);

        /// <summary>Looks up a string like "Volume of the background music.".</summary>
        internal static string OPTION_AUDIO_BACKGROUND_VOL_D => ResourceManager.GetString("OPTION_AUDIO_BACKGROUND_VOL_D", resourceCulture);

        /// <summary>Looks up a string like "Bell volume".</summary>
        internal static string OPTION_AUDIO_BELL_VOL => ResourceManager.GetString("OPTION_AUDIO_BELL_VOL", resourceCulture);

        /// <summary>Looks up a string like "Volume of the timer bell.".</summary>
        internal static string OPTION_AUDIO_BELL_VOL_D => ResourceManager.GetString("OPTION_AUDIO_BELL_VOL_D", resourceCulture);

        /// <summary>Looks up a string like "CD drive".</summary>
        internal static string OPTION_AUDIO_CD => ResourceManager.GetString("OPTION_AUDIO_CD", resourceCulture);

        /// <summary>Looks up a string like "The CD writer used to burn recordings.".</summary>
        internal static string OPTION_AUDIO_CD_D => ResourceManager.GetString("OPTION_AUDIO_CD_D", resourceCulture);

        /// <summary>Looks up a string like "Close CDs".</summary>
        internal static string OPTION_AUDIO_CLOSE_CDS => ResourceManager.GetString("OPTION_AUDIO_CLOSE_CDS", resourceCulture);

        /// <summary>Looks up a string like "Close the CD after burning so no more tracks can be added.".</summary>
        internal static string OPTION_AUDIO_CLOSE_CDS_D => ResourceManager.GetString("OPTION_AUDIO_CLOSE_CDS_D", resourceCulture);

        /// <summary>Looks up a string like "Copy to drive root".</summary>
        internal static string OPTION_AUDIO_COPY_MEDIA_ROOT => ResourceManager.GetString("OPTION_AUDIO_COPY_MEDIA_ROOT", resourceCulture);

        /// <summary>Looks up a string like "Copy recordings to the root of the removable drive.".</summary>
        internal static string OPTION_AUDIO_COPY_MEDIA_ROOT_D => ResourceManager.GetString("OPTION_AUDIO_COPY_MEDIA_ROOT_D", resourceCulture);

        /// <summary>Looks up a string like "Lock automated recording".</summary>
        internal static string OPTION_AUDIO_LOCK_AUTO_RECORD => ResourceManager.GetString("OPTION_AUDIO_LOCK_AUTO_RECORD", resourceCulture);

        /// <summary>Looks up a string like "Prevent automated recording from being switched off.".</summary>
        internal static string OPTION_AUDIO_LOCK_AUTO_RECORD_D => ResourceManager.GetString("OPTION_AUDIO_LOCK_AUTO_RECORD_D", resourceCulture);

        /// <summary>Looks up a string like "Music from the misc folder".</summary>
        internal static string OPTION_AUDIO_MISC_MUSIC => ResourceManager.GetString("OPTION_AUDIO_MISC_MUSIC", resourceCulture);

        /// <summary>Looks up a string like "Play background music from the misc folder.".</summary>
        internal static string OPTION_AUDIO_MISC_MUSIC_D => ResourceManager.GetString("OPTION_AUDIO_MISC_MUSIC_D", resourceCulture);

        /// <summary>Looks up a string like "Playback".</summary>
        internal static string OPTION_AUDIO_PLAYBACK => ResourceManager.GetString("OPTION_AUDIO_PLAYBACK", resourceCulture);

        /// <summary>Looks up a string like "Playback options.".</summary>
        internal static string OPTION_AUDIO_PLAYBACK_D => ResourceManager.GetString("OPTION_AUDIO_PLAYBACK_D", resourceCulture);

        /// <summary>Looks up a string like "Playback device".</summary>
        internal static string OPTION_AUDIO_PLAYBACK_DEVICE => ResourceManager.GetString("OPTION_AUDIO_PLAYBACK_DEVICE", resourceCulture);

        /// <summary>Looks up a string like "The audio device used to play songs.".</summary>
        internal static string OPTION_AUDIO_PLAYBACK_DEVICE_D => ResourceManager.GetString("OPTION_AUDIO_PLAYBACK_DEVICE_D", resourceCulture);

        /// <summary>Looks up a string like "Purge recordings".</summary>
        internal static string OPTION_AUDIO_PURGE_RECORDINGS => ResourceManager.GetString("OPTION_AUDIO_PURGE_RECORDINGS", resourceCulture);

        /// <summary>Looks up a string like "Delete recordings older than the chosen period.".</summary>
        internal static string OPTION_AUDIO_PURGE_RECORDINGS_D => ResourceManager.GetString("OPTION_AUDIO_PURGE_RECORDINGS_D", resourceCulture);

        /// <summary>Looks up a string like "Recording".</summary>
        internal static string OPTION_AUDIO_RECORDING => ResourceManager.GetString("OPTION_AUDIO_RECORDING", resourceCulture);

        /// <summary>Looks up a string like "Recording bit rate".</summary>
        internal static string OPTION_AUDIO_RECORDING_BITRATE => ResourceManager.GetString("OPTION_AUDIO_RECORDING_BITRATE", resourceCulture);

        /// <summary>Looks up a string like "MP3 bit rate of recordings (kbps).".</summary>
        internal static string OPTION_AUDIO_RECORDING_BITRATE_D => ResourceManager.GetString("OPTION_AUDIO_RECORDING_BITRATE_D", resourceCulture);

        /// <summary>Looks up a string like "Recording options.".</summary>
        internal static string OPTION_AUDIO_RECORDING_D => ResourceManager.GetString("OPTION_AUDIO_RECORDING_D", resourceCulture);

        /// <summary>Looks up a string like "Recording device".</summary>
        internal static string OPTION_AUDIO_RECORDING_DEVICE => ResourceManager.GetString("OPTION_AUDIO_RECORDING_DEVICE", resourceCulture);

        /// <summary>Looks up a string like "The audio device used to record meetings.".</summary>
        internal static string OPTION_AUDIO_RECORDING_DEVICE_D => ResourceManager.GetString("OPTION_AUDIO_RECORDING_DEVICE_D", resourceCulture);

        /// <summary>Looks up a string like "Recording fade speed".</summary>
        internal static string OPTION_AUDIO_RECORDING_FADE_SPEED => ResourceManager.GetString("OPTION_AUDIO_RECORDING_FADE_SPEED", resourceCulture);

        /// <summary>Looks up a string like "How fast a recording fades in and out.".</summary>
        internal static string OPTION_AUDIO_RECORDING_FADE_SPEED_D => ResourceManager.GetString("OPTION_AUDIO_RECORDING_FADE_SPEED_D", resourceCulture);

        /// <summary>Looks up a string like "Allow stopping automated recording".</summary>
        internal static string OPTION_AUDIO_STOP_AUTO_RECORD => ResourceManager.GetString("OPTION_AUDIO_STOP_AUTO_RECORD", resourceCulture);

        /// <summary>Looks up a string like "Allow an automated recording to be stopped by hand.".</summary>
        internal static string OPTION_AUDIO_STOP_AUTO_RECORD_D => ResourceManager.GetString("OPTION_AUDIO_STOP_AUTO_RECORD_D", resourceCulture);

        /// <summary>Looks up a string like "Auto-stop background music".</summary>
        internal static string OPTION_AUDIO_STOP_BACKGROUND => ResourceManager.GetString("OPTION_AUDIO_STOP_BACKGROUND", resourceCulture);

        /// <summary>Looks up a string like "Stop background music before the meeting starts.".</summary>
        internal static string OPTION_AUDIO_STOP_BACKGROUND_D => ResourceManager.GetString("OPTION_AUDIO_STOP_BACKGROUND_D", resourceCulture);

        /// <summary>Looks up a string like "Warn of low disk space".</summary>
        internal static string OPTION_AUDIO_WARN_SPACE => ResourceManager.GetString("OPTION_AUDIO_WARN_SPACE", resourceCulture);

        /// <summary>Looks up a string like "Warn when there is little space left for recordings.".</summary>
        internal static string OPTION_AUDIO_WARN_SPACE_D => ResourceManager.GetString("OPTION_AUDIO_WARN_SPACE_D", resourceCulture);

        /// <summary>Looks up a string like "Audio".</summary>
        internal static string OPTION_CATEGORY_AUDIO => ResourceManager.GetString("OPTION_CATEGORY_AUDIO", resourceCulture);

        /// <summary>Looks up a string like "Lyrics".</summary>
        internal static string OPTION_CATEGORY_LYRICS => ResourceManager.GetString("OPTION_CATEGORY_LYRICS", resourceCulture);

        /// <summary>Looks up a string like "Media".</summary>
        internal static string OPTION_CATEGORY_MEDIA => ResourceManager.GetString("OPTION_CATEGORY_MEDIA", resourceCulture);

        /// <summary>Looks up a string like "Miscellaneous".</summary>
        internal static string OPTION_CATEGORY_MISC => ResourceManager.GetString("OPTION_CATEGORY_MISC", resourceCulture);

        /// <summary>Looks up a string like "Remote functions".</summary>
        internal static string OPTION_CATEGORY_REMOTES => ResourceManager.GetString("OPTION_CATEGORY_REMOTES", resourceCulture);

        /// <summary>Looks up a string like "Timers".</summary>
        internal static string OPTION_CATEGORY_TIMER => ResourceManager.GetString("OPTION_CATEGORY_TIMER", resourceCulture);

        /// <summary>Looks up a string like "Countdown dial".</summary>
        internal static string OPTION_COUNTDOWN_DIAL => ResourceManager.GetString("OPTION_COUNTDOWN_DIAL", resourceCulture);

        /// <summary>Looks up a string like "Show a dial around the countdown.".</summary>
        internal static string OPTION_COUNTDOWN_DIAL_D => ResourceManager.GetString("OPTION_COUNTDOWN_DIAL_D", resourceCulture);

        /// <summary>Looks up a string like "Show countdown".</summary>
        internal static string OPTION_COUNTDOWN_ENABLED => ResourceManager.GetString("OPTION_COUNTDOWN_ENABLED", resourceCulture);

        /// <summary>Looks up a string like "Show a countdown to the meeting start.".</summary>
        internal static string OPTION_COUNTDOWN_ENABLED_D => ResourceManager.GetString("OPTION_COUNTDOWN_ENABLED_D", resourceCulture);

        /// <summary>Looks up a string like "Countdown length".</summary>
        internal static string OPTION_COUNTDOWN_MINS => ResourceManager.GetString("OPTION_COUNTDOWN_MINS", resourceCulture);

        /// <summary>Looks up a string like "How many minutes the countdown lasts.".</summary>
        internal static string OPTION_COUNTDOWN_MINS_D => ResourceManager.GetString("OPTION_COUNTDOWN_MINS_D", resourceCulture);

        /// <summary>Looks up a string like "Countdown overlay".</summary>
        internal static string OPTION_COUNTDOWN_OVERLAY => ResourceManager.GetString("OPTION_COUNTDOWN_OVERLAY", resourceCulture);

        /// <summary>Looks up a string like "Show the countdown over the background image.".</summary>
        internal static string OPTION_COUNTDOWN_OVERLAY_D => ResourceManager.GetString("OPTION_COUNTDOWN_OVERLAY_D", resourceCulture);

        /// <summary>Looks up a string like "Countdown position".</summary>
        internal static string OPTION_COUNTDOWN_POS => ResourceManager.GetString("OPTION_COUNTDOWN_POS", resourceCulture);

        /// <summary>Looks up a string like "Where the countdown is shown on the screen.".</summary>
        internal static string OPTION_COUNTDOWN_POS_D => ResourceManager.GetString("OPTION_COUNTDOWN_POS_D", resourceCulture);

        /// <summary>Looks up a string like "Countdown size".</summary>
        internal static string OPTION_COUNTDOWN_SIZE => ResourceManager.GetString("OPTION_COUNTDOWN_SIZE", resourceCulture);

        /// <summary>Looks up a string like "Size of the countdown.".</summary>
        internal static string OPTION_COUNTDOWN_SIZE_D => ResourceManager.GetString("OPTION_COUNTDOWN_SIZE_D", resourceCulture);

        /// <summary>Looks up a string like "Countdown theme".</summary>
        internal static string OPTION_COUNTDOWN_THEME => ResourceManager.GetString("OPTION_COUNTDOWN_THEME", resourceCulture);

        /// <summary>Looks up a string like "Colour theme of the countdown.".</summary>
        internal static string OPTION_COUNTDOWN_THEME_D => ResourceManager.GetString("OPTION_COUNTDOWN_THEME_D", resourceCulture);

        /// <summary>Looks up a string like "Delay uploads".</summary>
        internal static string OPTION_DROPBOX_DELAY => ResourceManager.GetString("OPTION_DROPBOX_DELAY", resourceCulture);

        /// <summary>Looks up a string like "Delay Dropbox uploads until the meeting has ended.".</summary>
        internal static string OPTION_DROPBOX_DELAY_D => ResourceManager.GetString("OPTION_DROPBOX_DELAY_D", resourceCulture);

        /// <summary>Looks up a string like "Dropbox file life".</summary>
        internal static string OPTION_DROPBOX_LIFE => ResourceManager.GetString("OPTION_DROPBOX_LIFE", resourceCulture);

        /// <summary>Looks up a string like "How long files are kept in Dropbox.".</summary>
        internal static string OPTION_DROPBOX_LIFE_D => ResourceManager.GetString("OPTION_DROPBOX_LIFE_D", resourceCulture);

        /// <summary>Looks up a string like "Dropbox notifications".</summary>
        internal static string OPTION_DROPBOX_TOAST => ResourceManager.GetString("OPTION_DROPBOX_TOAST", resourceCulture);

        /// <summary>Looks up a string like "Show a notification when a Dropbox upload completes.".</summary>
        internal static string OPTION_DROPBOX_TOAST_D => ResourceManager.GetString("OPTION_DROPBOX_TOAST_D", resourceCulture);

        /// <summary>Looks up a string like "Background colour".</summary>
        internal static string OPTION_LYRICS_BACK_COLOR => ResourceManager.GetString("OPTION_LYRICS_BACK_COLOR", resourceCulture);

        /// <summary>Looks up a string like "Background colour of the lyrics.".</summary>
        internal static string OPTION_LYRICS_BACK_COLOR_D => ResourceManager.GetString("OPTION_LYRICS_BACK_COLOR_D", resourceCulture);

        /// <summary>Looks up a string like "Songbook lyrics".</summary>
        internal static string OPTION_LYRICS_FOLIO => ResourceManager.GetString("OPTION_LYRICS_FOLIO", resourceCulture);

        /// <summary>Looks up a string like "Options for the songbook (page by page) lyrics.".</summary>
        internal static string OPTION_LYRICS_FOLIO_D => ResourceManager.GetString("OPTION_LYRICS_FOLIO_D", resourceCulture);

        /// <summary>Looks up a string like "Font colour".</summary>
        internal static string OPTION_LYRICS_FONT_COLOR => ResourceManager.GetString("OPTION_LYRICS_FONT_COLOR", resourceCulture);

        /// <summary>Looks up a string like "Colour of the lyrics text.".</summary>
        internal static string OPTION_LYRICS_FONT_COLOR_D => ResourceManager.GetString("OPTION_LYRICS_FONT_COLOR_D", resourceCulture);

        /// <summary>Looks up a string like "Font".</summary>
        internal static string OPTION_LYRICS_FONT_FAMILY => ResourceManager.GetString("OPTION_LYRICS_FONT_FAMILY", resourceCulture);

        /// <summary>Looks up a string like "Font of the lyrics.".</summary>
        internal static string OPTION_LYRICS_FONT_FAMILY_D => ResourceManager.GetString("OPTION_LYRICS_FONT_FAMILY_D", resourceCulture);

        /// <summary>Looks up a string like "Font size".</summary>
        internal static string OPTION_LYRICS_FONT_SIZE => ResourceManager.GetString("OPTION_LYRICS_FONT_SIZE", resourceCulture);

        /// <summary>Looks up a string like "Size of the lyrics text.".</summary>
        internal static string OPTION_LYRICS_FONT_SIZE_D => ResourceManager.GetString("OPTION_LYRICS_FONT_SIZE_D", resourceCulture);

        /// <summary>Looks up a string like "General".</summary>
        internal static string OPTION_LYRICS_GENERAL => ResourceManager.GetString("OPTION_LYRICS_GENERAL", resourceCulture);

        /// <summary>Looks up a string like "General lyrics options.".</summary>
        internal static string OPTION_LYRICS_GENERAL_D => ResourceManager.GetString("OPTION_LYRICS_GENERAL_D", resourceCulture);

        /// <summary>Looks up a string like "Horizontal alignment".</summary>
        internal static string OPTION_LYRICS_H_ALIGN => ResourceManager.GetString("OPTION_LYRICS_H_ALIGN", resourceCulture);

        /// <summary>Looks up a string like "Horizontal position of the lyrics.".</summary>
        internal static string OPTION_LYRICS_H_ALIGN_D => ResourceManager.GetString("OPTION_LYRICS_H_ALIGN_D", resourceCulture);

        /// <summary>Looks up a string like "Height (%)".</summary>
        internal static string OPTION_LYRICS_HEIGHT_PC => ResourceManager.GetString("OPTION_LYRICS_HEIGHT_PC", resourceCulture);

        /// <summary>Looks up a string like "Height of the lyrics area as a percentage of the screen.".</summary>
        internal static string OPTION_LYRICS_HEIGHT_PC_D => ResourceManager.GetString("OPTION_LYRICS_HEIGHT_PC_D", resourceCulture);

        /// <summary>Looks up a string like "Lyrics over images".</summary>
        internal static string OPTION_LYRICS_OVERRIDE_IMAGE => ResourceManager.GetString("OPTION_LYRICS_OVERRIDE_IMAGE", resourceCulture);

        /// <summary>Looks up a string like "Show lyrics even while an image is displayed.".</summary>
        internal static string OPTION_LYRICS_OVERRIDE_IMAGE_D => ResourceManager.GetString("OPTION_LYRICS_OVERRIDE_IMAGE_D", resourceCulture);

        /// <summary>Looks up a string like "Scrolling lyrics".</summary>
        internal static string OPTION_LYRICS_SCROLLING => ResourceManager.GetString("OPTION_LYRICS_SCROLLING", resourceCulture);

        /// <summary>Looks up a string like "Options for the scrolling lyrics.".</summary>
        internal static string OPTION_LYRICS_SCROLLING_D => ResourceManager.GetString("OPTION_LYRICS_SCROLLING_D", resourceCulture);

        /// <summary>Looks up a string like "Show lyrics".</summary>
        internal static string OPTION_LYRICS_SHOW => ResourceManager.GetString("OPTION_LYRICS_SHOW", resourceCulture);

        /// <summary>Looks up a string like "Lyrics check boxes".</summary>
        internal static string OPTION_LYRICS_SHOW_CB => ResourceManager.GetString("OPTION_LYRICS_SHOW_CB", resourceCulture);

        /// <summary>Looks up a string like "Show a lyrics check box beside each song.".</summary>
        internal static string OPTION_LYRICS_SHOW_CB_D => ResourceManager.GetString("OPTION_LYRICS_SHOW_CB_D", resourceCulture);

        /// <summary>Looks up a string like "Show song lyrics on the media monitor.".</summary>
        internal static string OPTION_LYRICS_SHOW_D => ResourceManager.GetString("OPTION_LYRICS_SHOW_D", resourceCulture);

        /// <summary>Looks up a string like "Show title".</summary>
        internal static string OPTION_LYRICS_SHOW_TITLE => ResourceManager.GetString("OPTION_LYRICS_SHOW_TITLE", resourceCulture);

        /// <summary>Looks up a string like "Show the song title above the lyrics.".</summary>
        internal static string OPTION_LYRICS_SHOW_TITLE_D => ResourceManager.GetString("OPTION_LYRICS_SHOW_TITLE_D", resourceCulture);

        /// <summary>Looks up a string like "Split long lines".</summary>
        internal static string OPTION_LYRICS_SPLIT => ResourceManager.GetString("OPTION_LYRICS_SPLIT", resourceCulture);

        /// <summary>Looks up a string like "Split long lyric lines to fit the screen.".</summary>
        internal static string OPTION_LYRICS_SPLIT_D => ResourceManager.GetString("OPTION_LYRICS_SPLIT_D", resourceCulture);

        /// <summary>Looks up a string like "Theme".</summary>
        internal static string OPTION_LYRICS_THEME => ResourceManager.GetString("OPTION_LYRICS_THEME", resourceCulture);

        /// <summary>Looks up a string like "Colour theme of the lyrics.".</summary>
        internal static string OPTION_LYRICS_THEME_D => ResourceManager.GetString("OPTION_LYRICS_THEME_D", resourceCulture);

        /// <summary>Looks up a string like "Vertical alignment".</summary>
        internal static string OPTION_LYRICS_V_ALIGN => ResourceManager.GetString("OPTION_LYRICS_V_ALIGN", resourceCulture);

        /// <summary>Looks up a string like "Vertical position of the lyrics.".</summary>
        internal static string OPTION_LYRICS_V_ALIGN_D => ResourceManager.GetString("OPTION_LYRICS_V_ALIGN_D", resourceCulture);

        /// <summary>Looks up a string like "Video lyrics".</summary>
        internal static string OPTION_LYRICS_VIDEO => ResourceManager.GetString("OPTION_LYRICS_VIDEO", resourceCulture);

        /// <summary>Looks up a string like "Options for lyrics shown with video songs.".</summary>
        internal static string OPTION_LYRICS_VIDEO_D => ResourceManager.GetString("OPTION_LYRICS_VIDEO_D", resourceCulture);

        /// <summary>Looks up a string like "Width (%)".</summary>
        internal static string OPTION_LYRICS_WIDTH_PC => ResourceManager.GetString("OPTION_LYRICS_WIDTH_PC", resourceCulture);

        /// <summary>Looks up a string like "Width of the lyrics area as a percentage of the screen.".</summary>
        internal static string OPTION_LYRICS_WIDTH_PC_D => ResourceManager.GetString("OPTION_LYRICS_WIDTH_PC_D", resourceCulture);

        /// <summary>Looks up a string like "Align videos to the top".</summary>
        internal static string OPTION_MEDIA_ALIGN_VIDEO_TOP => ResourceManager.GetString("OPTION_MEDIA_ALIGN_VIDEO_TOP", resourceCulture);

        /// <summary>Looks up a string like "Show videos at the top of the screen instead of centred.".</summary>
        internal static string OPTION_MEDIA_ALIGN_VIDEO_TOP_D => ResourceManager.GetString("OPTION_MEDIA_ALIGN_VIDEO_TOP_D", resourceCulture);

        /// <summary>Looks up a string like "Colour-coded items".</summary>
        internal static string OPTION_MEDIA_COLOR_BARS => ResourceManager.GetString("OPTION_MEDIA_COLOR_BARS", resourceCulture);

        /// <summary>Looks up a string like "Mark media items with a colour by type.".</summary>
        internal static string OPTION_MEDIA_COLOR_BARS_D => ResourceManager.GetString("OPTION_MEDIA_COLOR_BARS_D", resourceCulture);

        /// <summary>Looks up a string like "Dropbox".</summary>
        internal static string OPTION_MEDIA_DROPBOX => ResourceManager.GetString("OPTION_MEDIA_DROPBOX", resourceCulture);

        /// <summary>Looks up a string like "Dropbox upload options.".</summary>
        internal static string OPTION_MEDIA_DROPBOX_D => ResourceManager.GetString("OPTION_MEDIA_DROPBOX_D", resourceCulture);

        /// <summary>Looks up a string like "General".</summary>
        internal static string OPTION_MEDIA_GENERAL => ResourceManager.GetString("OPTION_MEDIA_GENERAL", resourceCulture);

        /// <summary>Looks up a string like "General media options.".</summary>
        internal static string OPTION_MEDIA_GENERAL_D => ResourceManager.GetString("OPTION_MEDIA_GENERAL_D", resourceCulture);

        /// <summary>Looks up a string like "Image cursor".</summary>
        internal static string OPTION_MEDIA_IMAGE_CURSOR => ResourceManager.GetString("OPTION_MEDIA_IMAGE_CURSOR", resourceCulture);

        /// <summary>Looks up a string like "Allow a cursor to point at parts of an image.".</summary>
        internal static string OPTION_MEDIA_IMAGE_CURSOR_D => ResourceManager.GetString("OPTION_MEDIA_IMAGE_CURSOR_D", resourceCulture);

        /// <summary>Looks up a string like "Fade images in".</summary>
        internal static string OPTION_MEDIA_IMAGE_FADE_IN => ResourceManager.GetString("OPTION_MEDIA_IMAGE_FADE_IN", resourceCulture);

        /// <summary>Looks up a string like "Fade images in when they are shown.".</summary>
        internal static string OPTION_MEDIA_IMAGE_FADE_IN_D => ResourceManager.GetString("OPTION_MEDIA_IMAGE_FADE_IN_D", resourceCulture);

        /// <summary>Looks up a string like "Fade images out".</summary>
        internal static string OPTION_MEDIA_IMAGE_FADE_OUT => ResourceManager.GetString("OPTION_MEDIA_IMAGE_FADE_OUT", resourceCulture);

        /// <summary>Looks up a string like "Fade images out when they are hidden.".</summary>
        internal static string OPTION_MEDIA_IMAGE_FADE_OUT_D => ResourceManager.GetString("OPTION_MEDIA_IMAGE_FADE_OUT_D", resourceCulture);

        /// <summary>Looks up a string like "Slideshows".</summary>
        internal static string OPTION_MEDIA_IMAGE_FOLDER => ResourceManager.GetString("OPTION_MEDIA_IMAGE_FOLDER", resourceCulture);

        /// <summary>Looks up a string like "Options for image folders shown as slideshows.".</summary>
        internal static string OPTION_MEDIA_IMAGE_FOLDER_D => ResourceManager.GetString("OPTION_MEDIA_IMAGE_FOLDER_D", resourceCulture);

        /// <summary>Looks up a string like "Fade in".</summary>
        internal static string OPTION_MEDIA_IMAGE_FOLDER_FADE_IN => ResourceManager.GetString("OPTION_MEDIA_IMAGE_FOLDER_FADE_IN", resourceCulture);

        /// <summary>Looks up a string like "Fade each slide in.".</summary>
        internal static string OPTION_MEDIA_IMAGE_FOLDER_FADE_IN_D => ResourceManager.GetString("OPTION_MEDIA_IMAGE_FOLDER_FADE_IN_D", resourceCulture);

        /// <summary>Looks up a string like "Fade out".</summary>
        internal static string OPTION_MEDIA_IMAGE_FOLDER_FADE_OUT => ResourceManager.GetString("OPTION_MEDIA_IMAGE_FOLDER_FADE_OUT", resourceCulture);

        /// <summary>Looks up a string like "Fade each slide out.".</summary>
        internal static string OPTION_MEDIA_IMAGE_FOLDER_FADE_OUT_D => ResourceManager.GetString("OPTION_MEDIA_IMAGE_FOLDER_FADE_OUT_D", resourceCulture);

        /// <summary>Looks up a string like "Images".</summary>
        internal static string OPTION_MEDIA_IMAGES => ResourceManager.GetString("OPTION_MEDIA_IMAGES", resourceCulture);

        /// <summary>Looks up a string like "Image options.".</summary>
        internal static string OPTION_MEDIA_IMAGES_D => ResourceManager.GetString("OPTION_MEDIA_IMAGES_D", resourceCulture);

        /// <summary>Looks up a string like "Images on timer window".</summary>
        internal static string OPTION_MEDIA_IMAGES_ON_TIMER => ResourceManager.GetString("OPTION_MEDIA_IMAGES_ON_TIMER", resourceCulture);

        /// <summary>Looks up a string like "Show images on the timer monitor too.".</summary>
        internal static string OPTION_MEDIA_IMAGES_ON_TIMER_D => ResourceManager.GetString("OPTION_MEDIA_IMAGES_ON_TIMER_D", resourceCulture);

        /// <summary>Looks up a string like "Item tooltips".</summary>
        internal static string OPTION_MEDIA_ITEM_TOOLTIPS => ResourceManager.GetString("OPTION_MEDIA_ITEM_TOOLTIPS", resourceCulture);

        /// <summary>Looks up a string like "Show a tooltip with details of each media item.".</summary>
        internal static string OPTION_MEDIA_ITEM_TOOLTIPS_D => ResourceManager.GetString("OPTION_MEDIA_ITEM_TOOLTIPS_D", resourceCulture);

        /// <summary>Looks up a string like "Lock target monitor".</summary>
        internal static string OPTION_MEDIA_LOCK_TARGET => ResourceManager.GetString("OPTION_MEDIA_LOCK_TARGET", resourceCulture);

        /// <summary>Looks up a string like "Prevent the media monitor from being changed.".</summary>
        internal static string OPTION_MEDIA_LOCK_TARGET_D => ResourceManager.GetString("OPTION_MEDIA_LOCK_TARGET_D", resourceCulture);

        /// <summary>Looks up a string like "Use mirror".</summary>
        internal static string OPTION_MEDIA_MIRROR => ResourceManager.GetString("OPTION_MEDIA_MIRROR", resourceCulture);

        /// <summary>Looks up a string like "Mirror the media monitor in a window.".</summary>
        internal static string OPTION_MEDIA_MIRROR_D => ResourceManager.GetString("OPTION_MEDIA_MIRROR_D", resourceCulture);

        /// <summary>Looks up a string like "Purge media calendar".</summary>
        internal static string OPTION_MEDIA_PURGE_CALENDAR => ResourceManager.GetString("OPTION_MEDIA_PURGE_CALENDAR", resourceCulture);

        /// <summary>Looks up a string like "Delete old media calendar folders.".</summary>
        internal static string OPTION_MEDIA_PURGE_CALENDAR_D => ResourceManager.GetString("OPTION_MEDIA_PURGE_CALENDAR_D", resourceCulture);

        /// <summary>Looks up a string like "Remember monitor".</summary>
        internal static string OPTION_MEDIA_REMEMBER_MONITOR => ResourceManager.GetString("OPTION_MEDIA_REMEMBER_MONITOR", resourceCulture);

        /// <summary>Looks up a string like "Remember the media monitor between sessions.".</summary>
        internal static string OPTION_MEDIA_REMEMBER_MONITOR_D => ResourceManager.GetString("OPTION_MEDIA_REMEMBER_MONITOR_D", resourceCulture);

        /// <summary>Looks up a string like "Hide taskbar".</summary>
        internal static string OPTION_MEDIA_REMOVE_TASKBAR => ResourceManager.GetString("OPTION_MEDIA_REMOVE_TASKBAR", resourceCulture);

        /// <summary>Looks up a string like "Hide the taskbar of the media monitor while presenting.".</summary>
        internal static string OPTION_MEDIA_REMOVE_TASKBAR_D => ResourceManager.GetString("OPTION_MEDIA_REMOVE_TASKBAR_D", resourceCulture);

        /// <summary>Looks up a string like "Rename dropped files".</summary>
        internal static string OPTION_MEDIA_RENAME_ON_DRAG_DROP => ResourceManager.GetString("OPTION_MEDIA_RENAME_ON_DRAG_DROP", resourceCulture);

        /// <summary>Looks up a string like "Rename media files using their titles when dropped.".</summary>
        internal static string OPTION_MEDIA_RENAME_ON_DRAG_DROP_D => ResourceManager.GetString("OPTION_MEDIA_RENAME_ON_DRAG_DROP_D", resourceCulture);

        /// <summary>Looks up a string like "Share media".</summary>
        internal static string OPTION_MEDIA_SHARE => ResourceManager.GetString("OPTION_MEDIA_SHARE", resourceCulture);

        /// <summary>Looks up a string like "Share media folders between congregations.".</summary>
        internal static string OPTION_MEDIA_SHARE_D => ResourceManager.GetString("OPTION_MEDIA_SHARE_D", resourceCulture);

        /// <summary>Looks up a string like "Shared display".</summary>
        internal static string OPTION_MEDIA_SHARED_DISPLAY => ResourceManager.GetString("OPTION_MEDIA_SHARED_DISPLAY", resourceCulture);

        /// <summary>Looks up a string like "The media monitor is shared with SoundBox.".</summary>
        internal static string OPTION_MEDIA_SHARED_DISPLAY_D => ResourceManager.GetString("OPTION_MEDIA_SHARED_DISPLAY_D", resourceCulture);

        /// <summary>Looks up a string like "Show calendar button".</summary>
        internal static string OPTION_MEDIA_SHOW_CAL => ResourceManager.GetString("OPTION_MEDIA_SHOW_CAL", resourceCulture);

        /// <summary>Looks up a string like "Show the media calendar button.".</summary>
        internal static string OPTION_MEDIA_SHOW_CAL_D => ResourceManager.GetString("OPTION_MEDIA_SHOW_CAL_D", resourceCulture);

        /// <summary>Looks up a string like "Show folder button".</summary>
        internal static string OPTION_MEDIA_SHOW_FOLDER_BTN => ResourceManager.GetString("OPTION_MEDIA_SHOW_FOLDER_BTN", resourceCulture);

        /// <summary>Looks up a string like "Show the button that opens the media folder.".</summary>
        internal static string OPTION_MEDIA_SHOW_FOLDER_BTN_D => ResourceManager.GetString("OPTION_MEDIA_SHOW_FOLDER_BTN_D", resourceCulture);

        /// <summary>Looks up a string like "Strip listing numbers".</summary>
        internal static string OPTION_MEDIA_STRIP_LISTING_NOS => ResourceManager.GetString("OPTION_MEDIA_STRIP_LISTING_NOS", resourceCulture);

        /// <summary>Looks up a string like "Hide the listing numbers at the start of file names.".</summary>
        internal static string OPTION_MEDIA_STRIP_LISTING_NOS_D => ResourceManager.GetString("OPTION_MEDIA_STRIP_LISTING_NOS_D", resourceCulture);

        /// <summary>Looks up a string like "Slide duration (seconds)".</summary>
        internal static string OPTION_MEDIA_TRANSITION_SECS => ResourceManager.GetString("OPTION_MEDIA_TRANSITION_SECS", resourceCulture);

        /// <summary>Looks up a string like "How long each slide is shown.".</summary>
        internal static string OPTION_MEDIA_TRANSITION_SECS_D => ResourceManager.GetString("OPTION_MEDIA_TRANSITION_SECS_D", resourceCulture);

        /// <summary>Looks up a string like "Use media titles".</summary>
        internal static string OPTION_MEDIA_USE_TITLES => ResourceManager.GetString("OPTION_MEDIA_USE_TITLES", resourceCulture);

        /// <summary>Looks up a string like "List media by title rather than file name.".</summary>
        internal static string OPTION_MEDIA_USE_TITLES_D => ResourceManager.GetString("OPTION_MEDIA_USE_TITLES_D", resourceCulture);

        /// <summary>Looks up a string like "Video scrubbing".</summary>
        internal static string OPTION_MEDIA_VIDEO_SCRUBBING => ResourceManager.GetString("OPTION_MEDIA_VIDEO_SCRUBBING", resourceCulture);

        /// <summary>Looks up a string like "Show the video frame while the position slider is dragged.".</summary>
        internal static string OPTION_MEDIA_VIDEO_SCRUBBING_D => ResourceManager.GetString("OPTION_MEDIA_VIDEO_SCRUBBING_D", resourceCulture);

        /// <summary>Looks up a string like "Videos".</summary>
        internal static string OPTION_MEDIA_VIDEOS => ResourceManager.GetString("OPTION_MEDIA_VIDEOS", resourceCulture);

        /// <summary>Looks up a string like "Video options.".</summary>
        internal static string OPTION_MEDIA_VIDEOS_D => ResourceManager.GetString("OPTION_MEDIA_VIDEOS_D", resourceCulture);

        /// <summary>Looks up a string like "Usage analytics".</summary>
        internal static string OPTION_MISC_ANALYTICS => ResourceManager.GetString("OPTION_MISC_ANALYTICS", resourceCulture);

        /// <summary>Looks up a string like "Send anonymous usage data.".</summary>
        internal static string OPTION_MISC_ANALYTICS_D => ResourceManager.GetString("OPTION_MISC_ANALYTICS_D", resourceCulture);

        /// <summary>Looks up a string like "Navigation bookmarks".</summary>
        internal static string OPTION_MISC_BOOKMARKS => ResourceManager.GetString("OPTION_MISC_BOOKMARKS", resourceCulture);

        /// <summary>Looks up a string like "Show bookmarks on the navigation buttons.".</summary>
        internal static string OPTION_MISC_BOOKMARKS_D => ResourceManager.GetString("OPTION_MISC_BOOKMARKS_D", resourceCulture);

        /// <summary>Looks up a string like "Congregations".</summary>
        internal static string OPTION_MISC_CONGS => ResourceManager.GetString("OPTION_MISC_CONGS", resourceCulture);

        /// <summary>Looks up a string like "Names of the congregations that use this computer.".</summary>
        internal static string OPTION_MISC_CONGS_D => ResourceManager.GetString("OPTION_MISC_CONGS_D", resourceCulture);

        /// <summary>Looks up a string like "Display names".</summary>
        internal static string OPTION_MISC_DISPLAYS => ResourceManager.GetString("OPTION_MISC_DISPLAYS", resourceCulture);

        /// <summary>Looks up a string like "Names given to the monitors.".</summary>
        internal static string OPTION_MISC_DISPLAYS_D => ResourceManager.GetString("OPTION_MISC_DISPLAYS_D", resourceCulture);

        /// <summary>Looks up a string like "Test Internet connection".</summary>
        internal static string OPTION_MISC_INTERNET => ResourceManager.GetString("OPTION_MISC_INTERNET", resourceCulture);

        /// <summary>Looks up a string like "Check the Internet connection regularly.".</summary>
        internal static string OPTION_MISC_INTERNET_D => ResourceManager.GetString("OPTION_MISC_INTERNET_D", resourceCulture);

        /// <summary>Looks up a string like "API".</summary>
        internal static string OPTION_REMOTES_API => ResourceManager.GetString("OPTION_REMOTES_API", resourceCulture);

        /// <summary>Looks up a string like "API code".</summary>
        internal static string OPTION_REMOTES_API_CODE => ResourceManager.GetString("OPTION_REMOTES_API_CODE", resourceCulture);

        /// <summary>Looks up a string like "Code that remote clients must send.".</summary>
        internal static string OPTION_REMOTES_API_CODE_D => ResourceManager.GetString("OPTION_REMOTES_API_CODE_D", resourceCulture);

        /// <summary>Looks up a string like "Remote API options.".</summary>
        internal static string OPTION_REMOTES_API_D => ResourceManager.GetString("OPTION_REMOTES_API_D", resourceCulture);

        /// <summary>Looks up a string like "Media API".</summary>
        internal static string OPTION_REMOTES_API_MEDIA => ResourceManager.GetString("OPTION_REMOTES_API_MEDIA", resourceCulture);

        /// <summary>Looks up a string like "Allow remote control of media.".</summary>
        internal static string OPTION_REMOTES_API_MEDIA_D => ResourceManager.GetString("OPTION_REMOTES_API_MEDIA_D", resourceCulture);

        /// <summary>Looks up a string like "Songs API".</summary>
        internal static string OPTION_REMOTES_API_SONGS => ResourceManager.GetString("OPTION_REMOTES_API_SONGS", resourceCulture);

        /// <summary>Looks up a string like "Allow remote control of songs.".</summary>
        internal static string OPTION_REMOTES_API_SONGS_D => ResourceManager.GetString("OPTION_REMOTES_API_SONGS_D", resourceCulture);

        /// <summary>Looks up a string like "Timer API".</summary>
        internal static string OPTION_REMOTES_API_TIMER => ResourceManager.GetString("OPTION_REMOTES_API_TIMER", resourceCulture);

        /// <summary>Looks up a string like "Allow remote control of timers.".</summary>
        internal static string OPTION_REMOTES_API_TIMER_D => ResourceManager.GetString("OPTION_REMOTES_API_TIMER_D", resourceCulture);

        /// <summary>Looks up a string like "Event notifications".</summary>
        internal static string OPTION_REMOTES_ENABLE_EVENTS => ResourceManager.GetString("OPTION_REMOTES_ENABLE_EVENTS", resourceCulture);

        /// <summary>Looks up a string like "Send event notifications to subscribed clients.".</summary>
        internal static string OPTION_REMOTES_ENABLE_EVENTS_D => ResourceManager.GetString("OPTION_REMOTES_ENABLE_EVENTS_D", resourceCulture);

        /// <summary>Looks up a string like "Remote functions".</summary>
        internal static string OPTION_REMOTES_FUNCS => ResourceManager.GetString("OPTION_REMOTES_FUNCS", resourceCulture);

        /// <summary>Looks up a string like "Remote functions options.".</summary>
        internal static string OPTION_REMOTES_FUNCS_D => ResourceManager.GetString("OPTION_REMOTES_FUNCS_D", resourceCulture);

        /// <summary>Looks up a string like "Security".</summary>
        internal static string OPTION_REMOTES_SECURITY => ResourceManager.GetString("OPTION_REMOTES_SECURITY", resourceCulture);

        /// <summary>Looks up a string like "Remote access security options.".</summary>
        internal static string OPTION_REMOTES_SECURITY_D => ResourceManager.GetString("OPTION_REMOTES_SECURITY_D", resourceCulture);

        /// <summary>Looks up a string like "UDP discovery".</summary>
        internal static string OPTION_REMOTES_UDP => ResourceManager.GetString("OPTION_REMOTES_UDP", resourceCulture);

        /// <summary>Looks up a string like "Answer discovery requests on the network.".</summary>
        internal static string OPTION_REMOTES_UDP_D => ResourceManager.GetString("OPTION_REMOTES_UDP_D", resourceCulture);

        /// <summary>Looks up a string like "Adaptive timing".</summary>
        internal static string OPTION_TIMER_ADAPTIVE => ResourceManager.GetString("OPTION_TIMER_ADAPTIVE", resourceCulture);

        /// <summary>Looks up a string like "Adaptive timing options.".</summary>
        internal static string OPTION_TIMER_ADAPTIVE_D => ResourceManager.GetString("OPTION_TIMER_ADAPTIVE_D", resourceCulture);

        /// <summary>Looks up a string like "Midweek adaptive timing".</summary>
        internal static string OPTION_TIMER_ADAPTIVE_MID_WEEK => ResourceManager.GetString("OPTION_TIMER_ADAPTIVE_MID_WEEK", resourceCulture);

        /// <summary>Looks up a string like "Adjust midweek talk timers to keep the meeting on time.".</summary>
        internal static string OPTION_TIMER_ADAPTIVE_MID_WEEK_D => ResourceManager.GetString("OPTION_TIMER_ADAPTIVE_MID_WEEK_D", resourceCulture);

        /// <summary>Looks up a string like "Start on a quarter hour".</summary>
        internal static string OPTION_TIMER_ADAPTIVE_START_QUARTER => ResourceManager.GetString("OPTION_TIMER_ADAPTIVE_START_QUARTER", resourceCulture);

        /// <summary>Looks up a string like "Round the meeting start to the nearest quarter of an hour.".</summary>
        internal static string OPTION_TIMER_ADAPTIVE_START_QUARTER_D => ResourceManager.GetString("OPTION_TIMER_ADAPTIVE_START_QUARTER_D", resourceCulture);

        /// <summary>Looks up a string like "Weekend adaptive timing".</summary>
        internal static string OPTION_TIMER_ADAPTIVE_SUNDAY => ResourceManager.GetString("OPTION_TIMER_ADAPTIVE_SUNDAY", resourceCulture);

        /// <summary>Looks up a string like "Adjust weekend talk timers to keep the meeting on time.".</summary>
        internal static string OPTION_TIMER_ADAPTIVE_SUNDAY_D => ResourceManager.GetString("OPTION_TIMER_ADAPTIVE_SUNDAY_D", resourceCulture);

        /// <summary>Looks up a string like "Adaptive timing notifications".</summary>
        internal static string OPTION_TIMER_ADAPTIVE_TOAST => ResourceManager.GetString("OPTION_TIMER_ADAPTIVE_TOAST", resourceCulture);

        /// <summary>Looks up a string like "Show a notification when a timer is adjusted.".</summary>
        internal static string OPTION_TIMER_ADAPTIVE_TOAST_D => ResourceManager.GetString("OPTION_TIMER_ADAPTIVE_TOAST_D", resourceCulture);

        /// <summary>Looks up a string like "Auto-set timers".</summary>
        internal static string OPTION_TIMER_AUTO_ADJUST => ResourceManager.GetString("OPTION_TIMER_AUTO_ADJUST", resourceCulture);

        /// <summary>Looks up a string like "Set the timer lengths for today's meeting automatically.".</summary>
        internal static string OPTION_TIMER_AUTO_ADJUST_D => ResourceManager.GetString("OPTION_TIMER_AUTO_ADJUST_D", resourceCulture);

        /// <summary>Looks up a string like "Automatic bell".</summary>
        internal static string OPTION_TIMER_AUTO_BELL => ResourceManager.GetString("OPTION_TIMER_AUTO_BELL", resourceCulture);

        /// <summary>Looks up a string like "Ring the bell when a student talk runs over.".</summary>
        internal static string OPTION_TIMER_AUTO_BELL_D => ResourceManager.GetString("OPTION_TIMER_AUTO_BELL_D", resourceCulture);

        /// <summary>Looks up a string like "Bell notification".</summary>
        internal static string OPTION_TIMER_BELL_TOAST => ResourceManager.GetString("OPTION_TIMER_BELL_TOAST", resourceCulture);

        /// <summary>Looks up a string like "Show a notification to ring the bell by hand.".</summary>
        internal static string OPTION_TIMER_BELL_TOAST_D => ResourceManager.GetString("OPTION_TIMER_BELL_TOAST_D", resourceCulture);

        /// <summary>Looks up a string like "Countdown".</summary>
        internal static string OPTION_TIMER_COUNTDOWN => ResourceManager.GetString("OPTION_TIMER_COUNTDOWN", resourceCulture);

        /// <summary>Looks up a string like "Countdown options.".</summary>
        internal static string OPTION_TIMER_COUNTDOWN_D => ResourceManager.GetString("OPTION_TIMER_COUNTDOWN_D", resourceCulture);

        /// <summary>Looks up a string like "Clock server".</summary>
        internal static string OPTION_TIMER_ENABLE_CLOCK_SERVER => ResourceManager.GetString("OPTION_TIMER_ENABLE_CLOCK_SERVER", resourceCulture);

        /// <summary>Looks up a string like "Serve the clock page to other devices.".</summary>
        internal static string OPTION_TIMER_ENABLE_CLOCK_SERVER_D => ResourceManager.GetString("OPTION_TIMER_ENABLE_CLOCK_SERVER_D", resourceCulture);

        /// <summary>Looks up a string like "Flash home page timer".</summary>
        internal static string OPTION_TIMER_FLASH_HOMEPAGE => ResourceManager.GetString("OPTION_TIMER_FLASH_HOMEPAGE", resourceCulture);

        /// <summary>Looks up a string like "Flash the home page timer when time is up.".</summary>
        internal static string OPTION_TIMER_FLASH_HOMEPAGE_D => ResourceManager.GetString("OPTION_TIMER_FLASH_HOMEPAGE_D", resourceCulture);

        /// <summary>Looks up a string like "General".</summary>
        internal static string OPTION_TIMER_GENERAL => ResourceManager.GetString("OPTION_TIMER_GENERAL", resourceCulture);

        /// <summary>Looks up a string like "General timer options.".</summary>
        internal static string OPTION_TIMER_GENERAL_D => ResourceManager.GetString("OPTION_TIMER_GENERAL_D", resourceCulture);

        /// <summary>Looks up a string like "Timing reports".</summary>
        internal static string OPTION_TIMER_GENERATE_REPORTS => ResourceManager.GetString("OPTION_TIMER_GENERATE_REPORTS", resourceCulture);

        /// <summary>Looks up a string like "Generate a timing report after each meeting.".</summary>
        internal static string OPTION_TIMER_GENERATE_REPORTS_D => ResourceManager.GetString("OPTION_TIMER_GENERATE_REPORTS_D", resourceCulture);

        /// <summary>Looks up a string like "Home page timer".</summary>
        internal static string OPTION_TIMER_HOMEPAGE => ResourceManager.GetString("OPTION_TIMER_HOMEPAGE", resourceCulture);

        /// <summary>Looks up a string like "Show a timer on the home page.".</summary>
        internal static string OPTION_TIMER_HOMEPAGE_D => ResourceManager.GetString("OPTION_TIMER_HOMEPAGE_D", resourceCulture);

        /// <summary>Looks up a string like "Lock adaptive timing".</summary>
        internal static string OPTION_TIMER_LOCK_ADAPTIVE => ResourceManager.GetString("OPTION_TIMER_LOCK_ADAPTIVE", resourceCulture);

        /// <summary>Looks up a string like "Prevent adaptive timing from being changed.".</summary>
        internal static string OPTION_TIMER_LOCK_ADAPTIVE_D => ResourceManager.GetString("OPTION_TIMER_LOCK_ADAPTIVE_D", resourceCulture);

        /// <summary>Looks up a string like "Lock timer monitor".</summary>
        internal static string OPTION_TIMER_LOCK_TARGET => ResourceManager.GetString("OPTION_TIMER_LOCK_TARGET", resourceCulture);

        /// <summary>Looks up a string like "Prevent the timer monitor from being changed.".</summary>
        internal static string OPTION_TIMER_LOCK_TARGET_D => ResourceManager.GetString("OPTION_TIMER_LOCK_TARGET_D", resourceCulture);

        /// <summary>Looks up a string like "Lower panel".</summary>
        internal static string OPTION_TIMER_LOWER_PANEL_MODE => ResourceManager.GetString("OPTION_TIMER_LOWER_PANEL_MODE", resourceCulture);

        /// <summary>Looks up a string like "What the lower panel of the timer window shows.".</summary>
        internal static string OPTION_TIMER_LOWER_PANEL_MODE_D => ResourceManager.GetString("OPTION_TIMER_LOWER_PANEL_MODE_D", resourceCulture);

        /// <summary>Looks up a string like "Show next song".</summary>
        internal static string OPTION_TIMER_NEXT_SONG => ResourceManager.GetString("OPTION_TIMER_NEXT_SONG", resourceCulture);

        /// <summary>Looks up a string like "Show the next song number on the timer window.".</summary>
        internal static string OPTION_TIMER_NEXT_SONG_D => ResourceManager.GetString("OPTION_TIMER_NEXT_SONG_D", resourceCulture);

        /// <summary>Looks up a string like "Progress bar".</summary>
        internal static string OPTION_TIMER_PROGRESS_BAR => ResourceManager.GetString("OPTION_TIMER_PROGRESS_BAR", resourceCulture);

        /// <summary>Looks up a string like "Show a progress bar on the timer window.".</summary>
        internal static string OPTION_TIMER_PROGRESS_BAR_D => ResourceManager.GetString("OPTION_TIMER_PROGRESS_BAR_D", resourceCulture);

        /// <summary>Looks up a string like "Purge reports".</summary>
        internal static string OPTION_TIMER_PURGE_REPORTS => ResourceManager.GetString("OPTION_TIMER_PURGE_REPORTS", resourceCulture);

        /// <summary>Looks up a string like "Delete old timing reports.".</summary>
        internal static string OPTION_TIMER_PURGE_REPORTS_D => ResourceManager.GetString("OPTION_TIMER_PURGE_REPORTS_D", resourceCulture);

        /// <summary>Looks up a string like "Remember monitor".</summary>
        internal static string OPTION_TIMER_REMEMBER_MONITOR => ResourceManager.GetString("OPTION_TIMER_REMEMBER_MONITOR", resourceCulture);

        /// <summary>Looks up a string like "Remember the timer monitor between sessions.".</summary>
        internal static string OPTION_TIMER_REMEMBER_MONITOR_D => ResourceManager.GetString("OPTION_TIMER_REMEMBER_MONITOR_D", resourceCulture);

        /// <summary>Looks up a string like "Show bell".</summary>
        internal static string OPTION_TIMER_SHOW_BELL => ResourceManager.GetString("OPTION_TIMER_SHOW_BELL", resourceCulture);

        /// <summary>Looks up a string like "Show the bell button.".</summary>
        internal static string OPTION_TIMER_SHOW_BELL_D => ResourceManager.GetString("OPTION_TIMER_SHOW_BELL_D", resourceCulture);

        /// <summary>Looks up a string like "Time of day".</summary>
        internal static string OPTION_TIMER_TIME_OF_DAY => ResourceManager.GetString("OPTION_TIMER_TIME_OF_DAY", resourceCulture);

        /// <summary>Looks up a string like "Show the time of day on the platform timer.".</summary>
        internal static string OPTION_TIMER_TIME_OF_DAY_D => ResourceManager.GetString("OPTION_TIMER_TIME_OF_DAY_D", resourceCulture);

        /// <summary>Looks up a string like "Timer window".</summary>
        internal static string OPTION_TIMER_WINDOW => ResourceManager.GetString("OPTION_TIMER_WINDOW", resourceCulture);

        /// <summary>Looks up a string like "Options for the platform timer window.".</summary>
        internal static string OPTION_TIMER_WINDOW_D => ResourceManager.GetString("OPTION_TIMER_WINDOW_D", resourceCulture);

        /// <summary>Looks up a string like "Horizontal alignment".</summary>
        internal static string OPTION_VIDEO_LYRICS_H_ALIGN => ResourceManager.GetString("OPTION_VIDEO_LYRICS_H_ALIGN", resourceCulture);

        /// <summary>Looks up a string like "Horizontal position of the video lyrics.".</summary>
        internal static string OPTION_VIDEO_LYRICS_H_ALIGN_D => ResourceManager.GetString("OPTION_VIDEO_LYRICS_H_ALIGN_D", resourceCulture);

        /// <summary>Looks up a string like "Size (%)".</summary>
        internal static string OPTION_VIDEO_LYRICS_SIZE_PC => ResourceManager.GetString("OPTION_VIDEO_LYRICS_SIZE_PC", resourceCulture);

        /// <summary>Looks up a string like "Size of the video lyrics as a percentage.".</summary>
        internal static string OPTION_VIDEO_LYRICS_SIZE_PC_D => ResourceManager.GetString("OPTION_VIDEO_LYRICS_SIZE_PC_D", resourceCulture);

        /// <summary>Looks up a string like "Vertical alignment".</summary>
        internal static string OPTION_VIDEO_LYRICS_V_ALIGN => ResourceManager.GetString("OPTION_VIDEO_LYRICS_V_ALIGN", resourceCulture);

        /// <summary>Looks up a string like "Vertical position of the video lyrics.".</summary>
        internal static string OPTION_VIDEO_LYRICS_V_ALIGN_D => ResourceManager.GetString("OPTION_VIDEO_LYRICS_V_ALIGN_D", resourceCulture);

        /// <summary>Looks up a string like "Click {0} for help on options".</summary>
        internal static string OPTIONS_HELP_HINT1 => ResourceManager.GetString("OPTIONS_HELP_HINT1", resourceCulture);

        /// <summary>Looks up a string like "here".</summary>
        internal static string OPTIONS_HELP_HINT2 => ResourceManager.GetString("OPTIONS_HELP_HINT2", resourceCulture);

        /// <summary>Looks up a string like "Play".</summary>
        internal static string PLAY => ResourceManager.GetString("PLAY", resourceCulture);

        /// <summary>Looks up a string like "Bottom".</summary>
        internal static string POS_BOTTOM => ResourceManager.GetString("POS_BOTTOM", resourceCulture);

        /// <summary>Looks up a string like "Bottom left".</summary>
        internal static string POS_BOTTOM_LEFT => ResourceManager.GetString("POS_BOTTOM_LEFT", resourceCulture);

        /// <summary>Looks up a string like "Bottom right".</summary>
        internal static string POS_BOTTOM_RIGHT => ResourceManager.GetString("POS_BOTTOM_RIGHT", resourceCulture);

        /// <summary>Looks up a string like "Centre".</summary>
        internal static string POS_CENTRE => ResourceManager.GetString("POS_CENTRE", resourceCulture);

        /// <summary>Looks up a string like "Left".</summary>
        internal static string POS_LEFT => ResourceManager.GetString("POS_LEFT", resourceCulture);

        /// <summary>Looks up a string like "Right".</summary>
        internal static string POS_RIGHT => ResourceManager.GetString("POS_RIGHT", resourceCulture);

        /// <summary>Looks up a string like "Top".</summary>
        internal static string POS_TOP => ResourceManager.GetString("POS_TOP", resourceCulture);

        /// <summary>Looks up a string like "Top left".</summary>
        internal static string POS_TOP_LEFT => ResourceManager.GetString("POS_TOP_LEFT", resourceCulture);

        /// <summary>Looks up a string like "Top right".</summary>
        internal static string POS_TOP_RIGHT => ResourceManager.GetString("POS_TOP_RIGHT", resourceCulture);

        /// <summary>Looks up a string like "Fast".</summary>
        internal static string RECORD_FADE_FAST => ResourceManager.GetString("RECORD_FADE_FAST", resourceCulture);

        /// <summary>Looks up a string like "Normal".</summary>
        internal static string RECORD_FADE_NORMAL => ResourceManager.GetString("RECORD_FADE_NORMAL", resourceCulture);

        /// <summary>Looks up a string like "Slow".</summary>
        internal static string RECORD_FADE_SLOW => ResourceManager.GetString("RECORD_FADE_SLOW", resourceCulture);

        /// <summary>Looks up a string like "Super fast".</summary>
        internal static string RECORD_FADE_SUPER_FAST => ResourceManager.GetString("RECORD_FADE_SUPER_FAST", resourceCulture);

        /// <summary>Looks up a string like "Reset".</summary>
        internal static string RESET_TIMER => ResourceManager.GetString("RESET_TIMER", resourceCulture);

        /// <summary>Looks up a string like "&lt;?xml version="1.0" encoding="utf-8"?>".</summary>
        internal static string sample => ResourceManager.GetString("sample", resourceCulture);

        /// <summary>Looks up a string like "Display scaling should be 100% for best results".</summary>
        internal static string SCALING_100_NEEDED => ResourceManager.GetString("SCALING_100_NEEDED", resourceCulture);

        /// <summary>Looks up a string like "Service talk".</summary>
        internal static string SERVICE_TALK => ResourceManager.GetString("SERVICE_TALK", resourceCulture);

        /// <summary>Looks up a string like "Six months".</summary>
        internal static string SIX_MONTHS => ResourceManager.GetString("SIX_MONTHS", resourceCulture);

        /// <summary>Looks up a string like "Song {0}".</summary>
        internal static string SONG => ResourceManager.GetString("SONG", resourceCulture);

        /// <summary>Looks up a string like "The songs API is being used".</summary>
        internal static string SONG_API_BEING_USED => ResourceManager.GetString("SONG_API_BEING_USED", resourceCulture);

        /// <summary>Looks up a string like "Sing Out Joyfully".</summary>
        internal static string SONG_BOOK_NEW_TITLE => ResourceManager.GetString("SONG_BOOK_NEW_TITLE", resourceCulture);

        /// <summary>Looks up a string like "Sing to Jehovah".</summary>
        internal static string SONG_BOOK_OLD => ResourceManager.GetString("SONG_BOOK_OLD", resourceCulture);

        /// <summary>Looks up a string like "Song not found: {0}".</summary>
        internal static string SONG_NOT_FOUND => ResourceManager.GetString("SONG_NOT_FOUND", resourceCulture);

        /// <summary>Looks up a string like "Songs not found: {0}".</summary>
        internal static string SONGS_NOT_FOUND => ResourceManager.GetString("SONGS_NOT_FOUND", resourceCulture);

        /// <summary>Looks up a string like "SoundBox copy".</summary>
        internal static string SOUNDBOX_COPY => ResourceManager.GetString("SOUNDBOX_COPY", resourceCulture);

        /// <summary>Looks up a string like "SoundBox error".</summary>
        internal static string SOUNDBOX_ERROR => ResourceManager.GetString("SOUNDBOX_ERROR", resourceCulture);

        /// <summary>Looks up a string like "Start".</summary>
        internal static string START_TIMER => ResourceManager.GetString("START_TIMER", resourceCulture);

        /// <summary>Looks up a string like "Stop".</summary>
        internal static string STOP_BACKGROUND_MUSIC => ResourceManager.GetString("STOP_BACKGROUND_MUSIC", resourceCulture);

        /// <summary>Looks up a string like "Stop".</summary>
        internal static string STOP_MUSIC => ResourceManager.GetString("STOP_MUSIC", resourceCulture);

        /// <summary>Looks up a string like "Stop".</summary>
        internal static string STOP_TIMER => ResourceManager.GetString("STOP_TIMER", resourceCulture);

        /// <summary>Looks up a string like "Cannot close while meeting timings are being stored".</summary>
        internal static string STORING_TIMINGS => ResourceManager.GetString("STORING_TIMINGS", resourceCulture);

        /// <summary>Looks up a string like "Student talk overtime".</summary>
        internal static string STUDENT_OVERTIME => ResourceManager.GetString("STUDENT_OVERTIME", resourceCulture);

        /// <summary>Looks up a string like "Are you sure you want to stop the song?".</summary>
        internal static string SURE_STOP_SONG => ResourceManager.GetString("SURE_STOP_SONG", resourceCulture);

        /// <summary>Looks up a string like "Tags for {0}".</summary>
        internal static string TAGS_FOR => ResourceManager.GetString("TAGS_FOR", resourceCulture);

        /// <summary>Looks up a string like "Three weeks".</summary>
        internal static string THREE_WEEKS => ResourceManager.GetString("THREE_WEEKS", resourceCulture);

        /// <summary>Looks up a string like "The timer API is being used".</summary>
        internal static string TIMER_API_BEING_USED => ResourceManager.GetString("TIMER_API_BEING_USED", resourceCulture);

        /// <summary>Looks up a string like "Two weeks".</summary>
        internal static string TWO_WEEKS => ResourceManager.GetString("TWO_WEEKS", resourceCulture);

        /// <summary>Looks up a string like "Unable to access folder {0}".</summary>
        internal static string UNABLE_ACCESS_FOLDER => ResourceManager.GetString("UNABLE_ACCESS_FOLDER", resourceCulture);

        /// <summary>Looks up a string like "Unknown song number".</summary>
        internal static string UNKNOWN_SONG_NUMBER => ResourceManager.GetString("UNKNOWN_SONG_NUMBER", resourceCulture);

        /// <summary>Looks up a string like "Closing will stop the recording. Continue?".</summary>
        internal static string WILL_STOP_RECORDING => ResourceManager.GetString("WILL_STOP_RECORDING", resourceCulture);

        internal static global::System.Drawing.Bitmap NavAuto => (global::System.Drawing.Bitmap)ResourceManager.GetObject("NavAuto", resourceCulture);

        internal static global::System.Drawing.Bitmap NavNext => (global::System.Drawing.Bitmap)ResourceManager.GetObject("NavNext", resourceCulture);

        internal static global::System.Drawing.Bitmap NavPrev => (global::System.Drawing.Bitmap)ResourceManager.GetObject("NavPrev", resourceCulture);

        internal static global::System.Drawing.Bitmap down => (global::System.Drawing.Bitmap)ResourceManager.GetObject("down", resourceCulture);

        internal static global::System.Drawing.Bitmap left => (global::System.Drawing.Bitmap)ResourceManager.GetObject("left", resourceCulture);

        internal static global::System.Drawing.Bitmap minus => (global::System.Drawing.Bitmap)ResourceManager.GetObject("minus", resourceCulture);

        internal static global::System.Drawing.Bitmap plus => (global::System.Drawing.Bitmap)ResourceManager.GetObject("plus", resourceCulture);

        internal static global::System.Drawing.Bitmap rect => (global::System.Drawing.Bitmap)ResourceManager.GetObject("rect", resourceCulture);

        internal static global::System.Drawing.Bitmap reset => (global::System.Drawing.Bitmap)ResourceManager.GetObject("reset", resourceCulture);

        internal static global::System.Drawing.Bitmap right => (global::System.Drawing.Bitmap)ResourceManager.GetObject("right", resourceCulture);

        internal static global::System.Drawing.Bitmap up => (global::System.Drawing.Bitmap)ResourceManager.GetObject("up", resourceCulture);

        internal static global::System.Drawing.Bitmap mp3AlbumArt => (global::System.Drawing.Bitmap)ResourceManager.GetObject("mp3AlbumArt", resourceCulture);

        /// <summary>Looks up a string like "{0} recordings, {1:0.0} MB".</summary>
        internal static string RECORDINGS_SUMMARY => ResourceManager.GetString("RECORDINGS_SUMMARY", resourceCulture);

        /// <summary>Looks up a string like "Record".</summary>
        internal static string RECORD => ResourceManager.GetString("RECORD", resourceCulture);

        /// <summary>Looks up a string like "Stop".</summary>
        internal static string STOP_RECORDING => ResourceManager.GetString("STOP_RECORDING", resourceCulture);

        /// <summary>Looks up a string like "Automated recording cannot be stopped by hand".</summary>
        internal static string AUTO_RECORDING_NO_STOP => ResourceManager.GetString("AUTO_RECORDING_NO_STOP", resourceCulture);

        /// <summary>Looks up a string like "On".</summary>
        internal static string API_ON => ResourceManager.GetString("API_ON", resourceCulture);

        /// <summary>Looks up a string like "Off".</summary>
        internal static string API_OFF => ResourceManager.GetString("API_OFF", resourceCulture);

        /// <summary>Looks up a string like "Media downloads completed: {0} files".</summary>
        internal static string MEDIA_DOWNLOADS_DONE => ResourceManager.GetString("MEDIA_DOWNLOADS_DONE", resourceCulture);

        /// <summary>Looks up a string like "{0} media files could not be downloaded".</summary>
        internal static string MEDIA_DOWNLOADS_FAILED => ResourceManager.GetString("MEDIA_DOWNLOADS_FAILED", resourceCulture);

        /// <summary>Looks up a string like "Expand".</summary>
        internal static string EXPAND => ResourceManager.GetString("EXPAND", resourceCulture);

        /// <summary>Looks up a string like "Collapse".</summary>
        internal static string COLLAPSE => ResourceManager.GetString("COLLAPSE", resourceCulture);
    

        internal static string MEDIA_PLAY => ResourceManager.GetString("MEDIA_PLAY", resourceCulture);

        internal static string MEDIA_STOP => ResourceManager.GetString("MEDIA_STOP", resourceCulture);

        internal static string MEDIA_PAUSE => ResourceManager.GetString("MEDIA_PAUSE", resourceCulture);

        internal static string MEDIA_RESUME => ResourceManager.GetString("MEDIA_RESUME", resourceCulture);

        internal static string MEDIA_ADJUST => ResourceManager.GetString("MEDIA_ADJUST", resourceCulture);

        internal static string MEDIA_NO_MONITOR => ResourceManager.GetString("MEDIA_NO_MONITOR", resourceCulture);
    }
}
