// TEMP011: SongPlayerCtrlGroups.WhichSong for the clock server's song requests until issue 11
// brings src/SongPlayerCtrlGroups.cs into the build; then this file is deleted.
namespace SoundBox2014
{
    public class SongPlayerCtrlGroups
    {
        public enum WhichSong
        {
            Opening = 0,
            Middle = 1,
            Closing = 2
        }
    }
}
