namespace SoundBox2014.ClockServer
{
    /// <summary>
    /// Codes are sent to remote clients, so existing values must not change; new codes take the
    /// next free number below UnknownError.
    /// </summary>
    public enum ClockServerErrorCode
    {
        // No error
        Success = 0,

        /// <summary>
        /// error means that specified song (otherwise correct syntax / form) does not exist, or has not been downloaded to the system.
        /// </summary>
        SongDoesNotExist = 1128,

        /// <summary>
        /// error means that specified timer being asked for action does not exist
        /// </summary>
        TimerDoesNotExist = 1129,

        /// <summary>
        /// Client has sent too many URI segments.
        /// </summary>
        UriTooManySegments = 1130,

        /// <summary>
        /// Client has sent too few URI segments.
        /// </summary>
        UriTooFewSegments = 1131,

        /// <summary>
        /// The client requested a timer with an ID number we don't recognize.
        /// </summary>
        CouldNotIdentifyTimer = 1132,

        /// <summary>
        /// Client has asked for an action on a song we don't recognize.
        /// </summary>
        CouldNotIdentifySong = 1133,

        /// <summary>
        /// The request prefix was not recognized.
        /// </summary>
        BadPrefix = 1134,

        /// <summary>
        /// The HTTP verb is not supported.
        /// </summary>
        BadHttpVerb = 1135,

        /// <summary>
        /// The song was identified, but could not be played or stopped.
        /// </summary>
        CouldNotToggleSong = 1136,

        /// <summary>
        /// The timer indicated could not transition to the state requested.
        /// </summary>
        CouldNotTransitionTimer = 1137,

        /// <summary>
        /// The requested API version is not supported.
        /// </summary>
        ApiVersionNotSupported = 1138,

        /// <summary>
        /// The requested feature is not available in the API version.
        /// </summary>
        NotAvailableInApiVersion = 1139,

        /// <summary>
        /// A valid command exists, but the parameter wasn't accepted.
        /// </summary>
        BadApiCode = 1140,

        /// <summary>
        /// No target display for media.
        /// </summary>
        NoMediaTargetDisplay = 1141,

        /// <summary>
        /// A command was sent to the media player that Soundbox didn't understand
        /// </summary>
        InvalidMediaCommand = 1142,

        /// <summary>
        /// The media ID client specified was not found.
        /// </summary>
        MediaNotFound = 1143,

        /// <summary>
        /// The media tab name client specified was not recognized.
        /// </summary>
        UnknownMediaTabName = 1144,

        /// <summary>
        /// The media thumbnail key client specified was not valid.
        /// </summary>
        BadMediaThumbnailKey = 1145,

        /// <summary>
        /// End of slide show reached.
        /// </summary>
        SlideShowEnd = 1146,

        /// <summary>
        /// A media control command was recognized, but for other reason we cannot comply.
        /// </summary>
        MediaBusy = 1147,

        /// <summary>
        /// The media is not a slideshow.
        /// </summary>
        NotSlideshow = 1148,

        /// <summary>
        /// info message the start of the song was requested, but it was already playing.
        /// </summary>
        AlreadyPlaying = 1149,

        /// <summary>
        /// The song was already stopped, so couldn't be stopped.
        /// </summary>
        AlreadyStopped = 1150,

        /// <summary>
        /// Returned when a request arrives while the remote API is turned off.
        /// </summary>
        ApiNotEnabled = 1151,

        CouldNotSetSongNumber = 1152,

        CouldNotIdentifySongNumber = 1153,

        InvalidBackgroundMusicCommand = 1154,

        /// <summary>
        /// Subscription errors cover clients asking to be notified at an address and port.
        /// </summary>
        SubscriptionAddressNotFound = 1155,

        SubscriptionPortNotSpecified = 1156,

        /// <summary>
        /// Kept apart from the 1128-based range so it cannot collide with a specific error.
        /// </summary>
        UnknownError = 5128
    }
}
