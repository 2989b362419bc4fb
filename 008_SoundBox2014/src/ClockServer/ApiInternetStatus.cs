/*
 * JSON shape for internet status: whether a check ran, plus a nullable connected flag.
 */
using Newtonsoft.Json;

namespace SoundBox2014.ClockServer
{
    public class ApiInternetStatus
    {
        [JsonProperty(PropertyName = "isChecked")]
        public bool IsChecked { get; set; }

        [JsonProperty(PropertyName = "connected")]
        public bool? Connected { get; set; }
    }
}
