/*
 * Describes a media change by item id and action, optionally naming a slide by index or id; unset
 * slide fields are dropped from the JSON.
 */
#region Using Directives

using System;
using Newtonsoft.Json;

#endregion

namespace SoundBox2014.ClockServer
{
  public class MediaChangeEventArgs : System.EventArgs
  {
    [JsonProperty(PropertyName="id")]
    public string Id { get; set; }

    [JsonProperty(PropertyName="action")]
    public string Action { get; set; }

    [JsonProperty(PropertyName="slideIndex", NullValueHandling=NullValueHandling.Ignore)]
    public Int32? SlideIndex { get; set; }

    [JsonProperty(PropertyName="slideId", NullValueHandling=NullValueHandling.Ignore)]
    public string SlideId { get; set; }

    [JsonIgnore]
    public ClockServerErrorCode ErrorCode { get; set; }

    /// <summary>
    /// Kept out of the JSON, like the error code above.
    /// </summary>
    [JsonIgnore]
    public string ConflictingMediaId { get; set; }
  }
}
