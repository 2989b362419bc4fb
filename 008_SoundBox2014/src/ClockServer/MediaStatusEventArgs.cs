/*
 * Reports media status as JSON; the status string is always written, while id, title, type, slide
 * id, slide index, duration and position appear only when set.
 */
#region Using Directives

using System;
using Newtonsoft.Json;

#endregion

namespace SoundBox2014.ClockServer
{
  public class MediaStatusEventArgs : System.EventArgs
  {
    [JsonProperty(PropertyName="status")]
    public string Status { get; set; }

    [JsonProperty(PropertyName="id", NullValueHandling=NullValueHandling.Ignore)]
    public string Id { get; set; }

    [JsonProperty(PropertyName="title", NullValueHandling=NullValueHandling.Ignore)]
    public string Title { get; set; }

    [JsonProperty(PropertyName="type", NullValueHandling=NullValueHandling.Ignore)]
    public string Type { get; set; }

    [JsonProperty(PropertyName="slideId", NullValueHandling=NullValueHandling.Ignore)]
    public string SlideId { get; set; }

    /// <summary>
    /// Nullable so that an unset slide index is omitted rather than sent as zero.
    /// </summary>
    [JsonProperty(PropertyName="slideIndex", NullValueHandling=NullValueHandling.Ignore)]
    public Int32? SlideIndex { get; set; }

    /// <summary>
    /// Duration and position likewise use nullable ints, so absence stays distinct from zero.
    /// </summary>
    [JsonProperty(PropertyName="duration", NullValueHandling=NullValueHandling.Ignore)]
    public Int32? Duration { get; set; }

    [JsonProperty(PropertyName="position", NullValueHandling=NullValueHandling.Ignore)]
    public Int32? Position { get; set; }

    [JsonIgnore]
    public ClockServerErrorCode ErrorCode { get; set; }
  }
}
