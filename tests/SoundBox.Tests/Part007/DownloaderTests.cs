/*
 * Runs an HttpListener on a free loopback port and serves it from a background thread that records
 * each request path. The tests then drive Downloader against it and check the order of its events
 * and the files it writes. They also cover cancelling mid-transfer, skipping files already on
 * disk, and stopping the queue when ShouldContinue refuses. Downloader's static naming helpers and
 * the XML deserialization of the Meetings feed are checked as well. Dispose releases any stalled
 * response, closes the listener, and deletes the download folder.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using SoundBox.MediaJuice.Download;
using SoundBox.MediaJuice.Models;
using Xunit;

namespace SoundBox.Tests.Part007
{
    public class DownloaderTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// The folder is not created up front; Downloader creates the media subfolder when it
        /// writes, which is why Dispose checks for it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "sbox007_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The queue is concurrent because the serve thread adds to it while the test thread reads
        /// it.
        /// </summary>
        private readonly ConcurrentQueue<string> _requests = new ConcurrentQueue<string>();
        /// <summary>
        /// The event keeps a "/slow/" response open until Dispose sets it.
        /// </summary>
        private readonly ManualResetEventSlim _releaseSlow = new ManualResetEventSlim();
        private readonly string _base;

        public DownloaderTests()
        {
            // Binding port 0 lets the system choose a free port, which is then released so
            // HttpListener can claim it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _base = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(_base);
            _listener.Start();
            // A background thread does not keep the process alive if the listener never closes.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        // "/x.bin" answers "content of x.bin"; "/slow/…" sends 10 of 1000 bytes and then stalls
        // until the test ends.
        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                // GetContext throws once Dispose closes the listener, and returning then ends the
                // thread.
                try { ctx = _listener.GetContext(); } catch { return; }
                string path = ctx.Request.Url.AbsolutePath;
                _requests.Enqueue(path);
                var resp = ctx.Response;
                // With KeepAlive off, each request arrives on its own connection.
                resp.KeepAlive = false;
                try
                {
                    byte[] body = Encoding.ASCII.GetBytes("content of " + Path.GetFileName(path));
                    if (path.StartsWith("/slow/"))
                    {
                        // A declared length of 1000 with only 10 bytes sent leaves the client
                        // waiting for the rest of the body.
                        resp.ContentLength64 = 1000;
                        resp.OutputStream.Write(new byte[10], 0, 10);
                        resp.OutputStream.Flush();
                        // The wait ends when Dispose sets the event or after 10 seconds; the
                        // response is then aborted rather than completed.
                        _releaseSlow.Wait(10000);
                        resp.Abort();
                        // The aborted response must not be closed, so the rest of the loop body is
                        // skipped.
                        continue;
                    }
                    resp.ContentLength64 = body.Length;
                    resp.OutputStream.Write(body, 0, body.Length);
                    resp.Close();
                }
                catch (Exception)
                {
                    // Any failure while writing, such as a client that has gone away, drops the
                    // connection.
                    resp.Abort();
                }
            }
        }

        public void Dispose()
        {
            // The event is set before the listener closes, so a serve call stalled on a slow
            // response can finish.
            _releaseSlow.Set();
            _listener.Close();
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        private string Local(string name)
        {
            return Path.Combine(_folder, "media", name);
        }

        [Fact]
        public void TwoFilesAreDownloadedWithTheirEventsInOrder()
        {
            var events = new List<string>();
            using (var downloader = new Downloader())
            {
                downloader.FileDownloadStart += (s, e) => events.Add("start " + Path.GetFileName(e.LocalPath));
                // ErrorCondition is false for a successful file.
                downloader.FileDownloaded += (s, e) => events.Add("done " + Path.GetFileName(e.LocalPath) + " " + e.ErrorCondition);
                downloader.AllDownloaded += (s, e) => events.Add("all");
                downloader.Add(_base + "a.bin", Local("a.bin"));
                downloader.Add(new UriAndLocalPath { Uri = _base + "b.bin", LocalPath = Local("b.bin") });
                // Download blocks until the queue is done, so the event list is complete when it
                // returns.
                downloader.Download();
            }

            // Files are fetched one after another, each with its own start and done, and "all"
            // comes last.
            Assert.Equal(new[] { "start a.bin", "done a.bin False", "start b.bin", "done b.bin False", "all" }, events);
            Assert.Equal("content of a.bin", File.ReadAllText(Local("a.bin")));
            Assert.Equal("content of b.bin", File.ReadAllText(Local("b.bin")));
            // No *.sboxtmp files are left behind once the downloads succeed.
            Assert.Empty(Directory.GetFiles(Path.Combine(_folder, "media"), "*.sboxtmp"));
        }

        [Fact]
        public void DownloadReturnsOnAThreadWithASynchronizationContext()
        {
            var thread = new Thread(() =>
            {
                // Like a UI thread blocked in Download: what is posted to it never runs.
                SynchronizationContext.SetSynchronizationContext(new HeldContext());
                using (var downloader = new Downloader())
                {
                    downloader.Add(_base + "a.bin", Local("a.bin"));
                    downloader.Download();
                }
            }) { IsBackground = true };
            thread.Start();

            // If Download waited on work posted to the context, the post would be dropped, the
            // thread would hang, and Join would fail after 10 seconds.
            Assert.True(thread.Join(10000));
            Assert.Equal("content of a.bin", File.ReadAllText(Local("a.bin")));
        }

        /// <summary>
        /// The context discards every posted callback.
        /// </summary>
        private sealed class HeldContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { }
        }

        [Fact]
        public void CancelledDownloadLeavesNoFileAndStopsTheQueue()
        {
            bool all = false;
            using (var downloader = new Downloader())
            {
                // FileDownloading fires while the slow body is still pending, so Cancel lands
                // mid-transfer.
                downloader.FileDownloading += (s, e) => downloader.Cancel();
                downloader.AllDownloaded += (s, e) => all = true;
                downloader.Add(_base + "slow/s.bin", Local("s.bin"));
                downloader.Add(_base + "a.bin", Local("a.bin"));
                downloader.Download();
            }

            // The partial *.sboxtmp may stay; it is removed before the next attempt.
            Assert.True(all);
            // The cancelled file is not given its final name.
            Assert.False(File.Exists(Local("s.bin")));
            // Only the slow file was requested: after the cancel, a.bin is never fetched.
            Assert.Equal(new[] { "/slow/s.bin" }, _requests);
        }

        [Fact]
        public void ExistingFileIsNotFetchedAgain()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "media"));
            File.WriteAllText(Local("a.bin"), "kept");
            bool started = false;
            using (var downloader = new Downloader())
            {
                downloader.FileDownloadStart += (s, e) => started = true;
                downloader.Add(_base + "a.bin", Local("a.bin"));
                downloader.Download();
            }

            // A file already on disk raises no FileDownloadStart and sends no request.
            Assert.False(started);
            Assert.Empty(_requests);
            Assert.Equal("kept", File.ReadAllText(Local("a.bin")));
        }

        [Fact]
        public void RefusedVideoStopsTheQueue()
        {
            bool all = false;
            using (var downloader = new Downloader())
            {
                // The handler refuses the video, and the uppercase .MP4 extension is still treated
                // as one.
                downloader.ShouldContinue += (s, e) => e.Continue = false;
                downloader.AllDownloaded += (s, e) => all = true;
                downloader.Add(_base + "a.bin", Local("a.bin"));
                downloader.Add(_base + "v.MP4", Local("v.MP4"));
                downloader.Add(_base + "b.bin", Local("b.bin"));
                downloader.Download();
            }

            // AllDownloaded is raised even when the queue stops early.
            Assert.True(all);
            // Only the file before the video was fetched; b.bin, queued after it, was not.
            Assert.Equal(new[] { "/a.bin" }, _requests);
        }

        [Fact]
        public void LocalNamesAreCleanedAndElided()
        {
            // With a null title, the name is taken from the URL.
            Assert.Equal("ab.png", Path.GetFileName(Downloader.GetLocalMediaItemPath("http://h/x/ab.png", null, "f")));
            // With an empty title and no extension in the URL, the name falls back to .jpg.
            Assert.Equal("ab.jpg", Path.GetFileName(Downloader.GetLocalMediaItemPath("http://h/x/ab", "", "f")));
            // The slash in the title "A/B" is removed, and the extension still comes from the URL.
            Assert.Equal("AB.png", Path.GetFileName(Downloader.GetLocalMediaItemPath("http://h/x/ab.png", "A/B", "f")));

            string words = string.Join(" ", new string('w', 50), new string('x', 50), new string('y', 50));
            // The text is 152 characters, so it is cut at the word boundary after the second word
            // (101 characters) and "..." is added.
            Assert.Equal(new string('w', 50) + " " + new string('x', 50) + "...", Downloader.CleanTitle(words));
            // With no spaces, 130 characters are cut to 117 plus "...", 120 in all.
            Assert.Equal(new string('z', 117) + "...", Downloader.CleanTitle(new string('z', 130)));
            // Exactly 120 characters is left unchanged.
            Assert.Equal(new string('z', 120), Downloader.CleanTitle(new string('z', 120)));
            // The slideshow folder uses the 117 kept characters without the "...".
            Assert.Equal(Path.Combine("f", new string('z', 117)), Downloader.GetLocalSlideshowPath(new string('z', 130), "f"));
        }

        [Fact]
        public void FeedIsReadAndMeetingsFound()
        {
            const string xml = "<root language=\"English\" jwLangCode=\"E\"><meetings>"
                + "<meeting date=\"2017-05-01T19:00:00\" name=\"Midweek\"><slideshows>"
                + "<slideshow title=\"Pictures\" shouldRemove=\"false\"><mediaItems>"
                + "<media url=\"http://h/p1.jpg\" title=\"One\" /><media url=\"http://h/v.mp4\" title=\"Two\" />"
                + "</mediaItems></slideshow></slideshows></meeting>"
                + "<meeting date=\"2017-05-06T10:00:00\" name=\"Weekend\" /></meetings></root>";
            var feed = (Meetings)new XmlSerializer(typeof(Meetings)).Deserialize(new StringReader(xml));

            // JwLanguageCode comes from the jwLangCode attribute, not from language.
            Assert.Equal("E", feed.JwLanguageCode);
            Assert.Equal(2, feed.Items.Count);
            Assert.Equal("http://h/v.mp4", feed.Items[0].Slideshows[0].Items[1].Url);
            // The match ignores the time of day (19:00 against 08:00) and the case of the name.
            Assert.True(feed.MeetingExists(new DateTime(2017, 5, 1, 8, 0, 0), "MIDWEEK"));
            // The date matches but the name does not, so the result is false.
            Assert.False(feed.MeetingExists(new DateTime(2017, 5, 1), "Weekend"));
        }
    }
}
