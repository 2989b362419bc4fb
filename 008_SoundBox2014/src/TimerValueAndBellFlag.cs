/*
 * Pairs a number of timer minutes with a bell flag.
 */
namespace SoundBox2014
{
    internal class TimerValueAndBellFlag
    {
        public int TimerMinutes { get; set; }
        public bool UseBell { get; set; }
    }
}
