/*
 * Inspects the local songs and lyrics folders to tell what is already installed, and decides
 * whether a downloaded file still matches its remote copy. The presence checks look for .sblyric
 * files, or for files whose names start with a music type's key and end in .mp3 or .mp4. The match
 * check combines a header request result, the stored download signature and a fresh hash of the
 * local file.
 */
namespace SoundBox2014.SongAndLyricInstallation
{
    using System.IO;
    using System.Linq;
    using FolderManagement;
    using Enums;
    using Models;

    internal static class ExistingSongInstallation
    {
        public static bool ContainsOldLyrics()
        {
            var target = FolderManager.GetLyricsFolder();

            return Directory.Exists(target) && Directory.GetFiles(target, "*.sblyric").Any();
        }

        /// <summary>
        /// True if any one of the Piano, Orchestral or New types has left at least one mp3.
        /// </summary>
        public static bool ContainsOldMp3s()
        {
            return InternalContainsMp3s(SongArchiveMusicType.Piano) ||
                   InternalContainsMp3s(SongArchiveMusicType.Orchestral) ||
                   InternalContainsMp3s(SongArchiveMusicType.New);
        }

        public static bool ContainsNew2017Mp3s()
        {
            return InternalContainsMp3s(SongArchiveMusicType.New2017);
        }

        public static bool ContainsVideos()
        {
            return InternalContainsVideos(SongArchiveMusicType.New2017);
        }

        private static bool InternalContainsMp3s(SongArchiveMusicType mt)
        {
            var target = FolderManager.GetSongsFolder();
            if (Directory.Exists(target))
            {
                var jwKey = mt.GetJwKey();
                // The pattern is the key, then anything, then .mp3, so the key "abc" matches
                // "abc_E_001.mp3".
                return Directory.GetFiles(target, $@"{jwKey}*.mp3").Any();
            }

            return false;
        }

        private static bool InternalContainsVideos(SongArchiveMusicType mt)
        {
            var target = FolderManager.GetSongsFolder();
            if (Directory.Exists(target))
            {
                var jwKey = mt.GetJwKey();
                return Directory.GetFiles(target, $@"{jwKey}*.mp4").Any();
            }

            return false;
        }

        /// <summary>
        /// Returns false when hd is null or the file is absent. When no signature is stored, the
        /// file counts as matching. Otherwise ETag, length and the freshly computed hash must all
        /// equal the stored values, and the ETag comparison is case-sensitive.
        /// </summary>
        public static bool LocalFileMatchesRemote(string localFilePath, FileHeaderData hd)
        {
            if (hd != null && File.Exists(localFilePath))
            {
                var currentHash = Utils.CalculateBigFileHash(localFilePath);

                var signature = DownloadSignaturesFile.Get(hd.Uri);

                if (signature is null || 
                    (hd.ETag.Equals(signature.ETag) &&
                     hd.Length.Equals(signature.Length) &&
                     currentHash.Equals(signature.Hash)))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
