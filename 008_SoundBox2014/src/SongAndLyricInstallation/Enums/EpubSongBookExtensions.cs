/*
 * An extension method maps each EpubSongBookType value to a short key string. Any value the switch
 * does not list yields an empty string, so callers get empty rather than an exception.
 */
namespace SoundBox2014.SongAndLyricInstallation.Enums
{
    public static class EpubSongBookExtensions
    {
        public static string GetJwKey(this EpubSongBookType epubType)
        {
            switch (epubType) {
                case EpubSongBookType.Old:
                    return "sn";
                case EpubSongBookType.New:
                    return "snnw";
                case EpubSongBookType.New2017:
                    return "sjj";
                default:
                    return string.Empty;
            }
        }
    }
}
