/*
 * Holds five on/off switches for remote features, shown in a property grid, and copies them to and
 * from the application settings. PropertyOrder sets their grid order apart from declaration order:
 * media API, timer API, songs API, clock timer server, then event notifications.
 */
using System.ComponentModel;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace SoundBox2014.AppOptions
{
	class AppOptionsRemoteFunctions : AppOptionsBase
	{

		#region Category
		[Category]
		[PropertyOrder(5)]
		[LocalizedDisplayName("OPTION_REMOTES_ENABLE_EVENTS")]
		[LocalizedDescription("OPTION_REMOTES_ENABLE_EVENTS_D")]
		public bool EnableEventNotifications { get; set; }

		[Category]
		[PropertyOrder(4)]
		[LocalizedDisplayName("OPTION_TIMER_ENABLE_CLOCK_SERVER")]
		[LocalizedDescription("OPTION_TIMER_ENABLE_CLOCK_SERVER_D")]
		public bool EnableClockTimerServer { get; set; }

		[Category]
		[PropertyOrder(2)]
		[LocalizedDisplayName("OPTION_REMOTES_API_TIMER")]
		[LocalizedDescription("OPTION_REMOTES_API_TIMER_D")]
		public bool EnableApiTimer { get; set; }

		[Category]
		[PropertyOrder(3)]
		[LocalizedDisplayName("OPTION_REMOTES_API_SONGS")]
		[LocalizedDescription("OPTION_REMOTES_API_SONGS_D")]
		public bool EnableApiSongs { get; set; }

		[Category]
		[PropertyOrder(1)]
		[LocalizedDisplayName("OPTION_REMOTES_API_MEDIA")]
		[LocalizedDescription("OPTION_REMOTES_API_MEDIA_D")]
		public bool EnableApiMedia { get; set; }
		#endregion


		/// <summary>
		/// Save and Load touch the same five settings; a new switch needs a line in both, or it is
		/// never stored or never restored.
		/// </summary>
		public override void Save()
		{
			Properties.Settings.Default.EnableClockTimerServer = EnableClockTimerServer;
			Properties.Settings.Default.EnableAPIMedia = EnableApiMedia;
			Properties.Settings.Default.EnableAPISongs = EnableApiSongs;
			Properties.Settings.Default.EnableAPITimer = EnableApiTimer;
			// Event notifications are kept under the UdpEventNotifications setting, so the
			// property and setting names differ.
			Properties.Settings.Default.UdpEventNotifications = EnableEventNotifications;
		}

		public override void Load()
		{
			EnableClockTimerServer = Properties.Settings.Default.EnableClockTimerServer;
			EnableApiMedia = Properties.Settings.Default.EnableAPIMedia;
			EnableApiSongs = Properties.Settings.Default.EnableAPISongs;
			EnableApiTimer = Properties.Settings.Default.EnableAPITimer;
			EnableEventNotifications = Properties.Settings.Default.UdpEventNotifications;
		}
	}
}
