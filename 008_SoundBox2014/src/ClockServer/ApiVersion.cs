/*
 * JSON pair of integers holding a low and a high API version.
 */
using Newtonsoft.Json;

namespace SoundBox2014.ClockServer
{
    public class ApiVersion
    {
        [JsonProperty(PropertyName = "lowVersion")]
        public int LowVersion { get; set; }

        [JsonProperty(PropertyName = "highVersion")]
        public int HighVersion { get; set; }
    }
}
