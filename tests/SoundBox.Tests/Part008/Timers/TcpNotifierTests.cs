/*
 * Drives TcpNotifier's subscriber list directly. Bad subscriptions are rejected with an error
 * code, a valid one is sent a StartSubscription message over TCP, and unsubscribing removes it.
 * The list is capped, and the oldest subscriber is dropped and told so. TcpListeners on free
 * loopback ports act as subscribers, and ReadOne takes one message from one of them.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using SoundBox.Core;
using SoundBox2014.ClockServer;
using SoundBox2014.EventNotifications;
using Xunit;

namespace SoundBox.Tests.Part008.Timers
{
    // Notify* and the clock server read ApplicationOptions, whose lyrics group holds WPF colours
    // and can't be built under the test host: these tests run the subscription side, which the
    // API's events/subscribe calls.
    public class TcpNotifierTests
    {
        /// <summary>
        /// Each message arrives on its own connection, which the notifier closes after writing, so
        /// reading until the stream ends yields exactly one JSON object. The 10-second wait turns a
        /// message that never comes into a failure instead of a hang.
        /// </summary>
        private static async Task<JObject> ReadOne(TcpListener listener)
        {
            using (var client = await listener.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10)))
            using (var stream = client.GetStream())
            {
                var buffer = new byte[4096];
                var text = new StringBuilder();
                int n;
                while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    text.Append(Encoding.ASCII.GetString(buffer, 0, n));
                }
                return JObject.Parse(text.ToString());
            }
        }

        [Fact]
        public async Task SubscriberIsToldOfItsSubscriptionBySoundBox()
        {
            var notifier = new TcpNotifier();
            notifier.Start();
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                var bad = new EventSubscriptionData { Address = "not an address", Port = port };
                notifier.Subscribe(bad);
                // An address that can't be resolved sets SubscriptionAddressNotFound on the data
                // passed in, rather than throwing.
                Assert.Equal(ClockServerErrorCode.SubscriptionAddressNotFound, bad.ErrorCode);
                var noPort = new EventSubscriptionData { Address = "127.0.0.1", Port = 0 };
                notifier.Subscribe(noPort);
                Assert.Equal(ClockServerErrorCode.SubscriptionPortNotSpecified, noPort.ErrorCode);
                // Neither rejected subscription was added.
                Assert.Equal(0, notifier.SubscriberCount);

                // As the API's events/subscribe does.
                notifier.Subscribe(new EventSubscriptionData { Address = "127.0.0.1", Port = port });
                // The start message goes to the given endpoint and carries the event name, this
                // machine's IPv4 address as server, and a parseable time stamp.
                notifier.NotifySubscriptionStart(new IPEndPoint(IPAddress.Loopback, port));
                var message = await ReadOne(listener);
                Assert.Equal("StartSubscription", (string)message["event"]);
                Assert.Equal(LocalIpAddress.GetLocalIp4Address(), (string)message["server"]);
                Assert.True(DateTime.TryParse((string)message["stamp"], out _));

                // A new data object with the same address and port is enough to remove the
                // subscription.
                notifier.Unsubscribe(new EventSubscriptionData { Address = "127.0.0.1", Port = port });
                Assert.Equal(0, notifier.SubscriberCount);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public async Task TheOldestSubscriberIsDroppedAtTheLimit()
        {
            var notifier = new TcpNotifier();
            notifier.Start();
            var oldest = new TcpListener(IPAddress.Loopback, 0);
            oldest.Start();
            try
            {
                notifier.Subscribe(new EventSubscriptionData { Address = "127.0.0.1", Port = ((IPEndPoint)oldest.LocalEndpoint).Port });
                // Twenty-five more subscriptions, to ports on another loopback address, make 26 in
                // all. The 2 ms pause spaces them in time, so the first is clearly the oldest.
                for (int port = 1; port <= 25; port++)
                {
                    Thread.Sleep(2);
                    notifier.Subscribe(new EventSubscriptionData { Address = "127.0.0.2", Port = port });
                }

                // The count stays at 25, so the 26th subscription pushed out the oldest, which is
                // sent DropSubscription at its listening port.
                Assert.Equal(25, notifier.SubscriberCount);
                Assert.Equal("DropSubscription", (string)(await ReadOne(oldest))["event"]);
            }
            finally
            {
                oldest.Stop();
            }
        }
    }
}
