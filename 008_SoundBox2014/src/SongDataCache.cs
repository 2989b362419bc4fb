/*
 * Caches the mp3 and mp4 file lists of the songs folder in static fields, each filled at its first
 * request under one lock shared by both lists and Clear.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using SoundBox2014.FolderManagement;
using SoundBox2014.Properties;

namespace SoundBox2014
{
    /// <summary>
    /// Song file lists are read once and kept until Clear is called (after songs are installed).
    /// </summary>
    internal static class SongDataCache
    {
        private static FileInfo[] _mp3Files;
        private static readonly object _locker = new object();

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public static IEnumerable<FileInfo> GetMp3FilesInSongFolder()
        {
            // The unlocked check keeps later calls from taking the lock; the second check inside
            // it stops two first callers from both scanning.
            if (_mp3Files == null)
            {
                lock (_locker)
                {
                    // Only the top level of the folder is listed, not its subfolders.
                    if (_mp3Files == null)
                       _mp3Files = GetSongsFolder().GetFiles("*.mp3").AsParallel().ToArray();
                }
            }

            return _mp3Files;
        }

        /// <summary>
        /// Forgets both lists, so the next call scans the songs folder again.
        /// </summary>
        public static void Clear()
        {
            lock (_locker)
            {
                _mp3Files = null;
                _mp4Files = null;
            }
        }

        private static DirectoryInfo GetSongsFolder()
        {
            DirectoryInfo songsFolder =  new DirectoryInfo(FolderManager.GetSongsFolder());

            // If this throws, the cached field stays null, so the next call tries the scan again.
            if (!songsFolder.Exists)
                throw new SoundBoxException(string.Format(Resources.UNABLE_ACCESS_FOLDER, songsFolder.Name));

            return songsFolder;
        }

        /// <summary>
        /// Guarded by the same lock as the mp3 list.
        /// </summary>
        private static FileInfo[] _mp4Files;
        
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public static IEnumerable<FileInfo> GetMp4FilesInSongFolder()
        {
            if (_mp4Files == null)
            {
                lock (_locker)
                {
                    if (_mp4Files == null)
                        _mp4Files = GetSongsFolder().GetFiles("*.mp4").AsParallel().ToArray();
                }
            }

            return _mp4Files;
        }
    }
}
