/*
 * Sends short event messages over TCP to remote endpoints that have subscribed. Send builds a
 * single notification and queues it once per subscriber in a bounded blocking collection. A single
 * long-running task, started by Start, takes each item and delivers it over its own short-lived
 * TCP connection; until Start runs, queued items are not sent. Subscribers are kept in a
 * concurrent map from endpoint to subscribe time. When 25 are present, the oldest is dropped
 * before a new one is added. A refused connection also removes a subscriber. Events that reach
 * every subscriber's queue are also kept in a rolling list of the last 20, which callers can read.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using log4net;
using SoundBox.Core;
using SoundBox2014.AppOptions;
using SoundBox2014.ClockServer;

namespace SoundBox2014.EventNotifications
{
    public class TcpNotifier
	{
	    private static readonly ILog _log =
			LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
	    private const int MAX_SUBSCRIBERS = 25;
	    /// <summary>
	    /// Applies only to the stream write.
	    /// </summary>
	    private const int SEND_TIMEOUT_MS = 3000;
	    private const int MAX_RECENT_EVENTS = 20;
	    /// <summary>
	    /// Capacity of the dispatch queue. Once 100 items are waiting, TryAdd fails at once instead
	    /// of blocking the caller.
	    /// </summary>
	    private const int MAX_WAITING_NOTIFICATIONS = 100;

        /// <summary>
        /// The value is the UTC time of the latest Subscribe call for that endpoint. Subscribing
        /// again refreshes it, which changes which subscriber counts as oldest.
        /// </summary>
        private readonly ConcurrentDictionary<IPEndPoint, DateTime> _subscribers;
        private readonly ConcurrentQueue<SbEventNotification> _recentEvents;
        private readonly BlockingCollection<SbEndPointAndNotification> _eventsToSend;

	    public TcpNotifier()
	    {
	        _subscribers = new ConcurrentDictionary<IPEndPoint, DateTime>();
	        _recentEvents = new ConcurrentQueue<SbEventNotification>();
	        _eventsToSend = new BlockingCollection<SbEndPointAndNotification>(MAX_WAITING_NOTIFICATIONS); 
	    }

        public int SubscriberCount => _subscribers.Count;

        /// <summary>
        /// The loop ends only once the collection is marked complete. Until then, Take blocks while
        /// the queue is empty.
        /// </summary>
        public void Start()
        {
            Task.Factory.StartNew(() =>
            {
                _log.Debug("Event notification thread started");
                while (!_eventsToSend.IsCompleted)
                {
                    try
                    {
                        var endPointAndNotification = _eventsToSend.Take();
                        InternalSend(endPointAndNotification.EndPoint, endPointAndNotification.Notification);
                    }
                    catch (InvalidOperationException ex)
                    {
                        // IOE means that Take() was called on a completed collection.
                        // Some other thread can call CompleteAdding after we pass the
                        // IsCompleted check but before we call Take. 
                        // We can simply catch the exception since the 
                        // loop will break on the next iteration.
                        _log.Warn(ex);
                    }
                    catch (Exception ex)
                    {
                        // Other errors are logged and the loop goes on to the next item.
                        _log.Error(ex);
                    }

                }

            }, TaskCreationOptions.LongRunning);

        }

        /// <summary>
        /// Each Notify method passes a fixed name to Send, and that name becomes the notification's
        /// EventType.
        /// </summary>
        public void NotifyStartRecord()
        {
            Send("StartRecording");
        }

        public void NotifyStopRecord()
        {
            Send("StopRecording");
        }

        public void NotifyStartSong()
        {
            Send("StartSong");
        }

        public void NotifyStopSong()
        {
            Send("StopSong");
        }

        public void NotifyStartVideo()
        {
            Send("StartVideo");
        }

        public void NotifyStopVideo()
        {
            Send("StopVideo");
        }

        public void NotifyPauseVideo()
        {
            Send("PauseVideo");
        }

        public void NotifyRestartVideo()
        {
            Send("RestartVideo");
        }

        public void NotifyOpenBrowser()
        {
            Send("OpenBrowser");
        }

        public void NotifyCloseBrowser()
        {
            Send("CloseBrowser");
        }

        public void NotifyStartAudio()
        {
            Send("StartAudio");
        }

        public void NotifyStopAudio()
        {
            Send("StopAudio");
        }

        public void NotifyShowImage()
        {
            Send("ShowImage");
        }

        public void NotifyHideImage()
        {
            Send("HideImage");
        }

        public void NotifyStartSlideShow()
        {
            Send("StartSlideShow");
        }

        public void NotifyStopSlideShow()
        {
            Send("StopSlideShow");
        }

        public void NotifyPauseSlideShow()
        {
            Send("PauseSlideShow");
        }

        public void NotifyRestartSlideShow()
        {
            Send("RestartSlideShow");
        }

        public void NotifyShowLyrics()
        {
            Send("ShowLyrics");
        }

        public void NotifyHideLyrics()
        {
            Send("HideLyrics");
        }

        public void NotifyStartCountdown()
        {
            Send("StartCountdown");
        }

        public void NotifyStopCountdown()
        {
            Send("StopCountdown");
        }

        public void NotifyStartBackgroundMusic()
        {
            Send("StartBackgroundMusic");
        }

        public void NotifyStopBackgroundMusic()
        {
            Send("StopBackgroundMusic");
        }

        public void NotifyClosingApp()
        {
            Send("CloseApp");
        }

        public void NotifyTimerStart()
        {
            Send("StartTimer");
        }

        public void NotifyTimerEnd()
        {
            Send("StopTimer");
        }

        /// <summary>
        /// Goes only to the new endpoint. It ignores the enable option and is not added to the
        /// recent-events list.
        /// </summary>
        public void NotifySubscriptionStart(IPEndPoint ep)
        {
            var notification = CreateJson("StartSubscription", LocalIpAddress.GetLocalIp4Address());
            AddEventToDispatchQueue(ep, notification);
        }

	    /// <summary>
	    /// Stamp is local time in the sortable "s" pattern (yyyy-MM-ddTHH:mm:ss) with no offset.
	    /// </summary>
	    private SbEventNotification CreateJson(string notificationType, string server)
	    {
            return new SbEventNotification
            {
                EventType = notificationType,
                Stamp = DateTime.Now.ToString("s", CultureInfo.InvariantCulture),
                Server = server,
            };
	    }

	    /// <summary>
	    /// Removes one entry after each enqueue. For example, the 21st event raises the count to
	    /// 21, and the oldest is dequeued to bring it back to 20.
	    /// </summary>
	    private void AddToRecentEventsQueue(SbEventNotification data)
	    {
	        _log.Debug("Adding to recent event list: " + data.EventType);
	        _recentEvents.Enqueue(data);
	        // Limit the queue depth to MAX_RECENT_EVENTS
	        if (_recentEvents.Count > MAX_RECENT_EVENTS)
	        {
	            SbEventNotification ignore;
	            _recentEvents.TryDequeue(out ignore);
	        }
	    }

	    /// <summary>
	    /// Returns false when the queue already holds 100 items; the caller decides what to do with
	    /// that result.
	    /// </summary>
	    private bool AddEventToDispatchQueue(IPEndPoint ep, SbEventNotification notification)
	    {
	        var item = new SbEndPointAndNotification
	        {
	            EndPoint = ep,
	            Notification = notification
	        };
	        var added = _eventsToSend.TryAdd(item);
	        if (added)
	        {
	            _log.Debug($"Adding to dispatch queue: {ep.Address}:{ep.Port}, {notification.EventType}");
	        }
	        else
	        {
	            _log.Warn($"Could not add to dispatch queue: {ep.Address}:{ep.Port}, {notification.EventType}");
	        }
	        return added;
	    }

        /// <summary>
        /// Does nothing while event notifications are disabled. When enabled, a single notification
        /// object is shared by all subscribers. For example, with three subscribers and 99 items
        /// waiting, the first add fills the queue and the second fails. The third subscriber is
        /// then skipped and the event stays out of the recent list, even though the first
        /// subscriber's copy is still delivered.
        /// </summary>
        private void Send(string notificationType)
		{
			if (ApplicationOptions.Instance.RemoteFunctions.EnableEventNotifications)
			{
				try
				{
					string hostName = LocalIpAddress.GetLocalIp4Address();
					var notification = CreateJson(notificationType, hostName);

				    var success = true;
					foreach (var kvp in _subscribers)
					{
					    var ep = kvp.Key;
                        if (!AddEventToDispatchQueue(ep, notification))
					    {
					        success = false;
					        break;
					    }
					}

				    if (success)
				    {
				        AddToRecentEventsQueue(notification);
				    }
				}
                catch (Exception ex)
                {
                    _log.Error(ex);
                }
            }
        }

        /// <summary>
        /// Opens a new connection for each notification and writes the ASCII bytes of AsText. A
        /// refused connection removes the subscriber. Any other socket error is ignored and the
        /// subscriber is kept.
        /// </summary>
        private void InternalSend(IPEndPoint endPoint, SbEventNotification data)
        {
            using (var client = new TcpClient())
            {
                _log.Debug($"Sending event notification {endPoint.Address}:{endPoint.Port}, {data.EventType}");
                try
                {
                    client.Connect(endPoint);
                    using (var networkStream = client.GetStream())
                    {
                        var buffer = Encoding.ASCII.GetBytes(data.AsText());
                        networkStream.WriteTimeout = SEND_TIMEOUT_MS;
                        networkStream.Write(buffer, 0, buffer.Length);
                    }
                }
                catch (SocketException ex)
                {
                    if (ex.SocketErrorCode == SocketError.ConnectionRefused)
                    {
                        RemoveSubscriber(endPoint.Address, endPoint.Port);
                        _log.Info("Removed subscriber as connection refused");
                    }
                }
                catch (Exception ex)
                {
                    _log.Error(ex);
                }
            }
        }

	    /// <summary>
	    /// Invalid input sets ErrorCode and returns without subscribing. Only a port of zero or
	    /// less is rejected here, and IPEndPoint throws for ports above 65535.
	    /// </summary>
	    public void Subscribe(EventSubscriptionData data)
	    {
	        _log.Debug($"Subscription request received {data.Address}:{data.Port}");

            IPAddress ipAddress;
	        if (string.IsNullOrEmpty(data.Address) || !IPAddress.TryParse(data.Address, out ipAddress))
	        {
	            data.ErrorCode = ClockServerErrorCode.SubscriptionAddressNotFound;
                return;
	        }
	        if (data.Port <= 0)
	        {
	            data.ErrorCode = ClockServerErrorCode.SubscriptionPortNotSpecified;
                return;
	        }

            // Runs before the insert, even when this endpoint is already subscribed.
            RemoveOldestSubscriber();

            var ep = new IPEndPoint(ipAddress, data.Port);
            // The indexer either adds the endpoint or overwrites its timestamp.
            _subscribers[ep] = DateTime.UtcNow;
	    }

	    public void Unsubscribe(EventSubscriptionData data)
	    {
	        _log.Debug($"Unsubscribe request received {data.Address}:{data.Port}");

	        IPAddress ipAddress;
	        if (string.IsNullOrEmpty(data.Address) || !IPAddress.TryParse(data.Address, out ipAddress))
            {
                data.ErrorCode = ClockServerErrorCode.SubscriptionAddressNotFound;
                return;
            }
            if (data.Port <= 0)
            {
                data.ErrorCode = ClockServerErrorCode.SubscriptionPortNotSpecified;
                return;
            }


            RemoveSubscriber(ipAddress, data.Port);
	    }

	    /// <summary>
	    /// Finds the first key whose address and port both match. A missing endpoint only produces
	    /// the debug log line.
	    /// </summary>
	    private void RemoveSubscriber(IPAddress address, int port)
	    {
            _log.Debug($"Removing subscriber ({address}:{port})");
            var ep = new IPEndPoint(address, port);   
	        IPEndPoint toBeRemoved = null;
	        foreach (var pair in _subscribers)
	        {
	            if (pair.Key.Address.Equals(ep.Address))
	            {
	                var existingPort = pair.Key.Port;
	                if (existingPort.Equals(port))
	                {
	                     toBeRemoved = pair.Key;
	                     break;
                     }
	            }
	        }
	        if ((toBeRemoved != null) && (_subscribers.TryRemove(toBeRemoved, out var ignored)))
	        {
	            _log.Debug($"Subscriber removed ({address}:{port})");
	        }
	    }

	    /// <summary>
	    /// Sorts a snapshot by subscribe time in ascending order, so the first entry is the oldest.
	    /// That endpoint is still sent DropSubscription: the send goes straight to the endpoint and
	    /// does not look it up in the map.
	    /// </summary>
	    private void RemoveOldestSubscriber()
	    {
	        if (_subscribers.Count >= MAX_SUBSCRIBERS)
	        {
	            _log.Warn("Too many subscribers");
	            // Client disappeared without ever unsubscribing
	            var snapshot = _subscribers.ToList();
                snapshot.Sort((x, y) => x.Value.CompareTo(y.Value));
                var kvp = snapshot[0];
	            if (_subscribers.TryRemove(kvp.Key, out var ignored))
	            {
	                var hostName = LocalIpAddress.GetLocalIp4Address();
                    _log.Debug($"Dropped subscriber ({kvp.Key.Address}:{kvp.Key.Port})");
                    // Inform the subscriber that they have been dropped and will no longer receive events
                    var notification = CreateJson("DropSubscription", hostName);
                    AddEventToDispatchQueue(kvp.Key, notification);
	            }
	        }
	    }

	    /// <summary>
	    /// Returns the live queue, oldest first. Enumerating a ConcurrentQueue works on a snapshot
	    /// taken at that moment.
	    /// </summary>
	    public IEnumerable<SbEventNotification> GetRecentEvents()
	    {
	        return _recentEvents;
	    }
	}
}
