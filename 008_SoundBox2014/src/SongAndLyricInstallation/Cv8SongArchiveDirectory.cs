/*
 * Builds lists of downloadable music archives and lyric books for a culture from a remote XML
 * directory that is fetched once and then kept for the process. The public Get methods walk from
 * the requested culture up through its parents. At each step they ask the matching Internal
 * method, and they stop at the first culture that yields any entries. The Internal methods load
 * the shared document on demand, filter its "song" or "lyric" elements by culture, host text and
 * type, and turn each remaining element into a model object. The type is read from the archive's
 * file name by the key-matching helpers at the end.
 */
namespace SoundBox2014.SongAndLyricInstallation
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Linq;
    using log4net;
    using SoundBox.Core;
    using Enums;
    using Models;

    internal class Cv8SongArchiveDirectory
    {
        #region Fields

        /// <summary>
        /// Both Internal methods log through this and swallow the failure rather than passing it to
        /// callers.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Literal Fields

        /// <summary>
        /// Guards the first load of the directory document, so threads that arrive together fetch
        /// it only once.
        /// </summary>
        private static object _locker = new object();

        #endregion

        #region Static Fields

        /// <summary>
        /// Shared directory document, volatile so a thread that reads it outside the lock sees the
        /// fully assigned reference; it stays null until a load succeeds.
        /// </summary>
        private static volatile XDocument _cv8Directory;

        #endregion

        #region Static Methods

        /// <summary>
        /// Double-checked lazy load: the outer null test skips the lock once the document is
        /// loaded, and the inner test stops a thread that waited on the lock from fetching again.
        /// If the fetch throws, the field stays null and the next call tries again.
        /// </summary>
        private static void LoadXDoc()
        {
            if (_cv8Directory is null)
            {
                lock (_locker)
                {
                    if (_cv8Directory is null)
                    {
                        _cv8Directory = WebLoad.XDocLoadWithUserAgent(
                            StaticWebDataFiles.OldSongSourcesUrl1,
                            StaticWebDataFiles.OldSongSourcesUrl2);
                    }
                }
            }
        }

        public static IEnumerable<EpubSongBook> GetSongBookEpubs(CultureInfo ci, params EpubSongBookType[] epubTypes)
        {
            var outputList = new List<EpubSongBook>();

            var localCi = new CultureInfo(ci.Name);
            // Falls back along the culture chain until something is found: for "pt-BR" it tries
            // "pt-BR", then "pt", then stops at the invariant culture, whose Name is empty. It
            // returns an empty array if no culture matched.
            while (!outputList.Any() && !string.IsNullOrEmpty(localCi.Name))
            {
                var archives = InternalGetSongBookEpubs(localCi, epubTypes).ToArray();
                if (archives.Any())
                {
                    outputList.AddRange(archives);
                }
                else
                {
                    localCi = localCi.Parent;
                }
            }

            return outputList.ToArray();
        }

        /// <summary>
        /// Uses the same parent-culture fallback as GetSongBookEpubs, applied to music archives.
        /// </summary>
        public static IEnumerable<Mp3SongArchive> GetSongBookMp3Archives(
            CultureInfo ci,
            params SongArchiveMusicType[] musicTypes)
        {
            var outputList = new List<Mp3SongArchive>();

            var localCi = new CultureInfo(ci.Name);
            while (!outputList.Any() && !string.IsNullOrEmpty(localCi.Name))
            {
                var archives = InternalGetSongBookMp3Archives(localCi, musicTypes).ToArray();
                if (archives.Any())
                {
                    outputList.AddRange(archives);
                }
                else
                {
                    localCi = localCi.Parent;
                }
            }

            return outputList.ToArray();
        }

        private static IEnumerable<Mp3SongArchive> InternalGetSongBookMp3Archives(
            CultureInfo ci,
            params SongArchiveMusicType[] musicTypes)
        {
            var outputList = new List<Mp3SongArchive>();

            // Any exception, including a malformed url in a single element, empties the whole
            // result. The caller then falls back to the parent culture as if this culture had no
            // entries.
            try
            {
                LoadXDoc();

                if (_cv8Directory.Root != null)
                {
                    var elements = _cv8Directory.Root.Elements("song");

                    foreach (var elem in elements)
                    {
                        var urlAttr = elem.Attribute("name");
                        var cultureAttr = elem.Attribute("culture");
                        if (urlAttr != null && cultureAttr != null)
                        {
                            var url = urlAttr.Value;
                            var culture = cultureAttr.Value;
                            // The culture attribute must equal the full culture name, ignoring
                            // case, so an element for "pt" does not match a request for "pt-BR";
                            // this is why the public method walks the parents. The url must also
                            // contain the fixed host text.
                            if (culture.Equals(ci.Name, StringComparison.OrdinalIgnoreCase) && url.Contains("jw.org"))
                            {
                                var musicArchiveType = GetMusicArchiveType(url);
                                // A null type array means any type. An empty array, as passed when
                                // the method is called with no params arguments, matches nothing.
                                if (musicTypes == null || musicTypes.Contains(musicArchiveType))
                                {
                                    // Unknown is dropped even when the caller asked for it.
                                    if (musicArchiveType != SongArchiveMusicType.Unknown)
                                    {
                                        var archive = new Mp3SongArchive
                                        {
                                            Url = new Uri(url),
                                            MusicArchiveType = musicArchiveType
                                        };

                                        outputList.Add(archive);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex);
                outputList.Clear();
            }

            return outputList;
        }

        private static IEnumerable<EpubSongBook> InternalGetSongBookEpubs(
            CultureInfo ci,
            params EpubSongBookType[] epubTypes)
        {
            var outputList = new List<EpubSongBook>();

            try
            {
                LoadXDoc();

                if (_cv8Directory.Root != null)
                {
                    // Applies the same filtering as the music lookup, but to "lyric" elements
                    // instead of "song" elements.
                    var elements = _cv8Directory.Root.Elements("lyric");

                    foreach (var elem in elements)
                    {
                        var urlAttr = elem.Attribute("name");
                        var cultureAttr = elem.Attribute("culture");
                        if (urlAttr != null && cultureAttr != null)
                        {
                            var url = urlAttr.Value;
                            var culture = cultureAttr.Value;
                            if (culture.Equals(ci.Name, StringComparison.OrdinalIgnoreCase) && url.Contains("jw.org"))
                            {
                                var epubType = GetEpubType(url);
                                if (epubTypes == null || epubTypes.Contains(epubType))
                                {
                                    if (epubType != EpubSongBookType.Unknown)
                                    {
                                        var archive = new EpubSongBook
                                        {
                                            Url = new Uri(url),
                                            SongBookType = epubType
                                        };

                                        outputList.Add(archive);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex);
                outputList.Clear();
            }

            return outputList;
        }

        /// <summary>
        /// Returns the first enum value, in declaration order, whose key followed by "_" occurs in
        /// the file name, so "iasnm_E.mp3.zip" is not taken for the "iasn" key.
        /// </summary>
        private static SongArchiveMusicType GetMusicArchiveType(string path)
        {
            // The type is decided from the file name at the end of the URI path alone; the host
            // and the query play no part.
            var file = Path.GetFileName(new Uri(path).LocalPath);

            foreach (SongArchiveMusicType mtype in Enum.GetValues(typeof(SongArchiveMusicType)))
            {
                if (mtype != SongArchiveMusicType.Unknown)
                {
                    var test = mtype.GetJwKey() + "_";
                    if (file.IndexOf(test, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return mtype;
                    }
                }
            }

            return SongArchiveMusicType.Unknown;
        }

        /// <summary>
        /// Uses the same key-plus-underscore match as GetMusicArchiveType, over the
        /// EpubSongBookType values; a name with no match gives Unknown.
        /// </summary>
        private static EpubSongBookType GetEpubType(string path)
        {
            var file = Path.GetFileName(new Uri(path).LocalPath);

            foreach (EpubSongBookType mtype in Enum.GetValues(typeof(EpubSongBookType)))
            {
                if (mtype != EpubSongBookType.Unknown)
                {
                    var test = mtype.GetJwKey() + "_";
                    if (file.IndexOf(test, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return mtype;
                    }
                }
            }

            return EpubSongBookType.Unknown;
        }

        #endregion
    }
}
