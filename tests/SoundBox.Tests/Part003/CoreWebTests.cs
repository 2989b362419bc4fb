using System;
using System.Linq;
using System.Net;
using System.Threading;
using SoundBox.Core;
using Xunit;

namespace SoundBox.Tests.Part003
{
    /// <summary>
    /// Shares the collection with other tests that change process-wide settings such as environment
    /// variables, so xUnit never runs them in parallel with each other.
    /// </summary>
    [Collection("PROCESS_SETTINGS")]
    public class CoreWebTests
    {
        [Fact]
        public void ExWebClient_DownloadsWithinItsTimeout_AndTimesOutPastIt()
        {
            using var server = new TestHttpServer();
            server.MapText("/fast", "hello");
            // Sleeps 4000 ms, which is under the first 10000 ms timeout but well past the 1000 ms
            // set below.
            server.Map("/slow", ctx => Thread.Sleep(4000));

            using var client = new ExWebClient { TimeoutMillisecs = 10000 };
            Assert.Equal("hello", client.DownloadString(server.BaseUrl + "fast"));
            // The timeout is changed on the same client after a successful call, so it has to
            // apply to later requests.
            client.TimeoutMillisecs = 1000;
            var e = Assert.Throws<WebException>(() => client.DownloadString(server.BaseUrl + "slow"));
            Assert.Equal(WebExceptionStatus.Timeout, e.Status);
        }

        [Fact]
        public void ExWebClient_SendsTheMethodItIsGiven()
        {
            using var server = new TestHttpServer();
            server.MapText("/file", "content");

            using var client = new ExWebClient { Method = "HEAD" };
            client.DownloadString(server.BaseUrl + "file");
            Assert.Equal("HEAD", server.Requests.Single().HttpMethod);
        }

        [Fact]
        public void ExWebClient_RetriesOnlyOnTimeout()
        {
            using var server = new TestHttpServer();
            var calls = 0;
            server.Map("/flaky", ctx =>
            {
                // Interlocked because the listener may run handlers on different threads. The
                // first call stalls 8000 ms, past the 3000 ms timeout, and the second answers at
                // once.
                if (Interlocked.Increment(ref calls) == 1)
                    Thread.Sleep(8000);
                var body = System.Text.Encoding.UTF8.GetBytes("second");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
            });

            using var client = new ExWebClient { TimeoutMillisecs = 3000 };
            Assert.Equal("second", client.DownloadString(server.BaseUrl + "flaky", 3));
            // One timed-out attempt and one success; the third allowed attempt is never used.
            Assert.Equal(2, calls);

            // A 404 is not a timeout: no retry.
            Assert.Throws<WebException>(() => client.DownloadString(server.BaseUrl + "missing", 3));
            // Exactly one request, even though 3 attempts were allowed.
            Assert.Single(server.Requests, r => r.Url.AbsolutePath == "/missing");
        }

        [Fact]
        public void XDocLoadWithUserAgent_TakesTheMirrorThatLoads_AndSendsTheUserAgent()
        {
            using var server = new TestHttpServer();
            server.MapText("/good.xml", "<songs count=\"3\" />");

            // dead.xml is not mapped, so the first mirror fails and the second supplies the
            // document.
            var doc = WebLoad.XDocLoadWithUserAgent(server.BaseUrl + "dead.xml", server.BaseUrl + "good.xml");

            Assert.Equal("3", doc.Root.Attribute("count").Value);
            // Every request, including the failed one, must carry the user agent.
            Assert.All(server.Requests, r => Assert.Equal(WebLoad.GetUserAgentString(), r.UserAgent));
        }

        [Fact]
        public void XDocLoadWithUserAgent_FailsWhenNoMirrorLoads()
        {
            using var server = new TestHttpServer();
            var e = Assert.Throws<Exception>(() =>
                WebLoad.XDocLoadWithUserAgent(server.BaseUrl + "a.xml", server.BaseUrl + "b.xml"));
            // The message names the first mirror, not the last one tried.
            Assert.Equal("Failed to access url: " + server.BaseUrl + "a.xml", e.Message);
        }

        [Fact]
        public void StaticWebDataFiles_GivesTwoMirrorsOfEachDataFile_OnTheSetHosts()
        {
            // Saved so the finally block can restore them for later tests in the collection.
            var saved = (Environment.GetEnvironmentVariable("SOUNDBOX_CV8_HOME"), Environment.GetEnvironmentVariable("SOUNDBOX_AZURE_BLOB_HOME"));
            // Port 1 is never contacted; the properties only build URL strings from these hosts.
            Environment.SetEnvironmentVariable("SOUNDBOX_CV8_HOME", "http://127.0.0.1:1/one/");
            Environment.SetEnvironmentVariable("SOUNDBOX_AZURE_BLOB_HOME", "http://127.0.0.1:1/two/");
            try
            {
                Assert.Equal("http://127.0.0.1:1/one/ver_1.xml", StaticWebDataFiles.VersionUrl1);
                Assert.Equal("http://127.0.0.1:1/two/ver_1.xml", StaticWebDataFiles.VersionUrl2);
                Assert.Equal("http://127.0.0.1:1/one/song_sources_5.xml", StaticWebDataFiles.OldSongSourcesUrl1);
                Assert.Equal("http://127.0.0.1:1/two/song_sources_5.xml", StaticWebDataFiles.OldSongSourcesUrl2);
                Assert.Equal("http://127.0.0.1:1/one/language_codes_1.xml", StaticWebDataFiles.LanguageCodesUrl1);
                Assert.Equal("http://127.0.0.1:1/two/language_codes_1.xml", StaticWebDataFiles.LanguageCodesUrl2);
                Assert.Equal("http://127.0.0.1:1/one/curation_control_1.xml", StaticWebDataFiles.CurationControlUrl1);
                Assert.Equal("http://127.0.0.1:1/two/curation_control_1.xml", StaticWebDataFiles.CurationControlUrl2);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SOUNDBOX_CV8_HOME", saved.Item1);
                Environment.SetEnvironmentVariable("SOUNDBOX_AZURE_BLOB_HOME", saved.Item2);
            }
        }

        [Fact]
        public void LocalIpAddress_GivesThisMachinesIPv4Address_ThroughTheSetting()
        {
            Assert.Equal("127.0.0.1", LocalIpAddress.GetLocalIp4Address());
        }
    }
}
