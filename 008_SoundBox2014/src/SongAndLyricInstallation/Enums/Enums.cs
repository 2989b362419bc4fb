/*
 * Kinds of song audio archive and EPUB songbook, each with Unknown as the default zero.
 */
namespace SoundBox2014.SongAndLyricInstallation.Enums
{
    public enum SongArchiveMusicType
    {
        Unknown,
        Piano,
        Orchestral,
        New,
        New2017
    }

    public enum EpubSongBookType
    {
        Unknown,
        Old,
        New,
        New2017
    }
}
