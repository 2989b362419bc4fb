namespace SoundBox2014.ClockServer
{
    /// <summary>
    /// Mirrors the talk timer states, in the form reported to remote clients.
    /// </summary>
    public enum TimerStatus
    {
        /// <summary>
        /// ready to start.
        /// </summary>
        Ready,

        /// <summary>
        /// indicates the timer is running.
        /// </summary>
        Running,

        /// <summary>
        /// The timer has stopped.
        /// </summary>
        Stopped
    }

    /// <summary>
    /// TimerPause differs from Stopped: the countdown can resume from where it was.
    /// </summary>
    public enum TimerClockServerMode
    {
        /// <summary>
        /// indicates the timer is in nameplate mode.
        /// </summary>
        Nameplate,

        /// <summary>
        /// indicates the timer shows the time of day.
        /// </summary>
        TimeOfDay,

        /// <summary>
        /// indicates the timer is in countdown mode and is running
        /// </summary>
        Timer,

        /// <summary>
        /// indicates the timer is paused in countdown mode, but not stopped.
        /// </summary>
        TimerPause
    }

    /// <summary>
    /// Disabled reports that background music is switched off, not just idle.
    /// </summary>
    public enum BackgroundMusicStatus
    {
        NotPlaying,
        Playing,
        Disabled
    }

    public enum SongStatus
    {
        Ready,
        Playing,
        /// <summary>
        /// Empty means no song is selected.
        /// </summary>
        Empty
    }

    public enum MediaFileType
    {
        Unknown,
        Image,
        Video,
        Pdf,
        Audio,
        Slideshow,
        Url
    }

    public enum ThumbnailFormat
    {
        Png,
        Jpg
    }

    /// <summary>
    /// Unknown is the default when a client's tab name is not recognised.
    /// </summary>
    public enum MediaTab
    {
        Unknown,
        Videos,
        Web,
        Images
    }
}
