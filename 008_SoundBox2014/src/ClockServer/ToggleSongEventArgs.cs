/*
 * Serializes which song control a play or stop toggle targeted and whether it succeeded.
 */
#region Using Directives

using Newtonsoft.Json;

#endregion

namespace SoundBox2014.ClockServer
{
  public class ToggleSongEventArgs : System.EventArgs
  {
    [JsonProperty(PropertyName="song")]
    public SongPlayerCtrlGroups.WhichSong Song { get; set; }

    [JsonProperty(PropertyName="success")]
    public bool Success { get; set; }
  }
}
