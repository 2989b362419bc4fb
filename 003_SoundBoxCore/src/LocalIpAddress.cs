/*
 * Finds this machine's IPv4 address from the local end of a UDP socket aimed at a probe address,
 * and caches the first result for the process. GetLocalIp4Address checks the cache, then rechecks
 * it under a lock, so concurrent first callers compute it only once.
 */
using System;
using System.Net;
using System.Net.Sockets;
using log4net;
using System.Reflection;

namespace SoundBox.Core
{
    public static class LocalIpAddress
    {
        static string _ipAddress;

        public static string GetLocalIp4Address()
        {
            if (_ipAddress == null)
            {
                lock (_ipAddressLocker)
                {
                    if (_ipAddress == null)
                    {
                        _ipAddress = InternalGetLocalIp4Address();
                    }
                }
            }
            return _ipAddress;
        }

        static string InternalGetLocalIp4Address()
        {
            String localIP = String.Empty;
            try
            {
                // Connecting a datagram socket sends no packet; it only binds a local endpoint on
                // the interface the OS would route through to reach the probe address.
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, 0))
                {
                    // SOUNDBOX_IP_PROBE_ADDRESS points the probe at another address (this machine in tests).
                    socket.Connect(Environment.GetEnvironmentVariable("SOUNDBOX_IP_PROBE_ADDRESS") ?? "10.0.2.4", 65530);
                    IPEndPoint endPoint = socket.LocalEndPoint as IPEndPoint;
                    if (endPoint != null)
                    {
                        localIP = endPoint.Address.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged and the empty string is returned, which the caller caches
                // like any other result, so later calls do not probe again.
                _log.Error(e);
            }

            return localIP;
        }

        static readonly ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        static readonly Object _ipAddressLocker = new Object();
    }
}
