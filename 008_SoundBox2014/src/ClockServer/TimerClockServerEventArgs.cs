/*
 * Bundles a timer mode with minute, second and target-second values; nothing here is
 * JSON-annotated.
 */
namespace SoundBox2014.ClockServer
{
  public class TimerClockServerEventArgs : System.EventArgs
  {
    public TimerClockServerMode Mode { get; set; }

    public int Mins { get; set; }

    public int Secs { get; set; }

    public int TargetSecs { get; set; }
  }
}
