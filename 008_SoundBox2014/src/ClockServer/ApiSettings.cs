/*
 * Snapshots eight remote-access options from the application options singleton when constructed.
 * SettingsChanged later compares that snapshot with the live values to report whether any has
 * changed since. The snapshot fields are readonly, so the baseline never moves, and a fresh
 * ApiSettings must be built to take a new one. A static helper separately builds a display string
 * naming the enabled remote features from the live options.
 */
using SoundBox2014.Properties;
using System.Collections.Generic;
using System.Linq;

namespace SoundBox2014.ClockServer
{
    internal class ApiSettings
    {
        private readonly bool _enableWebApi;
        private readonly bool _enableTimerApi;
        private readonly bool _enableMediaApi;
        private readonly bool _enableSongsApi;
        private readonly bool _enableClockApi;
        private readonly bool _enableUdp;
        private readonly bool _enableEvents;
        private readonly string _apiCode;
        public ApiSettings()
        {
            _enableWebApi = AppOptions.ApplicationOptions.Instance.RemoteSecurity.EnableApi;
            _enableTimerApi = AppOptions.ApplicationOptions.Instance.RemoteFunctions.EnableApiTimer;
            _enableMediaApi = AppOptions.ApplicationOptions.Instance.RemoteFunctions.EnableApiMedia;
            _enableSongsApi = AppOptions.ApplicationOptions.Instance.RemoteFunctions.EnableApiSongs;
            _enableClockApi = AppOptions.ApplicationOptions.Instance.RemoteFunctions.EnableClockTimerServer;
            _enableUdp = AppOptions.ApplicationOptions.Instance.RemoteSecurity.EnableUdp;
            _enableEvents = AppOptions.ApplicationOptions.Instance.RemoteFunctions.EnableEventNotifications;
            _apiCode = AppOptions.ApplicationOptions.Instance.RemoteSecurity.ApiCode;
        }

        /// <summary>
        /// True as soon as any one of the eight values differs from its snapshot. The API code is
        /// compared with string inequality, so a change of case, or from null to empty, also
        /// counts.
        /// </summary>
        public bool SettingsChanged
        {
            get
            {
                return _enableWebApi != AppOptions.ApplicationOptions.Instance.RemoteSecurity.EnableApi ||
                    _enableTimerApi != AppOptions.ApplicationOptions.Instance.RemoteFunctions.EnableApiTimer ||
                    _enableMediaApi != AppOptions.ApplicationOptions.Instance.RemoteFunctions.EnableApiMedia ||
                    _enableSongsApi != AppOptions.ApplicationOptions.Instance.RemoteFunctions.EnableApiSongs ||
                    _enableClockApi != AppOptions.ApplicationOptions.Instance.RemoteFunctions.EnableClockTimerServer ||
                    _enableUdp != AppOptions.ApplicationOptions.Instance.RemoteSecurity.EnableUdp ||
                    _enableEvents != AppOptions.ApplicationOptions.Instance.RemoteFunctions.EnableEventNotifications ||
                    _apiCode != AppOptions.ApplicationOptions.Instance.RemoteSecurity.ApiCode;
            }
        }

        /// <summary>
        /// Reads the live options, not a snapshot, and lists features in a fixed order: timer,
        /// media, songs, events, UDP. The web API and clock server switches are not listed. With
        /// only timer and UDP on, it returns those two resource strings joined by a comma inside
        /// parentheses. With none on, it returns "()".
        /// </summary>
        public static string GetEnabledApisAsText()
        {
            var apis = new List<string>();

            if (AppOptions.ApplicationOptions.Instance.RemoteFunctions.EnableApiTimer)
                apis.Add(Resources.API_TIMER);

            if (AppOptions.ApplicationOptions.Instance.RemoteFunctions.EnableApiMedia)
                apis.Add(Resources.API_MEDIA);

            if (AppOptions.ApplicationOptions.Instance.RemoteFunctions.EnableApiSongs)
                apis.Add(Resources.API_SONGS);

            if (AppOptions.ApplicationOptions.Instance.RemoteFunctions.EnableEventNotifications)
                apis.Add(Resources.EVENTS);

            if (AppOptions.ApplicationOptions.Instance.RemoteSecurity.EnableUdp)
                apis.Add(Resources.API_UDP);

            return "(" + string.Join(", ", apis) + ")";
        }
    }
}
