/*
 * Installed song set, where Old is the default zero and New2017 the other.
 */
namespace SoundBox2014.SongAndLyricInstallation.Models
{
    public enum SongTypeInstalled
    {
        Old,
        New2017
    }
}
