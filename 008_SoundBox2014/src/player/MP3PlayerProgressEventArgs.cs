/*
 * A playback progress snapshot: percentage played, player status, and elapsed and total time in
 * milliseconds.
 */
namespace SoundBox2014.player {
    internal class MP3PlayerProgressEventArgs
    {
        public double PercentageComplete { get; set; }
        public PlayerStatus Status { get; set; }
        public int ElapsedMs { get; set; }
        public int DurationMs { get; set; }
    }
}
