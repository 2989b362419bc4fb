/*
 * Event data for a timer tick; HomePageTimer subtracts ElapsedTime from ItemDuration to get the
 * time left.
 */
using System;

namespace SoundBox2014
{
    public class ItemTimerEventArgs : EventArgs
    {
        public string TimerName { get; set; }
        public bool Active { get; set; }
        public TimeSpan ItemDuration { get; set; }
        public TimeSpan ElapsedTime { get; set; }
        public TimingState State { get; set; }
    }
}
