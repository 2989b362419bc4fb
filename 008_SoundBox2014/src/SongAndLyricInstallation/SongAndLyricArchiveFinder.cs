/*
 * Finds downloadable song media for the constructor's culture: MP4 videos, MP3 song archives and
 * EPUB lyric books. Archives already present in Cv8SongArchiveDirectory are used first. Otherwise
 * a language code from LanguageCodes is put into a query for the media-links API, and the reply is
 * downloaded as plain text and searched for the expected file name. The URL is then cut out by
 * scanning back to the nearest "http" and removing backslashes. A 404 is silent and other web
 * errors are logged, so failure gives an empty list or null rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using log4net;
using SoundBox.Core;
using SoundBox.Lyrics2017.Timings;
using SoundBox2014.SongAndLyricInstallation.Enums;
using SoundBox2014.SongAndLyricInstallation.Models;

namespace SoundBox2014.SongAndLyricInstallation
{
    internal class SongAndLyricArchiveFinder
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Every language-code lookup and local-directory query in this class uses this culture.
        /// </summary>
        private readonly CultureInfo _cultureInfo;

        public SongAndLyricArchiveFinder(CultureInfo cultureInfo)
        {
            _cultureInfo = cultureInfo;
        }

        /// <summary>
        /// SOUNDBOX_MEDIA_LINKS_API points the media-links API at another host (a local server in tests).
        /// </summary>
        private static string ApiHome =>
            Environment.GetEnvironmentVariable("SOUNDBOX_MEDIA_LINKS_API") ?? "https://www.jw.org/apps/GETPUBMEDIALINKS";

        /// <summary>
        /// Builds the MP4 query: the pub parameter comes from the music type's GetJwKey(), and
        /// alllangs=0 limits the reply to the one written language given.
        /// </summary>
        private string GetApiUrlForMP4s(SongArchiveMusicType musicType, string jwLanguageCode)
        {
            return
                $"{ApiHome}?output=json&pub={musicType.GetJwKey()}&fileformat=MP4&alllangs=0&langwritten={jwLanguageCode}";
        }

        /// <summary>
        /// Same query as for MP4s, with only the file format changed to MP3.
        /// </summary>
        private string GetApiUrlForMP3s(SongArchiveMusicType musicType, string jwLanguageCode)
        {
            return
                $"{ApiHome}?output=json&pub={musicType.GetJwKey()}&fileformat=MP3&alllangs=0&langwritten={jwLanguageCode}";
        }

        /// <summary>
        /// The EPUB query uses a fixed pub value and does not depend on any music type.
        /// </summary>
        private string GetApiUrlForEpubs(string jwLanguageCode)
        {
            return
                $"{ApiHome}?output=json&pub=sjj&fileformat=EPUB&alllangs=0&langwritten={jwLanguageCode}";
        }

        /// <summary>
        /// Only the file name searched for is changed; GetMp4Songs still sends the untransformed
        /// code in the API query.
        /// </summary>
        private string TransformLanguageCodeForMP4s(string jwLangCode)
        {
            if (jwLangCode == "TPO")
                jwLangCode = "T";

            return jwLangCode;
        }

        /// <summary>
        /// The mapping applies only to New2017 archives; every other music type keeps the code as
        /// given.
        /// </summary>
        private string TransformLanguageCodeForMP3Archives(SongArchiveMusicType musicType, string jwCode)
        {
            if (musicType == SongArchiveMusicType.New2017)
            {
                if (jwCode == "TPO")
                    return "T";
            }
            return jwCode;
        }

        private string TransformLanguageCodeFor2017Epub(string jwLangCode)
        {
            if (jwLangCode == "TPO")
                jwLangCode = "T";

            return jwLangCode;
        }

        /// <summary>
        /// Returns an empty list when the culture has no code, when nothing matches, or when the
        /// download fails with a WebException.
        /// </summary>
        public IEnumerable<Mp4Song> GetMp4Songs()
        {
            List<Mp4Song> mp4s = new List<Mp4Song>();

            string jwCode = LanguageCodes.GetJwCode(_cultureInfo);
            
            if (!string.IsNullOrEmpty(jwCode))
            {
                string apiUrl = GetApiUrlForMP4s(SongArchiveMusicType.New2017, jwCode);

                using (WebClient wc = new WebClient())
                {
                    wc.Encoding = System.Text.Encoding.UTF8;
                    wc.Headers.Add("user-agent", SoundBox.Core.WebLoad.GetUserAgentString());

                    try
                    {
                        // A blocking call: the whole JSON reply is held as one string and searched
                        // as text, not parsed.
                        string apiResponse = wc.DownloadString(apiUrl);
                        
                        // check for all possible mp4s. None should be more than 300
                        for (int i = 1; i < 300; i++)
                        {
                            // The number is zero-padded to three digits, so i = 7 gives
                            // "<key>_<code>_007_r720P.mp4"; only the r720P variant is looked for.
                            string mp4Id =
                                $"{SongArchiveMusicType.New2017.GetJwKey()}_{TransformLanguageCodeForMP4s(jwCode)}_{i:D3}_r720P.mp4";
                            // The case-insensitive search finds only the first occurrence of each
                            // id.
                            int indexOfMp4Id = apiResponse.IndexOf(mp4Id, StringComparison.OrdinalIgnoreCase);

                            if (indexOfMp4Id >= 0)
                            {
                                // we need to check a range including the URL
                                int indexOfUrlStart = apiResponse.LastIndexOf("http", indexOfMp4Id, StringComparison.OrdinalIgnoreCase);

                                if (indexOfUrlStart >= 0)
                                {
                                    // Example: "http" at index 100 and the id at index 160 with an
                                    // id 30 characters long gives 60 + 30 = 90, so the substring
                                    // ends exactly at the end of the id.
                                    int urlLength = (indexOfMp4Id - indexOfUrlStart) + mp4Id.Length;
                                    // Removing backslashes undoes JSON escaping such as "\/"
                                    // inside the URL.
                                    string mp4Url = apiResponse.Substring(indexOfUrlStart, urlLength).Replace("\\", "");

                                    mp4s.Add(new Mp4Song { Url = new Uri(mp4Url) });
                                }
                            }
                        }
                    }
                    catch (WebException ex)
                    {
                        // A WebException with no response gives a null status, which is not
                        // NotFound, so it is logged; only a 404 is ignored.
                        if ((ex.Response as HttpWebResponse)?.StatusCode != HttpStatusCode.NotFound)
                            _log.Error(ex);
                    }
                }
            }

            return mp4s;
        }

        /// <summary>
        /// Local archives of the three older types are returned as they are; the API is asked only
        /// when none of them is found locally.
        /// </summary>
        public IEnumerable<Mp3SongArchive> GetOldSongBookMp3Archives()
        {
            // try to get local one first
            List<Mp3SongArchive> archives = new List<Mp3SongArchive>();
            archives.AddRange(Cv8SongArchiveDirectory.GetSongBookMp3Archives(_cultureInfo, new[] { SongArchiveMusicType.New, SongArchiveMusicType.Orchestral, SongArchiveMusicType.Piano }));

            // The two tasks below add to the same list at the same time, so each add is done under
            // this lock.
            object locker = new object();

            if (!archives.Any())
            {
                Mp3SongArchive orchestralSongArchive = null;

                // The orchestral and new-song lookups run in parallel because each one is a
                // separate blocking HTTP request.
                Task orchestralTask = Task.Run(() =>
                {
                    // try orchestral
                    orchestralSongArchive = InternalGetSongBookMusicArchiveFromApi(SongArchiveMusicType.Orchestral);

                    if (orchestralSongArchive != null)
                    {
                        lock (locker)
                        {
                            archives.Add(orchestralSongArchive);
                        }
                    }
                });

                Task newSongsTask = Task.Run(() =>
                {
                    // try new sing
                    Mp3SongArchive newSingArchive = InternalGetSongBookMusicArchiveFromApi(SongArchiveMusicType.New);

                    if (newSingArchive != null)
                    {
                        lock (locker)
                        {
                            archives.Add(newSingArchive);
                        }
                    }
                });


                // The orchestral result is read only after this wait, so both tasks have already
                // written their results.
                Task.WhenAll(orchestralTask, newSongsTask).Wait();

                // only add piano archive if the orchestral one isn't there
                if (orchestralSongArchive == null)
                {
                    // Piano is a fallback for a missing orchestral archive. The result can be New
                    // with Orchestral, New with Piano, one of them alone, or empty.
                    Mp3SongArchive pianoArchive = InternalGetSongBookMusicArchiveFromApi(SongArchiveMusicType.Piano);

                    if (pianoArchive != null)
                    {
                        // No lock is needed here because both tasks have already finished.
                        archives.Add(pianoArchive);
                    }
                }
            }

            return archives;
        }

        /// <summary>
        /// Returns null when there is no local archive and the API gives no match or fails.
        /// </summary>
        public Mp3SongArchive Get2017SongBookMp3Archive()
        {
            Mp3SongArchive archive;

            // try to get local one first
            Mp3SongArchive[] localArchives = Cv8SongArchiveDirectory.GetSongBookMp3Archives(_cultureInfo, new[] { SongArchiveMusicType.New2017 }).ToArray();

            if (localArchives.Any())
            {
                // return the first and only one
                archive = localArchives.First();
            }
            else
            {
                // go to api to check
                archive = InternalGetSongBookMusicArchiveFromApi(SongArchiveMusicType.New2017);
            }

            return archive;
        }

        /// <summary>
        /// Looks for "&lt;key&gt;_&lt;code&gt;.mp3.zip" in the reply. Returns null when the culture
        /// has no code, the name is not found, no "http" comes before it, or a WebException occurs.
        /// </summary>
        private Mp3SongArchive InternalGetSongBookMusicArchiveFromApi(SongArchiveMusicType musicType)
        {
            Mp3SongArchive archive = null;

            string jwCode = LanguageCodes.GetJwCode(_cultureInfo);

            if (!string.IsNullOrEmpty(jwCode))
            {
                string apiUrl = GetApiUrlForMP3s(musicType, jwCode);

                using (WebClient wc = new WebClient())
                {
                    wc.Encoding = System.Text.Encoding.UTF8;
                    wc.Headers.Add("user-agent", SoundBox.Core.WebLoad.GetUserAgentString());

                    try
                    {
                        string apiResponse = wc.DownloadString(apiUrl);

                        string archiveWeWant =
                            $"{musicType.GetJwKey()}_{TransformLanguageCodeForMP3Archives(musicType, jwCode)}.mp3.zip";
                        int indexOfArchiveId = apiResponse.IndexOf(archiveWeWant, StringComparison.OrdinalIgnoreCase);

                        if (indexOfArchiveId >= 0)
                        {
                            // we need to check a range including the URL
                            int indexOfUrlStart = apiResponse.LastIndexOf("http", indexOfArchiveId, StringComparison.OrdinalIgnoreCase);

                            if (indexOfUrlStart >= 0)
                            {
                                // Same span calculation as for the MP4s: from the start of "http"
                                // up to the end of the archive name.
                                int urlLength = (indexOfArchiveId - indexOfUrlStart) + archiveWeWant.Length;
                                string url = apiResponse.Substring(indexOfUrlStart, urlLength).Replace("\\", "");

                                archive = new Mp3SongArchive
                                {
                                    Url = new Uri(url),
                                    MusicArchiveType = musicType
                                };
                            }
                        }
                    }
                    catch (WebException ex)
                    {
                        if ((ex.Response as HttpWebResponse)?.StatusCode != HttpStatusCode.NotFound)
                            _log.Error(ex);
                    }
                }
            }

            return archive;
        }

        /// <summary>
        /// The old and new EPUBs come from the local directory only; there is no API lookup for
        /// them.
        /// </summary>
        public IEnumerable<EpubSongBook> GetOldSongBookLyricEpubs()
        {
            // only for old and new
            return Cv8SongArchiveDirectory.GetSongBookEpubs(_cultureInfo, new[] { EpubSongBookType.Old, EpubSongBookType.New });
        }

        /// <summary>
        /// Tries a local 2017 EPUB first, then the API, looking for "&lt;key&gt;_&lt;code&gt;.epub"
        /// in the reply.
        /// </summary>
        public EpubSongBook Get2017SongBookLyricEpub()
        {
            EpubSongBook epubSongBook = null;

            // try to get local one first
            EpubSongBook[] localEpubSongBooks = Cv8SongArchiveDirectory
                .GetSongBookEpubs(_cultureInfo, new[] { EpubSongBookType.New2017 }).ToArray();

            if (localEpubSongBooks.Any())
            {
                // return the first and only one
                epubSongBook = localEpubSongBooks.First();
            }
            else
            {
                // go to api to check
                string jwCode = LanguageCodes.GetJwCode(_cultureInfo);

                if (!string.IsNullOrEmpty(jwCode))
                {
                    string apiUrl = GetApiUrlForEpubs(jwCode);

                    using (WebClient wc = new WebClient())
                    {
                        wc.Encoding = System.Text.Encoding.UTF8;
                        wc.Headers.Add("user-agent", SoundBox.Core.WebLoad.GetUserAgentString());

                        try
                        {
                            string apiResponse = wc.DownloadString(apiUrl);

                            string epubWeWant =
                                $"{EpubSongBookType.New2017.GetJwKey()}_{TransformLanguageCodeFor2017Epub(jwCode)}.epub";
                            int indexOfEpubId = apiResponse.IndexOf(epubWeWant, StringComparison.OrdinalIgnoreCase);

                            if (indexOfEpubId >= 0)
                            {
                                // we need to check a range including the URL
                                int indexOfUrlStart = apiResponse.LastIndexOf("http", indexOfEpubId, StringComparison.OrdinalIgnoreCase);

                                if (indexOfUrlStart >= 0)
                                {
                                    int urlLength = (indexOfEpubId - indexOfUrlStart) + epubWeWant.Length;
                                    string url = apiResponse.Substring(indexOfUrlStart, urlLength).Replace("\\", "");

                                    // A URL that was found is still dropped, leaving null, unless
                                    // lyric timings exist for the untransformed language code.
                                    if (TimingsAvailableFor2017Songbook(jwCode))
                                    {
                                        epubSongBook = new EpubSongBook
                                        {
                                            Url = new Uri(url),
                                            SongBookType = EpubSongBookType.New2017
                                        };
                                    }
                                }
                            }
                        }
                        catch (WebException ex)
                        {
                            if ((ex.Response as HttpWebResponse)?.StatusCode != HttpStatusCode.NotFound)
                                _log.Error(ex);
                        }
                    }
                }
            }

            return epubSongBook;
        }

        /// <summary>
        /// Asks a Lyric2017Timings built for the language code whether timings exist for it.
        /// </summary>
        private bool TimingsAvailableFor2017Songbook(string jwLangCode)
        {
            Lyric2017Timings timingsManager = new Lyric2017Timings(jwLangCode);
            return timingsManager.TimingsExist();
        }
    }
}
