/*
 * Event data carrying the TalkTimer that a reset event refers to.
 */
using System;

namespace SoundBox2014
{
    public class ItemTimerResetEventArgs : EventArgs
    {
        public TalkTimer Timer { set; get; }
    }
}
