/*
 * Carries an API error as JSON with a numeric code, its description and an optional conflicting
 * id; the code-based constructor looks the message up from the code.
 */
using Newtonsoft.Json;
using SoundBox2014;

namespace SoundBox2014.ClockServer
{
    public class ApiError
    {
        [JsonProperty(PropertyName = "errorCode")]
        public int ErrorCode { get; set; }

        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Left out of the JSON when null, which is the constructor's default.
        /// </summary>
        [
            JsonProperty(PropertyName = "conflictingId", NullValueHandling=NullValueHandling.Ignore)
        ]
        public string ConflictingId { get; set; }

        public ApiError(){ }

        public ApiError(ClockServerErrorCode code, string conflictingId = null)
        {
            ErrorCode = (int)code;
            ErrorMessage = ClockServerErrorCodes.GetDescription(code);
            ConflictingId = conflictingId;
        }
    }
}
