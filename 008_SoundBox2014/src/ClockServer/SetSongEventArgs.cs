/*
 * Serializes which song control was targeted, the number set on it, and whether setting it
 * succeeded.
 */
#region Using Directives

using Newtonsoft.Json;

#endregion

namespace SoundBox2014.ClockServer
{
  public class SetSongEventArgs : System.EventArgs
  {
    [JsonProperty(PropertyName="song")]
    public SongPlayerCtrlGroups.WhichSong Song { get; set; }

    [JsonProperty(PropertyName="number")]
    public int Number { get; set; }

    [JsonProperty(PropertyName="success")]
    public bool Success { get; set; }
  }
}
