/*
 * Checks internet reachability with a single ICMP ping to a fixed public host. The call blocks for
 * up to about one second.
 */
using System;
using System.Net.NetworkInformation;

namespace SoundBox2014
{
    internal static class InternetConnectivityTester
    {
        private static bool InternalOk(string host)
        {
            bool rc = false;
            try
            {
                using (var ping = new Ping())
                {
                    // A 32-byte zero-filled payload with a one-second timeout.
                    byte[] buffer = new byte[32];
                    int timeout = 1000;
                    PingOptions pingOptions = new PingOptions();
                    PingReply reply = ping.Send(host, timeout, buffer, pingOptions);
                    if (reply != null && reply.Status == IPStatus.Success)
                    {
                        rc = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return rc;
        }

        public static bool Ok()
        {
            return InternalOk("google.com");
        }
    }
}
