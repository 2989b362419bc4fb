using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using log4net;

namespace SoundBox.BibleTexts.Models
{
    /// <summary>
    /// The Bible EPUB of each language, kept in a local folder as nwt_CODE.epub. A missing one is
    /// looked up through the media-links API by its JW language code and downloaded first.
    /// </summary>
    public class BibleEpubStore
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The store under the user's local application data, shared by the program.
        /// </summary>
        public static readonly BibleEpubStore Shared = new BibleEpubStore(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SoundBox", "BibleTexts"));

        private readonly Dictionary<string, Bible> _bibles = new Dictionary<string, Bible>();

        public string LocalFolder { get; }

        public BibleEpubStore(string localFolder)
        {
            LocalFolder = localFolder;
        }

        /// <summary>
        /// The Bible of a JW language code, read once per store.
        /// </summary>
        public Bible GetBible(string jwLanguageCode)
        {
            if (string.IsNullOrEmpty(jwLanguageCode))
                throw new InvalidOperationException("No language chosen for the Bible text");

            lock (_bibles)
            {
                if (!_bibles.TryGetValue(jwLanguageCode, out var bible))
                {
                    var path = Path.Combine(LocalFolder, $"nwt_{jwLanguageCode}.epub");
                    if (!File.Exists(path))
                        Download(jwLanguageCode, path);
                    bible = Bible.Load(path);
                    _bibles[jwLanguageCode] = bible;
                }
                return bible;
            }
        }

        /// <summary>
        /// SOUNDBOX_MEDIA_LINKS_API points the lookup at another host (this machine in tests).
        /// </summary>
        private static string GetApiUrl(string jwLanguageCode)
        {
            var api = Environment.GetEnvironmentVariable("SOUNDBOX_MEDIA_LINKS_API") ?? "https://www.jw.org/apps/GETPUBMEDIALINKS";
            return $"{api}?output=json&pub=nwt&fileformat=EPUB&alllangs=0&langwritten={jwLanguageCode}";
        }

        private static void Download(string jwLanguageCode, string path)
        {
            using (var client = new HttpClient())
            {
                // The API answers 404 when it holds no such file.
                var reply = client.GetAsync(GetApiUrl(jwLanguageCode)).GetAwaiter().GetResult();
                var response = reply.StatusCode == HttpStatusCode.NotFound
                    ? string.Empty
                    : reply.EnsureSuccessStatusCode().Content.ReadAsStringAsync().GetAwaiter().GetResult();

                // Like the song book lookups, the reply is searched as text for the file name and
                // the URL taken from the "http" before it.
                var fileName = Path.GetFileName(path);
                var indexOfFile = response.IndexOf(fileName, StringComparison.OrdinalIgnoreCase);
                var indexOfUrl = indexOfFile < 0 ? -1 : response.LastIndexOf("http", indexOfFile, StringComparison.OrdinalIgnoreCase);
                if (indexOfUrl < 0)
                    throw new InvalidOperationException($"No Bible EPUB is offered for language {jwLanguageCode}");

                var url = response.Substring(indexOfUrl, indexOfFile - indexOfUrl + fileName.Length).Replace("\\", "");
                _log.InfoFormat("Downloading {0}", url);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                var tempPath = path + ".tmp";
                File.WriteAllBytes(tempPath, client.GetByteArrayAsync(url).GetAwaiter().GetResult());
                File.Move(tempPath, path, true);
            }
        }
    }
}
