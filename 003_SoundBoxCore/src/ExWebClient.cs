/*
 * Extends WebClient so every request gets a settable timeout and an optional HTTP method, and adds
 * a string download that retries only after timeouts.
 */
using System;
using System.Net;

namespace SoundBox.Core
{
    public class ExWebClient : WebClient
    {
        public string Method { get; set; }
        public int TimeoutMillisecs { get; set; }

        public ExWebClient()
        {
            // The default is 15 seconds; callers may change it before downloading.
            TimeoutMillisecs = 15000;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);

            if (request != null)
            {
                // set to timeout faster
                request.Timeout = TimeoutMillisecs;

                // A null or empty Method leaves the verb the base client chose.
                if (!string.IsNullOrEmpty(Method))
                {
                    request.Method = Method;
                }
            }

            return request;
        }

        public string DownloadString(string address, int numAttempts)
        {
            for (var attemptNum = 0; attemptNum < numAttempts; attemptNum++)
            {
                try
                {
                    return DownloadString(address);
                }
                catch (WebException e)
                {
                    // Any other failure, or a timeout on the last attempt, is rethrown; with
                    // numAttempts of 3, timeouts on attempts 0 and 1 retry and a third timeout
                    // reaches the caller.
                    if (e.Status != WebExceptionStatus.Timeout || attemptNum >= numAttempts-1)
                        throw;
                }
            }

            // Reached only when numAttempts is zero or less, since with any positive count the
            // last pass either returns or throws.
            return null;
        }
    }
}
