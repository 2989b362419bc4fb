namespace SoundBox2014
{
    /// <summary>
    /// Explicit numeric values let a stored or exchanged song type keep its meaning if members are
    /// reordered; Unknown stays zero as the default.
    /// </summary>
    public enum SongType
    {
        Unknown=0,
        OriginalPiano=1,
        NewOrchestralSongs=2,
        ReplacementOrchestralSongs=3,
        ComprehensiveList=4,
        New2017=5,
        Video=6
    }

    internal enum MidWeekOrWeekend
    {
        Unknown,
        MidWeek,
        Weekend
    }

    public enum MediaPlayBackType
    {
        Video,
        Website,
        File
    }

    public enum VideoPlayerType
    {
        DirectShow,
        MediaFoundation,
        Wmp,
        Vlc
    }

    internal enum WeekendPart
    {
        Unknown,
        PublicTalk,
        WtStudy
    }

    internal enum PlayerStatus
    {
        NotPlaying,
        PlayingSong,
        FadingInBackground,
        PlayingBackground,
        FadingOutBackground
    }
    
    /// <summary>
    /// Values are the WAVE format tag codes read from a file header, so they must not be
    /// renumbered.
    /// </summary>
    public enum WaveFormats
    {
        Pcm = 1,
        Float = 3
    }

    /// <summary>
    /// Nothing is the default state, before a timing applies.
    /// </summary>
    public enum TimingState
    {
        Nothing,
        Safe,
        DangerZone,
        Overtime
    }


    /// <summary>
    /// Content types to display in timer window
    /// </summary>
    public enum TimerWindowContent
    {
        Nothing = 0,

        /// <summary>
        /// Displays timing for talks
        /// </summary>
        Timer = 1,
        /// <summary>
        /// Displays a clock
        /// </summary>
        TimeOfDay = 2,
        /// <summary>
        /// Displays the student and counsel points
        /// </summary>
        StudentCounsel = 3
    }

    /// <summary>
    /// Ready is the default, so a new timer starts ready rather than running.
    /// </summary>
    public enum TalkTimerState
    {
        Ready,
        Running,
        Stopped
    }

    /// <summary>
    /// Unknown comes first so an unset part defaults to it.
    /// </summary>
    internal enum MidWeekPart
    {
        Unknown,
        Treasures,
        Ministry,
        Living
    }

    internal enum OnlyTTalkTypes
    {
        Unknown,
        Ministry1,
        Ministry2,
        Ministry3,
        Living1,
        Living2
    }

    /// <summary>
    /// Backed by uint with explicit values so it matches the native encoder's mode constants;
    /// reordering would send the wrong mode.
    /// </summary>
    public enum MpegMode : uint
    {
        STEREO = 0,
        JOINT_STEREO = 1,
        DUAL_CHANNEL = 2,
        MONO = 3,
        NOT_SET = 4,
        MAX_INDICATOR = 5
    }

    /// <summary>
    /// State of one kind of media on the media page (video, image file, web page, audio). Hidden
    /// means none of that kind is presented.
    /// </summary>
    public enum MediaPageMediaState
    {
        Hidden,
        Showing,
        Paused,
        Fading
    }
}
