/*
 * Serializes the toggled timer's index and whether the toggle succeeded, as timerIndex and
 * success.
 */
#region Using Directives

using Newtonsoft.Json;

#endregion

namespace SoundBox2014.ClockServer
{
  public class ToggleTimerEventArgs : System.EventArgs
  {
    [JsonProperty(PropertyName="timerIndex")]
    public int TimerIndex { get; set; }

    [JsonProperty(PropertyName="success")]
    public bool Success { get; set; }
  }
}
