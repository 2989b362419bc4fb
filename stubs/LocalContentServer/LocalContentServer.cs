// Stands in for the outside web hosts the program downloads from: the data-file mirrors
// (SOUNDBOX_CV8_HOME, SOUNDBOX_AZURE_BLOB_HOME), the song archives, videos and EPUBs, and the jw.org
// media-links API (SOUNDBOX_MEDIA_LINKS_API). It serves the files of one folder and answers the API
// from the files that folder holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace LocalContentServer
{
    /// <summary>
    /// An HTTP server on 127.0.0.1 that serves a folder's files (GET and HEAD, with Content-Length and
    /// ETag) and answers ".../GETPUBMEDIALINKS?pub=..&amp;langwritten=..&amp;fileformat=..[&amp;track=..][&amp;alllangs=1]"
    /// with the folder's media files in the API's JSON shape:
    /// { "pub": p, "files": { lang: { FORMAT: [ { title, track, filesize, file: { url, modifiedDatetime } , ... } ] } } }.
    /// A media file is named pub_lang[_track][_anything].ext[.ext]; its formats are its extensions
    /// (sjjm_E.mp3.zip is MP3 and ZIP). A file "name.json" beside it adds its properties to the entry
    /// (title, docid, markers ...). No matching file gives 404, as the API does.
    /// </summary>
    public class LocalContentServer : IDisposable
    {
        public const string MediaLinksApiName = "GETPUBMEDIALINKS";
        private const string SidecarExtension = ".json";

        private readonly string _folder;
        private readonly HttpListener _listener = new HttpListener();

        /// <param name="folder">The folder whose files are served.</param>
        /// <param name="port">The port on 127.0.0.1; 0 picks a free one.</param>
        public LocalContentServer(string folder, int port = 0)
        {
            _folder = Path.GetFullPath(folder);
            Port = port > 0 ? port : GetFreePort();
            _listener.Prefixes.Add(BaseUrl);
        }

        public int Port { get; }

        public string BaseUrl => $"http://127.0.0.1:{Port}/";

        /// <summary>
        /// The value for SOUNDBOX_MEDIA_LINKS_API.
        /// </summary>
        public string MediaLinksApiUrl => BaseUrl + "apps/" + MediaLinksApiName;

        public LocalContentServer Start()
        {
            _listener.Start();
            Task.Run(Listen);
            return this;
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private static int GetFreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var response = context.Response;
            // Closes each connection after one answer, whereas hosts such as Azure Blob Storage
            // keep HTTP/1.1 connections open for further requests.
            response.KeepAlive = false;
            try
            {
                var path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
                if (path.EndsWith(MediaLinksApiName, StringComparison.OrdinalIgnoreCase))
                {
                    var json = GetMediaLinks(context.Request.QueryString);
                    Send(context, json == null ? null : Encoding.UTF8.GetBytes(json), "application/json", null);
                }
                else
                {
                    SendFile(context, path);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }

        private void SendFile(HttpListenerContext context, string relativePath)
        {
            var fullPath = Path.GetFullPath(Path.Combine(_folder, relativePath));
            if (!fullPath.StartsWith(_folder, StringComparison.Ordinal) || !File.Exists(fullPath))
            {
                Send(context, null, null, null);
                return;
            }

            var info = new FileInfo(fullPath);
            var etag = $"\"{info.Length:x}-{info.LastWriteTimeUtc.Ticks:x}\"";
            // Always sends the whole file with status 200 and ignores Range and If-None-Match
            // headers, whereas Azure Blob Storage answers those headers with a partial 206 body or
            // a bodyless 304.
            Send(context, File.ReadAllBytes(fullPath), GetContentType(fullPath), etag);
        }

        private static void Send(HttpListenerContext context, byte[] body, string contentType, string etag)
        {
            var response = context.Response;
            if (body == null)
            {
                response.StatusCode = 404;
                return;
            }

            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            if (etag != null)
            {
                response.Headers[HttpResponseHeader.ETag] = etag;
            }

            if (context.Request.HttpMethod != "HEAD")
            {
                response.OutputStream.Write(body, 0, body.Length);
            }
        }

        /// <summary>
        /// Guesses the type from the file extension, whereas Azure Blob Storage returns the
        /// Content-Type stored with each blob when it was uploaded.
        /// </summary>
        private static string GetContentType(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".xml": return "application/xml";
                case ".json": return "application/json";
                case ".epub": return "application/epub+zip";
                case ".zip": return "application/zip";
                case ".mp3": return "audio/mpeg";
                case ".mp4": return "video/mp4";
                default: return "application/octet-stream";
            }
        }

        /// <summary>
        /// The API's JSON for the query, or null when no file matches.
        /// </summary>
        private string GetMediaLinks(System.Collections.Specialized.NameValueCollection query)
        {
            var pub = query["pub"] ?? string.Empty;
            var lang = query["langwritten"] ?? string.Empty;
            var allLangs = query["alllangs"] == "1";
            var formats = (query["fileformat"] ?? string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(f => f.Trim().ToUpperInvariant()).ToList();
            var track = int.TryParse(query["track"], out var t) ? t : (int?)null;

            var files = new JsonObject();
            var found = false;
            foreach (var path in Directory.EnumerateFiles(_folder, "*", SearchOption.AllDirectories).OrderBy(p => p, StringComparer.Ordinal))
            {
                var name = Path.GetFileName(path);
                if (name.EndsWith(SidecarExtension, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                var segments = name.Split('.');
                var tokens = segments[0].Split('_');
                if (tokens.Length < 2 || !tokens[0].Equals(pub, StringComparison.OrdinalIgnoreCase) ||
                    (!allLangs && !tokens[1].Equals(lang, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                var fileTrack = tokens.Length > 2 && int.TryParse(tokens[2], out var n) ? n : 0;
                var fileFormats = segments.Skip(1).Select(s => s.ToUpperInvariant()).ToList();
                var format = formats.Count == 0 ? fileFormats.FirstOrDefault() : formats.FirstOrDefault(fileFormats.Contains);
                if (format == null || (track.HasValue && track.Value != fileTrack))
                {
                    continue;
                }

                var langFiles = (JsonObject)(files[tokens[1]] ??= new JsonObject());
                var list = (JsonArray)(langFiles[format] ??= new JsonArray());
                list.Add(CreateEntry(path, fileTrack));
                found = true;
            }

            return found ? new JsonObject { ["pub"] = pub, ["files"] = files }.ToJsonString() : null;
        }

        private JsonObject CreateEntry(string path, int track)
        {
            var info = new FileInfo(path);
            var relative = Path.GetRelativePath(_folder, path).Split(Path.DirectorySeparatorChar);
            var entry = new JsonObject
            {
                ["title"] = info.Name.Split('.')[0],
                ["track"] = track,
                ["filesize"] = info.Length,
                ["file"] = new JsonObject
                {
                    ["url"] = BaseUrl + string.Join("/", relative.Select(Uri.EscapeDataString)),
                    ["modifiedDatetime"] = info.LastWriteTimeUtc.ToString("yyyy-MM-dd HH:mm:ss"),
                },
            };

            var sidecar = path + SidecarExtension;
            if (File.Exists(sidecar) && JsonNode.Parse(File.ReadAllText(sidecar)) is JsonObject extra)
            {
                foreach (var property in extra)
                {
                    entry[property.Key] = property.Value?.DeepClone();
                }
            }

            return entry;
        }
    }
}
