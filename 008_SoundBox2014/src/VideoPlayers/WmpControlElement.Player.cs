using AxWMPLib;

namespace SoundBox2014.VideoPlayers
{
    internal partial class WmpControlElement
    {
        /// <summary>
        /// The hosted Windows Media Player control, created in the constructor and made the host's
        /// child.
        /// </summary>
        private readonly AxWindowsMediaPlayer _player;
    }
}
