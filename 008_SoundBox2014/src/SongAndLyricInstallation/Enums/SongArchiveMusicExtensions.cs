/*
 * An extension method maps each SongArchiveMusicType to its short key string and returns an empty
 * string for any unlisted value. The New case returns the same key as EpubSongBookType.New, while
 * the other cases have keys of their own.
 */
namespace SoundBox2014.SongAndLyricInstallation.Enums {
    public static class SongArchiveMusicExtensions {

        public static string GetJwKey(this SongArchiveMusicType mt)
        {
            switch (mt) {
                case SongArchiveMusicType.Piano:
                    return "iasn";
                case SongArchiveMusicType.Orchestral:
                    return "iasnm";
                case SongArchiveMusicType.New:
                    return "snnw";
                case SongArchiveMusicType.New2017:
                    return "sjjm";
                default:
                    return string.Empty;
            }
        }
    }
}
