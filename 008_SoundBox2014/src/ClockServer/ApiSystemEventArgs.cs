/*
 * Event data describing the running application, which Json.NET serializes under camel-case names.
 * It covers the host machine and account, the application version and API version range,
 * congregation name, culture, internet status, working set and session id. It also carries flags
 * for which remote APIs are enabled and whether an API code is required. Culture, Internet and
 * ApiVersion serialize as nested JSON objects under their own property names.
 */
using Newtonsoft.Json;
using System;

namespace SoundBox2014.ClockServer
{
    public class ApiSystemEventArgs : EventArgs
    {
        [JsonProperty(PropertyName = "machineName")]
        public string MachineName { get; set; }

        [JsonProperty(PropertyName = "accountName")]
        public string AccountName { get; set; }

        [JsonProperty(PropertyName = "soundBoxVersion")]
        public string SoundBoxVersion { get; set; }

        [JsonProperty(PropertyName = "apiVersion")]
        public ApiVersion ApiVersion { get; set; }

        [JsonProperty(PropertyName = "congregationName")]
        public string CongregationName { get; set; }

        [JsonProperty(PropertyName = "culture")]
        public ApiCultureData Culture { get; set; }

        [JsonProperty(PropertyName = "internet")]
        public ApiInternetStatus Internet { get; set; }

        [JsonProperty(PropertyName = "workingSet")]
        public long WorkingSet { get; set; }

        [JsonProperty(PropertyName = "sessionId")]
        public string SessionId { get; set; }

        [JsonProperty(PropertyName = "timerApiEnabled")]
        public bool TimerApiEnabled { get; set; }

        [JsonProperty(PropertyName = "songsApiEnabled")]
        public bool SongsApiEnabled { get; set; }

        [JsonProperty(PropertyName = "mediaApiEnabled")]
        public bool MediaApiEnabled { get; set; }

        [JsonProperty(PropertyName = "eventNotificationsEnabled", NullValueHandling = NullValueHandling.Ignore)]
        public bool EventNotificationsEnabled { get; set; }

        [JsonProperty(PropertyName = "apiCodeRequired")]
        public bool ApiCodeRequired { get; set; }
    }
}
