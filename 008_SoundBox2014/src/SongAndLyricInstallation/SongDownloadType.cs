/*
 * File kinds a song download can take: MP3, EPUB or MP4.
 */
namespace SoundBox2014.SongAndLyricInstallation
{
    enum SongDownloadType
    {
        Mp3,
        Epub,
        Mp4
    }
}
