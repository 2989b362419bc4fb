/*
 * Event data carrying a JSON-serialized action string and an error code kept out of the JSON.
 */
using Newtonsoft.Json;
using System;

namespace SoundBox2014.ClockServer
{
    public class BackgroundMusicControlEventArgs : EventArgs
    {
        [JsonProperty(PropertyName = "action")]
        public string Action { get; set; }

        [JsonIgnore]
        public ClockServerErrorCode ErrorCode { get; set; }
    }
}
