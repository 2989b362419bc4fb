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
}
