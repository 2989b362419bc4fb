/*
 * Holds background music state sent as JSON: a status plus auto-stop enabled and auto-stopped
 * flags.
 */
#region Using Directives

using System;
using Newtonsoft.Json;

#endregion

namespace SoundBox2014.ClockServer
{
  public class BackgroundMusicStatusEventArgs : EventArgs
  {
    [JsonProperty(PropertyName="status")]
    public BackgroundMusicStatus Status { get; set; }

    [JsonProperty(PropertyName="autoStopEnabled")]
    public bool AutoStopEnabled { get; set; }

    [JsonProperty(PropertyName="autoStopped")]
    public bool AutoStopped { get; set; }

    /// <summary>
    /// Not serialized, so only the three fields above appear in the JSON.
    /// </summary>
    [JsonIgnore]
    public ClockServerErrorCode ErrorCode { get; set; }
  }
}
