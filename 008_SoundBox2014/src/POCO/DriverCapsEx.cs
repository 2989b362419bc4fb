/*
 * Groups an FMOD output driver's capabilities, speaker mode and control-panel output rate.
 */
using FMOD;

namespace SoundBox2014.POCO
{
    public class DriverCapsEx {
        public CAPS Caps { get; set; }
        public SPEAKERMODE SpeakerMode { get; set; }
        public int ControlPanelOutputRate { get; set; }
    }
}
