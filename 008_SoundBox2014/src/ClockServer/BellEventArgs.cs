/*
 * Reports whether a bell request succeeded, serialized as a single JSON success flag.
 */
#region Using Directives

using Newtonsoft.Json;

#endregion

namespace SoundBox2014.ClockServer
{
  public class BellEventArgs : System.EventArgs
  {
    [JsonProperty(PropertyName="success")]
    public bool Success { get; set; }
  }
}
