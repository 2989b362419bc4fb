/*
 * Pairs an IP endpoint with an event notification whose event type, stamp and server fields
 * serialise to JSON under the keys event, stamp and server.
 */
using Newtonsoft.Json;
using System.Net;
using System.Net.Sockets;

namespace SoundBox2014.EventNotifications
{
    #region remote timer notification

    class SbEndPointAndNotification
    {
        public IPEndPoint EndPoint { get; set; }
        public SbEventNotification Notification { get; set; }
    }

    public class SbEventNotification
    {
        [JsonProperty(PropertyName = "event")]
        public string EventType { get; set; }

        [JsonProperty(PropertyName = "stamp")]
        public string Stamp { get; set; }

        [JsonProperty(PropertyName = "server")]
        public string Server { get; set; }

        /// <summary>
        /// Uses default Json.NET settings, so a null property is written as null rather than left
        /// out.
        /// </summary>
        public string AsText()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
    #endregion
}
