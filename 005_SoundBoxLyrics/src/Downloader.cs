/*
 * Downloads each listed book with one web client whose user-agent header is set once, at
 * construction. Each book is saved in the given folder under the last segment of its URI path, for
 * example /x/book.epub to book.epub, and a file of that name already there is overwritten.
 * Downloads run one after another, and a failed download throws, which ends the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using SoundBox.Core;
using SoundBox2014.SongLyrics;

namespace SoundBox.Lyrics
{
    internal sealed class Downloader : IDisposable
    {
        private readonly WebClient _webClient;

        public Downloader()
        {
            _webClient = new WebClient();
            _webClient.Headers.Add("user-agent", WebLoad.GetUserAgentString());
        }

        public IEnumerable<LocalEpubInfo> DownloadEpubs(IEnumerable<RemoteEpubInfo> downloadAddresses, string localFolder)
        {
            var retval = new List<LocalEpubInfo>();
            foreach (var epub in downloadAddresses)
            {
                var epubFile = Path.GetFileName(epub.Uri.AbsolutePath);
                var downloadTo = Path.Combine(localFolder, epubFile);
                _webClient.DownloadFile(epub.Uri, downloadTo);
                var epubInfo = new LocalEpubInfo { Path = downloadTo, Culture = epub.Culture, Style = epub.Style };
                retval.Add(epubInfo);
            }
            return retval;
        }

        public void Dispose()
        {
            _webClient.Dispose();
        }
    }
}
