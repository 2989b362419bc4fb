/*
 * Turns a remote URI into the local file path for a download. The last segment of the URI path is
 * kept as the file name and placed in the songs folder for Mp3 and Mp4 or in the lyrics folder for
 * Epub. Any other download type throws ArgumentOutOfRangeException.
 */
namespace SoundBox2014.SongAndLyricInstallation
{
    using System;
    using System.IO;

    internal class LocalPathResolver
    {
        private readonly string _songsFolder;
        private readonly string _lyricsFolder;

        public LocalPathResolver(string songsFolder, string lyricsFolder)
        {
            _songsFolder = songsFolder;
            _lyricsFolder = lyricsFolder;
        }

        public string GetLocalPath(Uri remoteUri, SongDownloadType downloadType)
        {
            // Only the path's file name is used, so an Mp3 URI ending in /media/song_01.mp3 maps
            // to songsFolder\song_01.mp3, and query text is ignored.
            var filename = Path.GetFileName(remoteUri.LocalPath);

            return Path.Combine(GetTargetFolder(downloadType), filename);
        }

        private string GetTargetFolder(SongDownloadType downloadType)
        {
            switch (downloadType)
            {
                case SongDownloadType.Mp3:
                case SongDownloadType.Mp4:
                    return _songsFolder;
                case SongDownloadType.Epub:
                    return _lyricsFolder;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
