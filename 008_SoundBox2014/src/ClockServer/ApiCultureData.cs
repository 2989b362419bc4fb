/*
 * Carries a culture's name and its two- and three-letter ISO codes, serialized by Json.NET under
 * camel-case names.
 */
using Newtonsoft.Json;

namespace SoundBox2014.ClockServer
{
    public class ApiCultureData
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "isoCode2")]
        public string IsoCode2 { get; set; }

        [JsonProperty(PropertyName = "isoCode3")]
        public string IsoCode3 { get; set; }
    }
}
