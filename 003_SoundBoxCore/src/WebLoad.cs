/*
 * Downloads text or XML over HTTP with a fixed user-agent header, using ExWebClient.
 * XDocLoadWithUserAgent fetches a single URL directly, or, given several mirrors, requests them in
 * parallel and keeps the first document parsed.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using SoundBox.Core;

namespace SoundBox.Core
{
    public static class WebLoad
    {
        /// <summary>
        /// Actually uses a custom web client and also sets user agent
        /// </summary>
        public static string LoadWithUserAgent(string url)
        {
            using (var webClient = new ExWebClient())
            {
                webClient.Encoding = Encoding.UTF8;
                webClient.Headers.Add("user-agent", GetUserAgentString());
                // Uses the 15-second default timeout and a single attempt, so any WebException
                // reaches the caller.
                return webClient.DownloadString(url);
            }
        }

        // gets an XDoc.
        // in the event that multiple urls we simply race on them
        public static XDocument XDocLoadWithUserAgent(params string[] urls)
        {
            // A single URL skips the race, so its own exception reaches the caller instead of the
            // generic one below; an empty array ends in an index exception at urls[0].
            if (urls.Length == 1)
            {
                return InternalXDocLoadWithUserAgent(urls[0]);
            }
           
            XDocument result = null;
            object locker = new object();

            Parallel.ForEach(urls, (url, state) =>
                {
                    // Each mirror's failure is swallowed so one bad host cannot end the race.
                    try
                    {
                        var doc = InternalXDocLoadWithUserAgent(url);
                        // The unlocked check skips the lock once a winner exists; the recheck
                        // inside the lock keeps a later finisher from replacing it.
                        if (result == null && doc != null)
                        {
                            lock (locker)
                            {
                                if (result == null)
                                {
                                    result = doc;
                                    // Break stops later iterations from starting, though
                                    // earlier-indexed and already running ones may still finish;
                                    // their documents are ignored.
                                    state.Break();
                                }
                            }
                        }                            
                    }
                    catch (Exception)
                    {  
                    }
                }
            );

            // Reached only when every mirror failed; the message names just the first URL.
            if (result == null)
                throw new Exception("Failed to access url: " + urls[0]);

            return result;
        }

        public static string GetUserAgentString()
        {
            return "SoundBox (+http://downloads.example/app)";
        }

        static XDocument InternalXDocLoadWithUserAgent(string url)
        {
            using (var webClient = new ExWebClient())
            {
                // Shorter than the 15-second default, bounding how long one mirror can hold up the
                // race.
                webClient.TimeoutMillisecs = 8000;
                webClient.Encoding = Encoding.UTF8;
                webClient.Headers.Add("user-agent", GetUserAgentString());

                var contentString = webClient.DownloadString(url);
                // A parse error throws here, which the race treats like a failed download.
                return XDocument.Load(new MemoryStream(Encoding.UTF8.GetBytes(contentString)));
            }
        }
    }
}
