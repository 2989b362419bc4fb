/*
 * Serializes only the media action; the status after the change and the error code travel with it
 * outside the JSON.
 */
#region Using Directives

using Newtonsoft.Json;

#endregion

namespace SoundBox2014.ClockServer
{
  public class MediaStatusChangeEventArgs : System.EventArgs
  {
    [JsonProperty(PropertyName="action")]
    public string Action { get; set; }

    [JsonIgnore]
    public MediaStatusEventArgs StatusAfterChange { get; set; }

    [JsonIgnore]
    public ClockServerErrorCode ErrorCode { get; set; }
  }
}
