/*
 * Event data carrying the TalkTimer that a plus/minus event refers to.
 */
using System;

namespace SoundBox2014
{
    public class ItemTimerPlusMinusEventArgs : EventArgs
    {
        public TalkTimer Timer { get; set; }
    }
}
