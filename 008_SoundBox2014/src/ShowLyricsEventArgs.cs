using System.ComponentModel;

namespace SoundBox2014
{
    /// <summary>
    /// Raised just before lyrics are shown on the presentation window; a handler sets Cancel to
    /// keep them off the screen.
    /// </summary>
    public class ShowLyricsEventArgs : CancelEventArgs
    {
    }
}
