/*
 * Answers discovery broadcasts on a fixed UDP port: a long-running background task receives each
 * datagram, logs it, and replies to its sender with the name "SoundBox", a tab and the local IPv4
 * address, but only if the payload is exactly "SoundBox" in ASCII and the UDP option is enabled.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using log4net;
using SoundBox.Core;
using SoundBox2014.AppOptions;

namespace SoundBox2014
{
    public class UdpHandler
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const int PORT = 8095;

        private readonly UdpClient _udpClient;

        public UdpHandler()
        {
            _udpClient = new UdpClient(PORT) {EnableBroadcast = true};
        }

        public void Start()
        {
            Task.Factory.StartNew(() =>
            {
                // The local address is looked up once, when the task starts.
                String ipToSend = LocalIpAddress.GetLocalIp4Address();
                string respStr = "SoundBox\t" + ipToSend;

                while (true)
                {
                    try
                    {
                        IPEndPoint ip = new IPEndPoint(IPAddress.Any, 0);
                        // Receive blocks until a datagram arrives and fills ip with the sender's
                        // endpoint, which the reply goes back to.
                        byte[] bytesRecd = _udpClient.Receive(ref ip);
                        string strRecvd = Encoding.ASCII.GetString(bytesRecd);

                        SoundBoxEventLog.WriteEventLogInfo(string.Format("Received {0} from {1}, sending response", strRecvd, ip.Address));
                        
                        // ASCII uses one byte per character, so the string length equals the byte
                        // count sent.
                        if (strRecvd.Equals("SoundBox") && ApplicationOptions.Instance.RemoteSecurity.EnableUdp)
                            _udpClient.Send(Encoding.ASCII.GetBytes(respStr), respStr.Length, ip);
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged and the loop goes on, so the listener runs for the
                        // life of the process.
                        SoundBoxEventLog.WriteEventLogError(ex.ToString());
                    }
                }
            }, TaskCreationOptions.LongRunning);
        }
    }
}
