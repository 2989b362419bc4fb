/*
 * Checks the HTTP status the clock server answers with for each error code. It also checks that a
 * ClockServerException built from a code carries that code's description as its message.
 */
using System.Net;
using SoundBox2014.ClockServer;
using Xunit;

namespace SoundBox.Tests.Part008.Timers
{
    public class ClockServerErrorCodeTests
    {
        // The clock server answers each ClockServerException with this status and an ApiError body.
        [Theory]
        [InlineData(ClockServerErrorCode.TimerDoesNotExist, HttpStatusCode.NotFound)]
        [InlineData(ClockServerErrorCode.CouldNotIdentifyTimer, HttpStatusCode.BadRequest)]
        [InlineData(ClockServerErrorCode.SubscriptionPortNotSpecified, HttpStatusCode.BadRequest)]
        [InlineData(ClockServerErrorCode.BadHttpVerb, HttpStatusCode.MethodNotAllowed)]
        [InlineData(ClockServerErrorCode.CouldNotTransitionTimer, HttpStatusCode.Conflict)]
        [InlineData(ClockServerErrorCode.BadApiCode, HttpStatusCode.Unauthorized)]
        [InlineData(ClockServerErrorCode.UnknownError, HttpStatusCode.InternalServerError)]
        public void EachCodeHasItsHttpStatus(ClockServerErrorCode code, HttpStatusCode status)
        {
            Assert.Equal(status, ClockServerErrorCodes.GetHttpErrorCode(code));
            // The exception's message is compared with GetDescription's text for the same code, so
            // the two cannot drift apart unnoticed.
            Assert.Equal(ClockServerErrorCodes.GetDescription(code), new ClockServerException(code).Message);
        }
    }
}
