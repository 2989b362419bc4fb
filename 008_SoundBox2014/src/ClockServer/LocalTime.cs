/*
 * Represents a local date and time as six separate integer fields serialized with short JSON keys;
 * the minute field's key is min.
 */
#region Using Directives

using Newtonsoft.Json;

#endregion

namespace SoundBox2014.ClockServer
{
  public class LocalTime
  {
    [JsonProperty(PropertyName="year")]
    public int Year { get; set; }

    [JsonProperty(PropertyName="month")]
    public int Month { get; set; }

    [JsonProperty(PropertyName="day")]
    public int Day { get; set; }

    [JsonProperty(PropertyName="hour")]
    public int Hour { get; set; }

    [JsonProperty(PropertyName="min")]
    public int Min { get; set; }

    [JsonProperty(PropertyName="second")]
    public int Second { get; set; }
  }
}
