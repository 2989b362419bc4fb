/*
 * Pairs a song number with its title.
 */
namespace SoundBox2014
{
    internal class SongNumberAndTitle
    {
        public int SongNumber { get; set; }
        public string SongTitle { get; set; }
    }
}
