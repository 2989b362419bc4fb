#region Using Directives

using System;
using System.Net;

#endregion

namespace SoundBox2014.ClockServer
{
  /// <summary>
  /// Maps each error code to the text and HTTP status sent back to a remote client.
  /// </summary>
  public static class ClockServerErrorCodes
  {
    /// <summary>
    /// Any code without its own case, including values added later, falls through to "Unknown
    /// error".
    /// </summary>
    public static string GetDescription(ClockServerErrorCode code)
    {
      switch (code)
      {
        case ClockServerErrorCode.Success:
          return "Success";
        case ClockServerErrorCode.SongDoesNotExist:
          return "Song control does not exist";
        case ClockServerErrorCode.TimerDoesNotExist:
          return "Timer does not exist";
        // All three URI parsing failures share one message, so a client cannot tell them apart by
        // text.
        case ClockServerErrorCode.UriTooManySegments:
        case ClockServerErrorCode.UriTooFewSegments:
        case ClockServerErrorCode.BadPrefix:
          return "Malformed URI";
        case ClockServerErrorCode.CouldNotIdentifyTimer:
          return "Could not identify timer";
        case ClockServerErrorCode.CouldNotIdentifySong:
          return "Could not identify song control";
        case ClockServerErrorCode.BadHttpVerb:
          return "Wrong http method used";
        case ClockServerErrorCode.CouldNotToggleSong:
          return "Could not play/stop song";
        case ClockServerErrorCode.CouldNotTransitionTimer:
          return "Could not transition timer";
        case ClockServerErrorCode.ApiVersionNotSupported:
          return "API version not supported";
        case ClockServerErrorCode.NotAvailableInApiVersion:
          return "Not available in selected API version";
        case ClockServerErrorCode.BadApiCode:
          return "Invalid API code";
        case ClockServerErrorCode.NoMediaTargetDisplay:
          return "Media target display is not set";
        case ClockServerErrorCode.InvalidMediaCommand:
          return "Media command is unknown or not applicable in the current context";
        case ClockServerErrorCode.MediaNotFound:
          return "Media item is not found";
        case ClockServerErrorCode.UnknownMediaTabName:
          return "Media tab name is unknown";
        case ClockServerErrorCode.SlideShowEnd:
          return "End of slideshow";
        case ClockServerErrorCode.MediaBusy:
          return "Media busy";
        case ClockServerErrorCode.NotSlideshow:
          return "Not a slideshow";
        case ClockServerErrorCode.AlreadyPlaying:
          return "Already playing";
        case ClockServerErrorCode.AlreadyStopped:
          return "Already stopped";
        case ClockServerErrorCode.ApiNotEnabled:
          return "API is not enabled";
        // Reads the same as MediaNotFound, so to a client a bad thumbnail key looks like a missing
        // item.
        case ClockServerErrorCode.BadMediaThumbnailKey:
          return "Media item is not found";
        case ClockServerErrorCode.CouldNotSetSongNumber:
          return "Could not set song number";
        case ClockServerErrorCode.CouldNotIdentifySongNumber:
          return "Could not identify song number";
        case ClockServerErrorCode.InvalidBackgroundMusicCommand:
          return "Background music command is unknown or not applicable in the current context";
        case ClockServerErrorCode.SubscriptionAddressNotFound:
          return "Subscription address not found";
        case ClockServerErrorCode.SubscriptionPortNotSpecified:
          return "Subscription port not found";
        case ClockServerErrorCode.UnknownError:
        default:
          return "Unknown error";
      }
    }

    /// <summary>
    /// Unlisted codes, Success and any new value among them, return 200 OK. A new error code needs
    /// its own case here, or it is reported to the client as success.
    /// </summary>
    public static HttpStatusCode GetHttpErrorCode(ClockServerErrorCode code)
    {
      switch (code)
      {
        case ClockServerErrorCode.SongDoesNotExist:
        case ClockServerErrorCode.TimerDoesNotExist:
        case ClockServerErrorCode.MediaNotFound:
        case ClockServerErrorCode.BadMediaThumbnailKey:
        // End of slideshow counts as 404, the same as a missing item.
        case ClockServerErrorCode.SlideShowEnd:
          return HttpStatusCode.NotFound;
        case ClockServerErrorCode.UriTooManySegments:
        case ClockServerErrorCode.UriTooFewSegments:
        case ClockServerErrorCode.CouldNotIdentifyTimer:
        case ClockServerErrorCode.CouldNotIdentifySong:
        case ClockServerErrorCode.BadPrefix:
        case ClockServerErrorCode.ApiVersionNotSupported:
        case ClockServerErrorCode.NotAvailableInApiVersion:
        case ClockServerErrorCode.UnknownMediaTabName:
        case ClockServerErrorCode.NotSlideshow:
        case ClockServerErrorCode.CouldNotIdentifySongNumber:
        case ClockServerErrorCode.InvalidBackgroundMusicCommand:
        case ClockServerErrorCode.SubscriptionAddressNotFound:
        case ClockServerErrorCode.SubscriptionPortNotSpecified:
          return HttpStatusCode.BadRequest;
        // Only UnknownError gives 500; the default case gives OK, not 500.
        case ClockServerErrorCode.UnknownError:
          return HttpStatusCode.InternalServerError;
        case ClockServerErrorCode.BadHttpVerb:
          return HttpStatusCode.MethodNotAllowed;
        case ClockServerErrorCode.CouldNotToggleSong:
        case ClockServerErrorCode.CouldNotTransitionTimer:
        case ClockServerErrorCode.NoMediaTargetDisplay:
        case ClockServerErrorCode.InvalidMediaCommand:
        case ClockServerErrorCode.MediaBusy:
        case ClockServerErrorCode.AlreadyPlaying:
        case ClockServerErrorCode.AlreadyStopped:
        case ClockServerErrorCode.CouldNotSetSongNumber:
          return HttpStatusCode.Conflict;
        // A bad API code and a disabled API both give 401.
        case ClockServerErrorCode.BadApiCode:
        case ClockServerErrorCode.ApiNotEnabled:
          return HttpStatusCode.Unauthorized;
        case ClockServerErrorCode.Success:
        default:
          return HttpStatusCode.OK;
      }
    }
  }

  /// <summary>
  /// Exception whose message is always the GetDescription text for its code.
  /// </summary>
  public class ClockServerException : Exception
  {
    private readonly ClockServerErrorCode _code;

    public ClockServerErrorCode Code
    {
      get { return _code; }
    }

    /// <summary>
    /// The message is fixed from the code here, so editing a description changes the text of every
    /// exception raised with that code.
    /// </summary>
    public ClockServerException(ClockServerErrorCode code) : base(ClockServerErrorCodes.GetDescription(code))
    {
      _code = code;
    }
  }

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
