/*
 * Runs an HTTP listener on port 8095 that answers three URL roots: a legacy HTML clock page under
 * /index/, legacy XML clock data under /data/, and a versioned JSON API under /api/. Start
 * launches a long-running task that begins one asynchronous accept at a time and blocks until it
 * completes. ListenerCallback then reads the URL segments and sends the request to a handler for
 * each resource, holding _locker so that request handling, the next accept and Stop never overlap.
 * Most handlers fill an event-args object, raise one of the public events, and turn what the
 * subscriber filled in into JSON or an ApiError. Failures are thrown as ClockServerException and
 * mapped to an HTTP status and error body in one place.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using SoundBox2014.AppOptions;
using SoundBox2014.EventNotifications;
using log4net;
using System.Reflection;

namespace SoundBox2014.ClockServer
{
	/// <summary>
	/// Represents a server used to send timer data to clients.
	/// </summary>
	internal sealed class TimerClockServer : IDisposable
	{
		#region Fields

		/// <summary>
		/// log4net logger for this class, used to record control actions that come from remote
		/// devices.
		/// </summary>
		static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Port shared by all three prefixes registered in StartListening.
		/// </summary>
		private const int PORT = 8095;

		/// <summary>
		/// Lower end of the inclusive version range accepted in API URLs; GetApiVerFromStr rejects
		/// anything outside it.
		/// </summary>
		private const int OLDEST_SUPPORTED_API_VER = 1;

		/// <summary>
		/// Upper end of the accepted version range, reported together with the lower end by /api/
		/// and by the system endpoint.
		/// </summary>
		private const int CURRENT_API_VER = 7;

		/// <summary>
		/// Created in the constructor; its prefixes are added and it is started on the listening
		/// task.
		/// </summary>
		private readonly HttpListener _listener;

		/// <summary>
		/// Task running StartListening; Stop waits on it for a limited time.
		/// </summary>
		private Task _task;

		/// <summary>
		/// Guards every use of _listener across the listening task, the accept callback and Stop.
		/// </summary>
		private readonly object _locker;

		/// <summary>
		/// True when the current culture shows times in 24-hour form; decides whether the legacy
		/// page is rewritten to 12-hour display.
		/// </summary>
		private readonly bool _24HrClock;

		/// <summary>
		/// May be null, in which case the events resource is refused.
		/// </summary>
		private readonly TcpNotifier _tcpNotifier;

		#endregion

		#region Events

		/// <summary>
		/// Raised for legacy /data/ requests; when nothing is attached, the mode falls back to
		/// Nameplate.
		/// </summary>
		public event EventHandler<TimerClockServerEventArgs> TimerClockServerRequest;

		/// <summary>
		/// Each event here is raised on the request thread while _locker is held; subscribers fill
		/// in the args (results, ErrorCode or Success), and the server reads them back after the
		/// call returns.
		/// </summary>
		public event EventHandler<EnumerateTimersEventArgs> EnumerateTimersRequest;

		public event EventHandler<ToggleTimerEventArgs> ToggleTimer;

		public event EventHandler<BellEventArgs> RingBell;

		public event EventHandler<EnumerateSongsEventArgs> EnumerateSongsRequest;

		public event EventHandler<ToggleSongEventArgs> ToggleSong;

		public event EventHandler<SetSongEventArgs> SetSongNumber;

		public event EventHandler<ApiSystemEventArgs> SystemDataRequest;

		public event EventHandler<EnumerateMediaEventArgs> EnumerateMediaRequest;

		public event EventHandler<MediaChangeEventArgs> ChangeMedia;

		public event EventHandler<MediaThumbnailEventArgs> GetThumbnailRequest;

		public event EventHandler<MediaStatusEventArgs> GetMediaStatusRequest;

		public event EventHandler<MediaStatusChangeEventArgs> ChangeMediaStatus;

		public event EventHandler<BackgroundMusicStatusEventArgs> GetBackgroundMusicStatusRequest;

		public event EventHandler<BackgroundMusicControlEventArgs> ControlBackgroundMusic;

		#endregion

		#region Constructor

		/// <summary>
		/// Only builds state; nothing listens until Start is called.
		/// </summary>
		public TimerClockServer(TcpNotifier tcpNotifier)
		{
			_listener = new HttpListener();

			_locker = new object();

			_tcpNotifier = tcpNotifier;

			// Formats 23:01 with the current culture: a 24-hour pattern gives text such as
			// "23:01", which contains "23", while a 12-hour pattern gives "11:01 PM", which does
			// not.
			_24HrClock = new DateTime(1, 1, 1, 23, 1, 1).ToShortTimeString().Contains("23");
		}

		#endregion

		#region Public Methods

		public void Start()
		{
			// LongRunning asks the scheduler for a dedicated thread, because the accept loop
			// blocks on a wait handle for its whole lifetime.
			_task = Task.Factory.StartNew(StartListening, TaskCreationOptions.LongRunning);
		}

		public void Stop()
		{
			bool wait = false;

			// The listener is stopped under the lock, so a request already inside ListenerCallback
			// finishes first; stopping also ends the accept loop, which tests IsListening.
			lock (_locker)
			{
				if (_listener.IsListening)
				{
					wait = true;
					_listener.Stop();
				}
			}

			if (wait)
			{
				// Waits only after releasing the lock, because the listening task may itself be
				// waiting on _locker; the wait is capped at 2000 ms.
				_task?.Wait(2000);
			}
		}

		#endregion

		#region Private Voids

		/// <summary>
		/// Body of the listening task: configures and starts the listener, then accepts requests
		/// one at a time until the listener stops.
		/// </summary>
		private void StartListening()
		{
			try
			{
				lock (_locker)
				{
					// Registers prefixes that match every host name on the port; requests for
					// paths outside these three roots never reach the callback.
					_listener.Prefixes.Add(string.Format("http://*:{0}/index/", PORT));
					_listener.Prefixes.Add(string.Format("http://*:{0}/data/", PORT));
					_listener.Prefixes.Add(string.Format("http://*:{0}/api/", PORT));
					_listener.AuthenticationSchemes = AuthenticationSchemes.Anonymous;
					// A client that disconnects partway through a response does not cause an
					// exception on write.
					_listener.IgnoreWriteExceptions = true;
					_listener.Start();
				}

				while (_listener.IsListening)
				{
					try
					{
						IAsyncResult result = null;
						lock (_locker)
						{
							// Checked again inside the lock because Stop may have run after the
							// while condition was tested, so no accept is started on a listener
							// that has been stopped.
							if (_listener.IsListening)
							{
								result = _listener.BeginGetContext(ListenerCallback, _listener);
							}
						}

						if (result != null)
						{
							// Blocks until a request arrives or the listener stops, so at most one
							// accept is outstanding; the lock shared with the callback keeps
							// request handling and the next BeginGetContext from running at the
							// same time.
							result.AsyncWaitHandle.WaitOne();
						}
					}
					catch (Exception ex)
					{
						//Log and continue...
						SoundBoxEventLog.WriteEventLogError(ex.Message);
					}
				}
			}
			catch (Exception ex)
			{
				// Reached when configuring or starting the listener fails, for example when the
				// port is in use or the URL reservation is refused; the task then ends and nothing
				// listens.
				SoundBoxEventLog.WriteEventLogError("Error during http listener initialisation");
				SoundBoxEventLog.WriteEventLogError(ex.Message);
			}
		}

		/// <summary>
		/// Accept callback: completes the accept, routes by the first path segment, and turns any
		/// exception into a JSON error reply.
		/// </summary>
		private void ListenerCallback(IAsyncResult result)
		{
			// Tested before and after taking the lock because a pending accept can still complete
			// after Stop, and EndGetContext must not be called then.
			if (_listener.IsListening)
			{
				lock (_locker)
				{
					if (_listener.IsListening)
					{
						var context = ((HttpListener)result.AsyncState).EndGetContext(result);

						// Disposing the response closes it, so every path sends whatever status
						// and body were set, even when no route matched.
						using (var response = context.Response)
						{
							try
							{
								if (context.Request.Url.Segments.Length > 1)
								{
									switch (context.Request.Url.Segments[1].TrimEnd('/').ToLower())
									{
										case "data":
											HandleLegacyRequestForTimerData(response);
											break;
										case "index":
											HandleLegacyRequestForTimerPage(response);
											break;
										case "api":
											HandleApiRequest(context.Request, response);
											break;
									}
								}
							}
							catch (ClockServerException ex)
							{
								SoundBoxEventLog.WriteEventLogError(ex.Message);
								// The status must be set before WriteResponse writes the body,
								// because headers go out with the first write.
								response.StatusCode = (int)ClockServerErrorCodes.GetHttpErrorCode(ex.Code);
								WriteResponse(response, new ApiError(ex.Code, null));
							}
							catch (Exception ex)
							{
								SoundBoxEventLog.WriteEventLogError(ex.Message);
								response.StatusCode = (int)ClockServerErrorCodes.GetHttpErrorCode(ClockServerErrorCode.UnknownError);
								WriteResponse(response, new ApiError(ClockServerErrorCode.UnknownError, null));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks the global API switch, answers CORS preflight, then reads the version from
		/// segment 2 and the resource from segment 3, applying that resource's feature flag and
		/// ApiCode check before calling its handler.
		/// </summary>
		private void HandleApiRequest(HttpListenerRequest request, HttpListenerResponse response)
		{
			if (ApplicationOptions.Instance.RemoteSecurity.EnableApi)
			{
				// A preflight request gets status 200; the allow headers are added only when the
				// browser sent Access-Control-Request-Headers, and that value is echoed back.
				if (request.HttpMethod.Equals("OPTIONS", StringComparison.OrdinalIgnoreCase))
				{
					//Support CORS
					response.StatusCode = 200;
					var value = request.Headers["Access-Control-Request-Headers"];
					if (value != null)
					{
						response.AddHeader("Access-Control-Allow-Headers", value);
						response.AddHeader("Access-Control-Allow-Methods", "GET, PUT, POST, DELETE, OPTIONS");
						response.AddHeader("Access-Control-Allow-Origin", "*");
					}
				}
				else
				{
					// /api/ alone has two segments and returns the supported version range with no
					// code check; /api/v3/ has three and is rejected as too few.
					if (request.Url.Segments.Length == 2)
					{
						var apiVersion = new ApiVersion() { LowVersion = OLDEST_SUPPORTED_API_VER, HighVersion = CURRENT_API_VER };
						WriteResponse(response, apiVersion);
					}
					else if (request.Url.Segments.Length > 3)
					{
						var apiVerStr = request.Url.Segments[2].TrimEnd('/').ToLower();
						var function = request.Url.Segments[3].TrimEnd('/').ToLower();
						// The version is parsed before the resource is matched, so an unsupported
						// version fails with ApiVersionNotSupported even for an unknown resource.
						var apiVer = GetApiVerFromStr(apiVerStr);

						switch (function)
						{
							case "events":
								// The events resource also needs a notifier, because its GET
								// handler reads recent events from _tcpNotifier directly.
								if (ApplicationOptions.Instance.RemoteFunctions.EnableEventNotifications && _tcpNotifier != null)
								{
									CheckApiCode(request);
									HandleEventsApi(apiVer, request, response);
								}
								else
								{
									throw new ClockServerException(ClockServerErrorCode.ApiNotEnabled);
								}
								break;
							case "timers":
								if (ApplicationOptions.Instance.RemoteFunctions.EnableApiTimer)
								{
									CheckApiCode(request);
									HandleTimersApi(apiVer, request, response);
								}
								else
								{
									throw new ClockServerException(ClockServerErrorCode.ApiNotEnabled);
								}
								break;
							case "bell":
								// The bell resource shares the timer feature flag.
								if (ApplicationOptions.Instance.RemoteFunctions.EnableApiTimer)
								{
									CheckApiCode(request);
									HandleBellApi(apiVer, request, response);
								}
								else
								{
									throw new ClockServerException(ClockServerErrorCode.ApiNotEnabled);
								}
								break;
							case "songs":
								if (ApplicationOptions.Instance.RemoteFunctions.EnableApiSongs)
								{
									CheckApiCode(request);
									HandleSongsApi(apiVer, request, response);
								}
								else
								{
									throw new ClockServerException(ClockServerErrorCode.ApiNotEnabled);
								}
								break;
							case "datetime":
								// datetime has no feature flag but still requires the ApiCode when
								// one is configured.
								CheckApiCode(request);
								DisableCache(response);
								HandleTimeApi(apiVer, request, response);
								break;
							case "system":
								// system is answered with no feature flag and no ApiCode check;
								// every other resource in this switch calls CheckApiCode.
								DisableCache(response);
								HandleSystemApi(apiVer, request, response);
								break;
							case "media":
								if (ApplicationOptions.Instance.RemoteFunctions.EnableApiMedia)
								{
									CheckApiCode(request);
									HandleMediaApi(apiVer, request, response);
								}
								else
								{
									throw new ClockServerException(ClockServerErrorCode.ApiNotEnabled);
								}
								break;
							case "background-music":
								// background-music and media-status share the media feature flag
								// with media.
								if (ApplicationOptions.Instance.RemoteFunctions.EnableApiMedia)
								{
									CheckApiCode(request);
									HandleBackgroundMusicApi(apiVer, request, response);
								}
								else
								{
									throw new ClockServerException(ClockServerErrorCode.ApiNotEnabled);
								}
								break;
							case "media-status":
								if (ApplicationOptions.Instance.RemoteFunctions.EnableApiMedia)
								{
									CheckApiCode(request);
									DisableCache(response);
									HandleMediaStatusApi(apiVer, request, response);
								}
								else
								{
									throw new ClockServerException(ClockServerErrorCode.ApiNotEnabled);
								}
								break;
							default:
								throw new ClockServerException(ClockServerErrorCode.BadPrefix);
						}
					}
					else
					{
						throw new ClockServerException(ClockServerErrorCode.UriTooFewSegments);
					}
				}
			}
			else
			{
				throw new ClockServerException(ClockServerErrorCode.ApiNotEnabled);
			}
		}

		private void HandleEventsApi(int apiVer, HttpListenerRequest request,
				HttpListenerResponse response)
		{
			// Dispatches on the verb; GET reads the recent events and POST handles subscribe and
			// unsubscribe.
			switch (request.HttpMethod.ToUpper())
			{
				case "GET":
					HandleGetEventsApi(apiVer, request, response);
					break;
				case "POST":
					HandlePostEventsApi(apiVer, request, response);
					break;
			}
		}

		/// <summary>
		/// Handles POST /api/vN/events/subscribe or /unsubscribe with a JSON EventSubscriptionData
		/// body; /api/vN/events itself has four segments and is refused for POST.
		/// </summary>
		private void HandlePostEventsApi(int apiVer, HttpListenerRequest request,
				HttpListenerResponse response)
		{
			switch (request.Url.Segments.Length)
			{
				case 4:
					throw new ClockServerException(ClockServerErrorCode.BadHttpVerb);
				case 5:
					{
						var function = request.Url.Segments[4].TrimEnd('/').ToLower();
						switch (function.ToLower())
						{
							case "subscribe":
							case "unsubscribe":
								var isSubscribe = function.ToLower().Equals("subscribe");
								using (var reader = new System.IO.StreamReader(
										request.InputStream, request.ContentEncoding))
								{
									var msg = reader.ReadToEnd();
									var esd = Newtonsoft.Json.JsonConvert.DeserializeObject<EventSubscriptionData>(msg);
									// An empty Address is filled with the caller's IP address, so
									// a subscription that names no address targets the requesting
									// machine.
									if ((request.RemoteEndPoint != null)
											&& string.IsNullOrEmpty(esd.Address))
									{
										//Set the remote endpoint address (if not already set)
										esd.Address = request.RemoteEndPoint.Address.ToString();
									}

									if (isSubscribe)
									{
										_tcpNotifier?.Subscribe(esd);
									}
									else
									{
										_tcpNotifier?.Unsubscribe(esd);
									}

									// ErrorCode is read back after the notifier call. On success
									// the JSON reply is written and its stream closed first, and
									// only then is NotifySubscriptionStart called with the
									// subscriber's endpoint.
									if (esd.ErrorCode == ClockServerErrorCode.Success)
									{
										WriteResponse(response, esd);
										IPAddress address;
										// Only an Address that parses as an IP address leads to
										// the start notification; a host name does not.
										if (isSubscribe && IPAddress.TryParse(esd.Address, out address))
										{
											var endPoint = new IPEndPoint(address, esd.Port);
											_tcpNotifier?.NotifySubscriptionStart(endPoint);
										}
									}
									else
									{
										response.StatusCode = (int)ClockServerErrorCodes
												.GetHttpErrorCode(esd.ErrorCode);
										WriteResponse(response, new ApiError(esd.ErrorCode, null));
									}
								}
								break;
							default:
								throw new ClockServerException(ClockServerErrorCode.BadPrefix);
						}
					}
					break;
				default:
					throw new ClockServerException(ClockServerErrorCode.UriTooManySegments);
			}
		}

		/// <summary>
		/// GET /api/vN/events returns the notifier's recent events; any longer path is rejected.
		/// </summary>
		private void HandleGetEventsApi(int apiVer, HttpListenerRequest request,
				HttpListenerResponse response)
		{
			switch (request.Url.Segments.Length)
			{
				case 4:
					//Return all events
					var events = _tcpNotifier.GetRecentEvents();
					WriteResponse(response, events);
					break;
				default:
					throw new ClockServerException(ClockServerErrorCode.UriTooManySegments);
			}
		}

		private void HandleBackgroundMusicApi(int apiVer, HttpListenerRequest request,
				HttpListenerResponse response)
		{
			switch (request.HttpMethod.ToUpper())
			{
				case "GET":
					HandleGetBackgroundMusicApi(apiVer, request, response);
					break;
				case "POST":
					HandlePostBackgroundMusicApi(apiVer, request, response);
					break;
			}
		}

		/// <summary>
		/// The POST body is a JSON BackgroundMusicControlEventArgs; the subscriber acts on it and
		/// sets ErrorCode, and on success the same object is echoed back.
		/// </summary>
		private void HandlePostBackgroundMusicApi(int apiVer, HttpListenerRequest request,
				HttpListenerResponse response)
		{
			switch (request.Url.Segments.Length)
			{
				case 4:
					{
						using (var reader = new System.IO.StreamReader(
								request.InputStream, request.ContentEncoding))
						{
							var msg = reader.ReadToEnd();
							var bmce = Newtonsoft.Json.JsonConvert.DeserializeObject<BackgroundMusicControlEventArgs>(msg);
							OnControlBackgroundMusic(bmce);
							if (bmce.ErrorCode == ClockServerErrorCode.Success)
							{
								WriteResponse(response, bmce);
								_log.Info(string.Format("Background music controlled by remote device: {0}", request.RemoteEndPoint));
							}
							else
							{
								response.StatusCode = (int)ClockServerErrorCodes
										.GetHttpErrorCode(bmce.ErrorCode);
								WriteResponse(response, new ApiError(bmce.ErrorCode, null));
							}
						}
					}
					break;
				default:
					throw new ClockServerException(ClockServerErrorCode.UriTooManySegments);
			}
		}

		/// <summary>
		/// Raises the event only when it has subscribers; with none, the args keep the values they
		/// were constructed with.
		/// </summary>
		private void OnControlBackgroundMusic(BackgroundMusicControlEventArgs args)
		{
			if (ControlBackgroundMusic != null)
			{
				ControlBackgroundMusic(this, args);
			}
		}

		/// <summary>
		/// On success the status args are written as JSON; a failure code is mapped to both the
		/// HTTP status and an ApiError body.
		/// </summary>
		private void HandleGetBackgroundMusicApi(int apiVer, HttpListenerRequest request,
				HttpListenerResponse response)
		{
			switch (request.Url.Segments.Length)
			{
				case 4:
					var eventArgs = new BackgroundMusicStatusEventArgs();
					OnGetBackgroundMusicStatusRequest(eventArgs);
					if (eventArgs.ErrorCode == ClockServerErrorCode.Success)
					{
						WriteResponse(response, eventArgs);
					}
					else
					{
						response.StatusCode = (int)ClockServerErrorCodes
								.GetHttpErrorCode(eventArgs.ErrorCode);
						WriteResponse(response, new ApiError(eventArgs.ErrorCode, null));
					}
					break;
				default:
					throw new ClockServerException(ClockServerErrorCode.UriTooManySegments);
			}
		}

		private void OnGetBackgroundMusicStatusRequest(BackgroundMusicStatusEventArgs args)
		{
			if (GetBackgroundMusicStatusRequest != null)
			{
				GetBackgroundMusicStatusRequest(this, args);
			}
		}

		/// <summary>
		/// Added only on replies whose data changes between calls: datetime, system, media-status
		/// and the media listings.
		/// </summary>
		private void DisableCache(HttpListenerResponse response)
		{
			response.AddHeader("Cache-Control", "no-cache");
		}

		private void HandleMediaStatusApi(int apiVer, HttpListenerRequest request,
				HttpListenerResponse response)
		{
			// Media status exists from API version 3; lower versions get NotAvailableInApiVersion
			// before the verb is examined.
			if (apiVer < 3)
			{
				throw new ClockServerException(ClockServerErrorCode.NotAvailableInApiVersion);
			}

			switch (request.HttpMethod.ToUpper())
			{
				case "GET":
					HandleGetMediaStatusApi(apiVer, request, response);
					break;
				case "POST":
					HandlePostMediaStatusApi(apiVer, request, response);
					break;
			}
		}

		private void HandlePostMediaStatusApi(int apiVer, HttpListenerRequest request,
				HttpListenerResponse response)
		{
			switch (request.Url.Segments.Length)
			{
				case 4:
					{
						using (var reader = new System.IO.StreamReader(
								request.InputStream, request.ContentEncoding))
						{
							var msg = reader.ReadToEnd();
							var msce = Newtonsoft.Json.JsonConvert.DeserializeObject<MediaStatusChangeEventArgs>(msg);
							OnChangeMediaStatus(msce);
							if (msce.ErrorCode == ClockServerErrorCode.Success)
							{
								// On success only StatusAfterChange is returned, not the whole
								// args object.
								WriteResponse(response, msce.StatusAfterChange);
							}
							else
							{
								response.StatusCode = (int)ClockServerErrorCodes
										.GetHttpErrorCode(msce.ErrorCode);
								WriteResponse(response, new ApiError(msce.ErrorCode, null));
							}
						}
					}
					break;
				default:
					throw new ClockServerException(ClockServerErrorCode.UriTooManySegments);
			}
		}

		private void HandleGetMediaStatusApi(int apiVer, HttpListenerRequest request,
				HttpListenerResponse response)
		{
			switch (request.Url.Segments.Length)
			{
				case 4:
					//Return media status
					var eventArgs = new MediaStatusEventArgs();
					OnGetMediaStatusRequest(eventArgs);
					if (eventArgs.ErrorCode == ClockServerErrorCode.Success)
					{
						WriteResponse(response, eventArgs);
					}
					else
					{
						response.StatusCode = (int)ClockServerErrorCodes
								.GetHttpErrorCode(eventArgs.ErrorCode);
						WriteResponse(response, new ApiError(eventArgs.ErrorCode, null));
					}
					break;
				default:
					throw new ClockServerException(ClockServerErrorCode.UriTooManySegments);
			}
		}

		private void HandleMediaApi(int apiVer, HttpListenerRequest request,
				HttpListenerResponse response)
		{
			// The media resource exists from API version 3, as does media status.
			if (apiVer < 3)
			{
				throw new ClockServerException(ClockServerErrorCode.NotAvailableInApiVersion);
			}

			switch (request.HttpMethod.ToUpper())
			{
				case "GET":
					HandleGetMediaApi(apiVer, request, response);
					break;
				case "POST":
					HandlePostMediaApi(apiVer, request, response);
					break;
			}
		}

		private void HandlePostMediaApi(int apiVer, HttpListenerRequest request,
				HttpListenerResponse response)
		{
			switch (request.Url.Segments.Length)
			{
				case 4:
					{
						using (var reader = new System.IO.StreamReader(
								request.InputStream, request.ContentEncoding))
						{
							var msg = reader.ReadToEnd();
							var mcer = Newtonsoft.Json.JsonConvert.DeserializeObject<MediaChangeEventArgs>(msg);
							OnChangeMedia(mcer);
							if (mcer.ErrorCode == ClockServerErrorCode.Success)
							{
								WriteResponse(response, mcer);
								_log.Info(string.Format("Media controlled by remote device: {0}", request.RemoteEndPoint));
							}
							else
							{
								response.StatusCode = (int)ClockServerErrorCodes
										.GetHttpErrorCode(mcer.ErrorCode);
								// A failed change reports ConflictingMediaId in the error body
								// alongside the code.
								WriteResponse(response, new ApiError(mcer.ErrorCode, mcer.ConflictingMediaId));
							}
						}
					}
					break;
				default:
					throw new ClockServerException(ClockServerErrorCode.UriTooManySegments);
			}
		}

		private void HandleGetMediaApi(int apiVer, HttpListenerRequest request,
				HttpListenerResponse response)
		{
			// Four segments list all media, five select one item by key, and six request a
			// thumbnail.
			switch (request.Url.Segments.Length)
			{
				case 4:
					{
						DisableCache(response);
						//Return media
						var eventArgs = new EnumerateMediaEventArgs();
						OnEnumerateMediaRequest(eventArgs);
						if (eventArgs.ErrorCode == ClockServerErrorCode.Success)
						{
							WriteResponse(response, eventArgs);
						}
						else
						{
							response.StatusCode = (int)ClockServerErrorCodes
									.GetHttpErrorCode(eventArgs.ErrorCode);
							WriteResponse(response, new ApiError(eventArgs.ErrorCode, null));
						}
					}
					break;
				case 5:
					{
						DisableCache(response);
						//Return media at specified index
						var index = request.Url.Segments[4].TrimEnd('/');
						// The key keeps its original case; only the trailing slash is removed.
						var eventArgs = new EnumerateMediaEventArgs() { OptionalMediaItemKey = index };
						OnEnumerateMediaRequest(eventArgs);
						if (eventArgs.ErrorCode == ClockServerErrorCode.Success)
						{
							WriteResponse(response, eventArgs);
						}
						else
						{
							response.StatusCode = (int)ClockServerErrorCodes
									.GetHttpErrorCode(eventArgs.ErrorCode);
							WriteResponse(response, new ApiError(eventArgs.ErrorCode, null));
						}
					}
					break;
				case 6:
					{
						// For /api/v5/media/thumbs128/abc there are six segments: the size 128
						// comes from segment 4 and the key "abc" from segment 5. Only the four
						// sizes listed are accepted.
						var thumbsName = request.Url.Segments[4].TrimEnd('/').ToLower();
						int size;
						switch (thumbsName.ToLower())
						{
							case "thumbs64":
								size = 64;
								break;
							case "thumbs128":
								size = 128;
								break;
							case "thumbs256":
								size = 256;
								break;
							case "thumbs512":
								size = 512;
								break;
							default:
								throw new ClockServerException(ClockServerErrorCode.BadPrefix);
						}
						var key = request.Url.Segments[5].TrimEnd('/');
						if (string.IsNullOrEmpty(key))
						{
							throw new ClockServerException(ClockServerErrorCode.BadMediaThumbnailKey);
						}
						//Return media bitmap (thumbnail respecting aspect ratio)
						var eventArgs = new MediaThumbnailEventArgs()
						{
							MediaItemId = key,
							Size = size,
							ThumbnailFormat = (apiVer < 5) ? ThumbnailFormat.Jpg : ThumbnailFormat.Png
						};
						// Versions below 5 ask for JPEG and later ones for PNG; the content type
						// below is taken from ThumbnailFormat after the event, so it follows
						// whatever format the subscriber left there.
						OnGetThumbnailRequest(eventArgs);
						// Missing image data after the event is reported as a bad thumbnail key.
						if (eventArgs.ImageData == null)
						{
							throw new ClockServerException(ClockServerErrorCode.BadMediaThumbnailKey);
						}
						//Set content type for the image format
						response.ContentType = eventArgs.ThumbnailFormat == ThumbnailFormat.Jpg ? "image/jpeg" : "image/png";
						response.ContentLength64 = eventArgs.ImageData.Length;
						//Write raw bytes to the client
						response.OutputStream.Write(eventArgs.ImageData, 0, eventArgs.ImageData.Length);
						response.OutputStream.Close();
					}
					break;
				default:
					throw new ClockServerException(ClockServerErrorCode.UriTooManySegments);
			}
		}

		private void HandleSystemApi(int apiVer, HttpListenerRequest request, HttpListenerResponse response)
		{
			// Requires API version 3 or later, the GET verb and exactly four segments, checked in
			// that order.
			if (apiVer < 3)
			{
				throw new ClockServerException(ClockServerErrorCode.NotAvailableInApiVersion);
			}

			if (!request.HttpMethod.Equals("GET", StringComparison.OrdinalIgnoreCase))
			{
				throw new ClockServerException(ClockServerErrorCode.BadHttpVerb);
			}

			// api/v2/system
			if (request.Url.Segments.Length != 4)
			{
				throw new ClockServerException(ClockServerErrorCode.UriTooManySegments);
			}

			//Return api system info
			var eventArgs = new ApiSystemEventArgs()
			{
				ApiVersion = new ApiVersion() { LowVersion = OLDEST_SUPPORTED_API_VER, HighVersion = CURRENT_API_VER },
				Culture = new ApiCultureData(),
				Internet = new ApiInternetStatus()
			};
			// The server supplies the version range and newly constructed culture and internet
			// objects for the subscriber to fill; the reply is written even when no subscriber is
			// attached.
			OnSystemDataRequest(eventArgs);
			WriteResponse(response, eventArgs);
		}

		/// <summary>
		/// Does nothing when no code is configured. Otherwise the ApiCode header is tried first and
		/// the ApiCode query parameter second; an exact, case-sensitive match on either passes, and
		/// anything else throws BadApiCode.
		/// </summary>
		private void CheckApiCode(HttpListenerRequest request)
		{
			if (!string.IsNullOrEmpty(ApplicationOptions.Instance.RemoteSecurity.ApiCode))
			{
				var apiCode = request.Headers["ApiCode"];
				if (!ApplicationOptions.Instance.RemoteSecurity.ApiCode.Equals(apiCode))
				{
					var apiCodeQueryString = request.QueryString["ApiCode"];
					if (apiCodeQueryString == null || !ApplicationOptions.Instance.RemoteSecurity.ApiCode.Equals(apiCodeQueryString))
					{
						throw new ClockServerException(ClockServerErrorCode.BadApiCode);
					}
				}
			}
		}

		private void HandleBellApi(int apiVer, HttpListenerRequest request, HttpListenerResponse response)
		{
			// The bell resource exists from API version 2 and accepts only POST.
			if (apiVer < 2)
			{
				throw new ClockServerException(ClockServerErrorCode.NotAvailableInApiVersion);
			}

			switch (request.HttpMethod.ToUpper())
			{
				case "POST":
					HandlePostBellApi(apiVer, request, response);
					break;
				default:
					throw new ClockServerException(ClockServerErrorCode.BadHttpVerb);
			}
		}

		/// <summary>
		/// The bell is rung with default args, those args are echoed back, and every remote ring is
		/// logged with the caller's endpoint.
		/// </summary>
		private void HandlePostBellApi(int apiVer, HttpListenerRequest request, HttpListenerResponse response)
		{
			switch (request.Url.Segments.Length)
			{
				// http://localhost:8095/api/<version>/bell/
				case 4:
					{
						//Log the details since this is a dangerous api call
						var eventArgs = new BellEventArgs();
						OnRingBell(eventArgs);
						WriteResponse(response, eventArgs);
						_log.Info(string.Format("Bell controlled by remote device: {0}", request.RemoteEndPoint));
					}
					break;
				default:
					throw new ClockServerException(ClockServerErrorCode.UriTooManySegments);
			}
		}

		/// <summary>
		/// Drops the first character of the segment and requires the rest to parse as an integer
		/// from 1 to 7: "v3" gives 3, while "v8" and "x" throw ApiVersionNotSupported.
		/// </summary>
		private int GetApiVerFromStr(string apiVerStr)
		{
			int apiVer;
			if (!(int.TryParse(apiVerStr.Substring(1), out apiVer) &&
					apiVer >= OLDEST_SUPPORTED_API_VER &&
					apiVer <= CURRENT_API_VER))
			{
				throw new ClockServerException(ClockServerErrorCode.ApiVersionNotSupported);
			}
			return apiVer;
		}

		/// <summary>
		/// Accepts only GET with exactly four segments, and returns the server's local wall-clock
		/// time split into fields, with no time zone.
		/// </summary>
		private void HandleTimeApi(int apiVer, HttpListenerRequest request, HttpListenerResponse response)
		{
			if (!request.HttpMethod.Equals("GET", StringComparison.OrdinalIgnoreCase))
			{
				throw new ClockServerException(ClockServerErrorCode.BadHttpVerb);
			}

			if (request.Url.Segments.Length != 4)
			{
				throw new ClockServerException(ClockServerErrorCode.UriTooManySegments);
			}

			// Non-restful api - returns the time in simple Json format.
			var now = DateTime.Now;
			var dto = new LocalTime()
			{
				Year = now.Year,
				Month = now.Month,
				Day = now.Day,
				Hour = now.Hour,
				Min = now.Minute,
				Second = now.Second
			};
			WriteResponse(response, dto);
		}

		private void HandleSongsApi(int apiVer, HttpListenerRequest request, HttpListenerResponse response)
		{
			// Dispatches on the verb; POST covers both toggling a song slot and setting its song
			// number.
			switch (request.HttpMethod.ToUpper())
			{
				case "GET":
					HandleGetSongsApi(apiVer, request, response);
					break;
				case "POST":
					HandlePostSongsApi(apiVer, request, response);
					break;
			}
		}

		/// <summary>
		/// Segment 4 names a song slot: 0 is opening, 1 middle, 2 closing; any other value throws
		/// SongDoesNotExist before an event is raised.
		/// </summary>
		private void HandleToggleSongRequest(int apiVer, HttpListenerRequest request, HttpListenerResponse response)
		{
			int songIndex;
			if (!int.TryParse(request.Url.Segments[4].TrimEnd('/'), out songIndex))
			{
				throw new ClockServerException(ClockServerErrorCode.CouldNotIdentifySong);
			}

			//Trigger the song toggle event
			var eventArgs = new ToggleSongEventArgs();
			switch (songIndex)
			{
				case 0:
					eventArgs.Song = SongPlayerCtrlGroups.WhichSong.Opening;
					break;
				case 1:
					eventArgs.Song = SongPlayerCtrlGroups.WhichSong.Middle;
					break;
				case 2:
					eventArgs.Song = SongPlayerCtrlGroups.WhichSong.Closing;
					break;
				default:
					throw new ClockServerException(ClockServerErrorCode.SongDoesNotExist);
			}

			OnToggleSong(eventArgs);

			// A false Success after the event becomes CouldNotToggleSong.
			if (!eventArgs.Success)
			{
				throw new ClockServerException(ClockServerErrorCode.CouldNotToggleSong);
			}

			//Get information on the song
			var songInfo = GetSongInfo(songIndex);
			WriteResponse(response, songInfo);
			_log.Info(string.Format("Song controlled by remote device: {0}", request.RemoteEndPoint));
		}

		private void HandlePostSongsApi(int apiVer, HttpListenerRequest request, HttpListenerResponse response)
		{
			// /api/vN/songs/1 has five segments and toggles slot 1; /api/vN/songs/1/12 has six and
			// sets slot 1 to song number 12.
			switch (request.Url.Segments.Length)
			{
				case 5:
					HandleToggleSongRequest(apiVer, request, response);
					break;
				case 6:
					HandleSetSongRequest(apiVer, request, response);
					break;
				default:
					throw new ClockServerException(ClockServerErrorCode.UriTooManySegments);
			}
		}

		private void HandleSetSongRequest(int apiVer, HttpListenerRequest request, HttpListenerResponse response)
		{
			int songIndex;
			if (!int.TryParse(request.Url.Segments[4].TrimEnd('/'), out songIndex))
			{
				throw new ClockServerException(ClockServerErrorCode.CouldNotIdentifySong);
			}

			int number;
			// The number must parse and be zero or more; no upper bound is checked here.
			if (!(int.TryParse(request.Url.Segments[5].TrimEnd('/'), out number) && (number >= 0)))
			{
				throw new ClockServerException(ClockServerErrorCode.CouldNotIdentifySongNumber);
			}

			//Trigger the set song number event
			var eventArgs = new SetSongEventArgs();
			eventArgs.Number = number;
			switch (songIndex)
			{
				case 0:
					eventArgs.Song = SongPlayerCtrlGroups.WhichSong.Opening;
					break;
				case 1:
					eventArgs.Song = SongPlayerCtrlGroups.WhichSong.Middle;
					break;
				case 2:
					eventArgs.Song = SongPlayerCtrlGroups.WhichSong.Closing;
					break;
				default:
					throw new ClockServerException(ClockServerErrorCode.SongDoesNotExist);
			}

			OnSetSongNumber(eventArgs);

			// A false Success after the event becomes CouldNotSetSongNumber; on success the slot
			// is read back as in the toggle case.
			if (!eventArgs.Success)
			{
				throw new ClockServerException(ClockServerErrorCode.CouldNotSetSongNumber);
			}

			//Get information on the song
			var songInfo = GetSongInfo(songIndex);
			WriteResponse(response, songInfo);
			_log.Info(string.Format("Song number controlled by remote device: {0}", request.RemoteEndPoint));
		}

		private void HandleGetSongsApi(int apiVer, HttpListenerRequest request, HttpListenerResponse response)
		{
			// Four segments list all songs. With five, the index is not limited to 0 to 2 as it is
			// for POST; any position in the enumerated list is returned.
			switch (request.Url.Segments.Length)
			{
				case 4:
					//Return all songs
					var eventArgs = new EnumerateSongsEventArgs();
					OnEnumerateSongsRequest(eventArgs);
					WriteResponse(response, eventArgs);
					break;
				case 5:
					//Find requested song
					int songIndex;
					if (!int.TryParse(request.Url.Segments[4].TrimEnd('/'), out songIndex))
					{
						throw new ClockServerException(ClockServerErrorCode.CouldNotIdentifySong);
					}

					//Get information on this song
					var songInfo = GetSongInfo(songIndex);
					WriteResponse(response, songInfo);
					break;
				default:
					throw new ClockServerException(ClockServerErrorCode.UriTooManySegments);
			}
		}

		/// <summary>
		/// Runs a full song enumeration and picks one entry; ElementAtOrDefault returns null for an
		/// index below zero or past the end, which becomes SongDoesNotExist.
		/// </summary>
		private SongInfo GetSongInfo(int index)
		{
			var eventArgs = new EnumerateSongsEventArgs();
			OnEnumerateSongsRequest(eventArgs);
			var songInfo = eventArgs.SongInfo.ElementAtOrDefault(index);
			if (songInfo == null) throw new ClockServerException(ClockServerErrorCode.SongDoesNotExist);
			return songInfo;
		}

		/// <summary>
		/// Same lookup for timers, through the version-aware enumeration, so a single timer is
		/// filtered the same way as the full list.
		/// </summary>
		private TimerInfo GetTimerInfo(int index, int apiVer)
		{
			var eventArgs = new EnumerateTimersEventArgs();
			OnEnumerateTimersRequest(eventArgs, apiVer);
			var timerInfo = eventArgs.TimerInfo.ElementAtOrDefault(index);
			if (timerInfo == null) throw new ClockServerException(ClockServerErrorCode.TimerDoesNotExist);
			return timerInfo;
		}

		private void HandleTimersApi(int apiVer, HttpListenerRequest request, HttpListenerResponse response)
		{
			switch (request.HttpMethod.ToUpper())
			{
				case "GET":
					HandleGetTimersApi(apiVer, request, response);
					break;
				case "POST":
					HandlePostTimersApi(apiVer, request, response);
					break;
			}
		}

		private void HandlePostTimersApi(int apiVer, HttpListenerRequest request, HttpListenerResponse response)
		{
			// Requires exactly /api/vN/timers/<index>; the index goes to the subscriber unchecked,
			// and the timer is read back afterwards so the reply shows its state after the
			// transition.
			if (request.Url.Segments.Length != 5)
			{
				throw new ClockServerException(ClockServerErrorCode.UriTooManySegments);
			}

			int timerIndex;
			if (!int.TryParse(request.Url.Segments[4].TrimEnd('/'), out timerIndex))
			{
				throw new ClockServerException(ClockServerErrorCode.CouldNotIdentifyTimer);
			}

			//Trigger the timer event and find out if it succeeded
			var eventArgs = new ToggleTimerEventArgs() { TimerIndex = timerIndex };
			OnToggleTimer(eventArgs);
			if (!eventArgs.Success)
			{
				throw new ClockServerException(ClockServerErrorCode.CouldNotTransitionTimer);
			}

			//Return status of the timer we just transitioned
			var timerInfo = GetTimerInfo(timerIndex, apiVer);
			WriteResponse(response, timerInfo);
			_log.Info(string.Format("Timer controlled by remote device: {0}", request.RemoteEndPoint));
		}

		private void HandleGetTimersApi(int apiVer, HttpListenerRequest request, HttpListenerResponse response)
		{
			// Four segments list every timer; five return the timer at the parsed index, or
			// TimerDoesNotExist.
			switch (request.Url.Segments.Length)
			{
				case 4:
					//Return all timers
					var eventArgs = new EnumerateTimersEventArgs();
					OnEnumerateTimersRequest(eventArgs, apiVer);
					WriteResponse(response, eventArgs);
					break;
				case 5:
					//Find requested timer
					int timerIndex;
					if (!int.TryParse(request.Url.Segments[4].TrimEnd('/'), out timerIndex))
					{
						throw new ClockServerException(ClockServerErrorCode.CouldNotIdentifyTimer);
					}

					//Get information on this timer
					var timerInfo = GetTimerInfo(timerIndex, apiVer);
					WriteResponse(response, timerInfo);
					break;
				default:
					throw new ClockServerException(ClockServerErrorCode.UriTooManySegments);
			}
		}

		/// <summary>
		/// Shared JSON writer. A null payload throws UnknownError; otherwise it sets a JSON content
		/// type, UTF-8 encoding and a wildcard CORS origin, then writes the body and closes the
		/// output stream.
		/// </summary>
		private void WriteResponse(HttpListenerResponse response, object info)
		{
			if (info == null)
			{
				throw new ClockServerException(ClockServerErrorCode.UnknownError);
			}

			// Any exception while serializing or writing is caught and dropped inside this method,
			// so it never reaches the error handling in ListenerCallback.
			try
			{
				//MIME type should be application/json
				response.ContentType = "application/json";
				response.ContentEncoding = System.Text.Encoding.UTF8;
				response.Headers.Add("Access-Control-Allow-Origin: *");
				var jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(info);
				var responseData = System.Text.Encoding.UTF8.GetBytes(jsonString);
				// The length counts UTF-8 bytes rather than characters: "é" is one character but
				// two bytes.
				response.ContentLength64 = responseData.Length;
				// Closing the output stream here ends the reply, so callers set status and headers
				// before calling.
				using (var resp = response.OutputStream)
				{
					resp.Write(responseData, 0, responseData.Length);
				}
			}
			catch (Exception)
			{
			}
		}

		#region ClockTimerServer

		/// <summary>
		/// Legacy /index/ page: sends the embedded HTML template, rewritten for 12-hour display
		/// when the culture is not 24-hour; when the clock server option is off, nothing is
		/// written.
		/// </summary>
		private void HandleLegacyRequestForTimerPage(HttpListenerResponse response)
		{
			if (ApplicationOptions.Instance.RemoteFunctions.EnableClockTimerServer)
			{
				response.ContentType = "text/html";
				response.ContentEncoding = System.Text.Encoding.UTF8;

				string responseString = Properties.Resources.HtmlTemplate;

				if (!_24HrClock)
				{
					// Change the timer format to 12 hr.
					responseString = ReplaceTimeFormat(responseString);
				}

				var responseData = System.Text.Encoding.UTF8.GetBytes(responseString);
				response.ContentLength64 = responseData.Length;
				using (var resp = response.OutputStream)
				{
					resp.Write(responseData, 0, responseData.Length);
				}
			}
		}

		/// <summary>
		/// Legacy /data/ feed: sends the XML from CreateXml, under the same option as the page.
		/// </summary>
		private void HandleLegacyRequestForTimerData(HttpListenerResponse response)
		{
			if (ApplicationOptions.Instance.RemoteFunctions.EnableClockTimerServer)
			{
				response.ContentType = "text/xml";
				response.ContentEncoding = System.Text.Encoding.UTF8;

				string responseString = CreateXml();

				var responseData = System.Text.Encoding.UTF8.GetBytes(responseString);
				response.ContentLength64 = responseData.Length;
				using (var resp = response.OutputStream)
				{
					resp.Write(responseData, 0, responseData.Length);
				}
			}
		}

		/// <summary>
		/// Depends on this exact script text appearing in the template; when it is absent, Replace
		/// returns the text unchanged and the page stays in 24-hour form.
		/// </summary>
		private string ReplaceTimeFormat(string responseString)
		{
			//This replacement is specific to the hidden ClockTimer Server option and the specific AJAX script tag in the HtmlTemplate.
			return responseString.Replace(
				"s = formatTimeOfDay(h, m, true);",
				"s = formatTimeOfDay(h, m, false);");
		}

		/// <summary>
		/// Builds a one-element XML document from the mode the subscriber reports. For TimeOfDay,
		/// mins counts minutes since midnight: at 14:05:30 it is 14*60+5 = 845, with secs 30. The
		/// Timer modes pass through Mins, Secs and TargetSecs, and any other mode leaves root
		/// empty.
		/// </summary>
		string CreateXml()
		{
			var xmlString = new StringBuilder();
			var eventArgs = new TimerClockServerEventArgs();
			OnTimerClockServerRequest(eventArgs);

			xmlString.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
			xmlString.AppendLine("<root>");

			switch (eventArgs.Mode)
			{
				case TimerClockServerMode.Nameplate:
					xmlString.AppendLine(" <clock mode=\"Nameplate\" mins=\"0\" secs=\"0\" targetSecs=\"0\" />");
					break;
				case TimerClockServerMode.TimeOfDay:
					var now = DateTime.Now;
					xmlString.AppendLine(string.Format(" <clock mode=\"TimeOfDay\" mins=\"{0}\" secs=\"{1}\" targetSecs=\"0\" />", (now.Hour * 60 + now.Minute), now.Second));
					break;
				case TimerClockServerMode.Timer:
					xmlString.AppendLine(string.Format(" <clock mode=\"Timer\" mins=\"{0}\" secs=\"{1}\" targetSecs=\"{2}\" />", eventArgs.Mins, eventArgs.Secs, eventArgs.TargetSecs));
					break;
				case TimerClockServerMode.TimerPause:
					xmlString.AppendLine(string.Format(" <clock mode=\"TimerPause\" mins=\"{0}\" secs=\"{1}\" targetSecs=\"{2}\" />", eventArgs.Mins, eventArgs.Secs, eventArgs.TargetSecs));
					break;
			}

			xmlString.AppendLine("</root>");

			return xmlString.ToString();
		}

		/// <summary>
		/// With no subscriber the mode is forced to Nameplate, so the feed still returns a valid
		/// clock element.
		/// </summary>
		private void OnTimerClockServerRequest(TimerClockServerEventArgs e)
		{
			if (TimerClockServerRequest != null)
			{
				TimerClockServerRequest(this, e);
			}
			else
			{
				//Just overwrite -- the requestor provides this as the default
				e.Mode = TimerClockServerMode.Nameplate;
			}
		}

		#endregion //ClockTimerServer

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Closes the listener without waiting for the listening task, which Stop does.
		/// </summary>
		public void Dispose()
		{
			_listener.Close();
		}

		#endregion

		#region Event Methods

		/// <summary>
		/// Raises the timer enumeration, then removes fields newer than the requested version: v2
		/// loses both the internal tab name and IsApplicable, v3 loses only IsApplicable, and v4
		/// and later keep both.
		/// </summary>
		private void OnEnumerateTimersRequest(EnumerateTimersEventArgs e, int apiVer)
		{
			if (EnumerateTimersRequest != null)
			{
				EnumerateTimersRequest(this, e);
			}

			if (apiVer < 3)
			{
				e.ClearInternalTabName();
			}

			if (apiVer < 4)
			{
				e.ClearIsApplicable();	// NOTE: IsApplicable is a req. param in api v4.
			}
		}

		private void OnEnumerateSongsRequest(EnumerateSongsEventArgs e)
		{
			if (EnumerateSongsRequest != null)
			{
				EnumerateSongsRequest(this, e);
			}
		}

		private void OnToggleSong(ToggleSongEventArgs e)
		{
			if (ToggleSong != null)
			{
				ToggleSong(this, e);
			}
		}

		private void OnSetSongNumber(SetSongEventArgs e)
		{
			if (SetSongNumber != null)
			{
				SetSongNumber(this, e);
			}
		}

		private void OnToggleTimer(ToggleTimerEventArgs e)
		{
			if (ToggleTimer != null)
			{
				ToggleTimer(this, e);
			}
		}

		private void OnRingBell(BellEventArgs e)
		{
			if (RingBell != null)
			{
				RingBell(this, e);
			}
		}

		private void OnSystemDataRequest(ApiSystemEventArgs e)
		{
			if (SystemDataRequest != null)
			{
				SystemDataRequest(this, e);
			}
		}

		private void OnEnumerateMediaRequest(EnumerateMediaEventArgs e)
		{
			if (EnumerateMediaRequest != null)
			{
				EnumerateMediaRequest(this, e);
			}
		}

		private void OnChangeMedia(MediaChangeEventArgs e)
		{
			if (ChangeMedia != null)
			{
				ChangeMedia(this, e);
			}
		}

		private void OnGetThumbnailRequest(MediaThumbnailEventArgs e)
		{
			if (GetThumbnailRequest != null)
			{
				GetThumbnailRequest(this, e);
			}
		}

		private void OnGetMediaStatusRequest(MediaStatusEventArgs e)
		{
			if (GetMediaStatusRequest != null)
			{
				GetMediaStatusRequest(this, e);
			}
		}

		private void OnChangeMediaStatus(MediaStatusChangeEventArgs e)
		{
			if (ChangeMediaStatus != null)
			{
				ChangeMediaStatus(this, e);
			}
		}

		#endregion
	}
}
