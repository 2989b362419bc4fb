/*
 * Holds the application's user-facing settings in one shared object that an Xceed property grid
 * can show, grouped into six localized, ordered categories of expandable sub-option groups plus a
 * few plain values. Load copies values out of the generated Settings store into this object, asks
 * each sub-option group to load its own values, then validates. Save writes everything back and
 * commits the store, but only after a Load has run. Window geometry and state skip this cycle and
 * read or write the store directly. The attribute classes at the end turn resource keys into the
 * category, name and description text the grid displays.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using log4net;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace SoundBox2014.AppOptions
{
	// Change the displayed order for each category:
	[LocalizedCategoryOrder("OPTION_CATEGORY_MEDIA", 0)]
	[LocalizedCategoryOrder("OPTION_CATEGORY_AUDIO", 1)]
	[LocalizedCategoryOrder("OPTION_CATEGORY_LYRICS", 2)]
	[LocalizedCategoryOrder("OPTION_CATEGORY_TIMER", 3)]
	[LocalizedCategoryOrder("OPTION_CATEGORY_REMOTES", 4)]
	[LocalizedCategoryOrder("OPTION_CATEGORY_MISC", 5)]
	internal class ApplicationOptions
	{
		/// <summary>
		/// The only instance, since the constructor is private, so all callers share its state.
		/// </summary>
		public static readonly ApplicationOptions Instance = new ApplicationOptions();
		static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Set only at the end of Load; Save does nothing while it is false, so a Save before any
		/// Load cannot overwrite the store with the empty lists that ToStringCollection builds from
		/// the still-null list properties.
		/// </summary>
		bool _loaded;

		/// <summary>
		/// Zero point for MtgEndTime: the stored value counts seconds after this fixed moment.
		/// </summary>
		readonly DateTime _baseDateTime = new DateTime(2016, 1, 1);
		/// <summary>
		/// Raw seconds since _baseDateTime; Load and Save copy it to and from the store, and the
		/// MtgEndTime property converts it.
		/// </summary>
		long  _mtgEndTime;

		private ApplicationOptions() 
		{
			// Every group is created here so that none is null when Load and Save call into them;
			// their values come from the store only when Load runs.
			BackgroundMusic = new AppOptionsBackgroundMusic();
			AdaptiveTiming = new AppOptionsAdaptiveTimer();
			SlideShows = new AppOptionsSlideShows();
			ScrollingLyrics = new AppOptionsScrollingLyrics();
			Videos = new AppOptionsVideos();
			Images = new AppOptionsImages();
			Recording = new AppOptionsRecording();
			Playback = new AppOptionsPlayback();
			MediaGeneral = new AppOptionsMediaGeneral();
			TimerWindow = new AppOptionsTimerWindow();
			TimerGeneral = new AppOptionsTimerGeneral();
			RemoteFunctions = new AppOptionsRemoteFunctions();
			RemoteSecurity = new AppOptionsRemoteSecurity();
			CountdownTimer = new AppOptionsCountdown();
			LyricsGeneral = new AppOptionsLyricsGeneral();
			FolioLyrics = new AppOptionsFolioLyrics();
			VideoLyrics = new AppOptionsVideoLyrics();
			Dropbox = new AppOptionsDropbox();
		}

		#region Group Tabs
		/// <summary>
		/// PropertyOrder sorts a group only within its own category, so each category's numbering
		/// restarts at 1.
		/// </summary>
		[LocalizedCategory("OPTION_CATEGORY_REMOTES")]
		[PropertyOrder(1)]
		[LocalizedDisplayName("OPTION_REMOTES_SECURITY")]
		[LocalizedDescription("OPTION_REMOTES_SECURITY_D")]
		[ExpandableObject]
		public AppOptionsRemoteSecurity RemoteSecurity { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_REMOTES")]
		[PropertyOrder(2)]
		[LocalizedDisplayName("OPTION_REMOTES_FUNCS")]
		[LocalizedDescription("OPTION_REMOTES_FUNCS_D")]
		[ExpandableObject]
		public AppOptionsRemoteFunctions RemoteFunctions { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_TIMER")]
		[PropertyOrder(1)]
		[LocalizedDisplayName("OPTION_TIMER_GENERAL")]
		[LocalizedDescription("OPTION_TIMER_GENERAL_D")]
		[ExpandableObject]
		public AppOptionsTimerGeneral TimerGeneral { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_TIMER")]
		[PropertyOrder(2)]
		[LocalizedDisplayName("OPTION_TIMER_WINDOW")]
		[LocalizedDescription("OPTION_TIMER_WINDOW_D")]
		[ExpandableObject]
		public AppOptionsTimerWindow TimerWindow { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_TIMER")]
		[PropertyOrder(3)]
		[LocalizedDisplayName("OPTION_TIMER_ADAPTIVE")]
		[LocalizedDescription("OPTION_TIMER_ADAPTIVE_D")]
		[ExpandableObject]
		public AppOptionsAdaptiveTimer AdaptiveTiming { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_TIMER")]
		[PropertyOrder(4)]
		[LocalizedDisplayName("OPTION_TIMER_COUNTDOWN")]
		[LocalizedDescription("OPTION_TIMER_COUNTDOWN_D")]
		[ExpandableObject]
		public AppOptionsCountdown CountdownTimer { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_LYRICS")]
		[PropertyOrder(1)]
		[LocalizedDisplayName("OPTION_LYRICS_GENERAL")]
		[LocalizedDescription("OPTION_LYRICS_GENERAL_D")]
		[ExpandableObject]
		public AppOptionsLyricsGeneral LyricsGeneral { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_LYRICS")]
		[PropertyOrder(2)]
		[LocalizedDisplayName("OPTION_LYRICS_VIDEO")]
		[LocalizedDescription("OPTION_LYRICS_VIDEO_D")]
		[ExpandableObject]
		public AppOptionsVideoLyrics VideoLyrics { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_LYRICS")]
		[PropertyOrder(3)]
		[LocalizedDisplayName("OPTION_LYRICS_FOLIO")]
		[LocalizedDescription("OPTION_LYRICS_FOLIO_D")]
		[ExpandableObject]
		public AppOptionsFolioLyrics FolioLyrics { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_LYRICS")]
		[PropertyOrder(4)]
		[LocalizedDisplayName("OPTION_LYRICS_SCROLLING")]
		[LocalizedDescription("OPTION_LYRICS_SCROLLING_D")]
		[ExpandableObject]
		public AppOptionsScrollingLyrics ScrollingLyrics { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_MEDIA")]
		[PropertyOrder(1)]
		[LocalizedDisplayName("OPTION_MEDIA_GENERAL")]
		[LocalizedDescription("OPTION_MEDIA_GENERAL_D")]
		[ExpandableObject]
		public AppOptionsMediaGeneral MediaGeneral { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_MEDIA")]
		[PropertyOrder(2)]
		[LocalizedDisplayName("OPTION_MEDIA_VIDEOS")]
		[LocalizedDescription("OPTION_MEDIA_VIDEOS_D")]
		[ExpandableObject]
		public AppOptionsVideos Videos { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_MEDIA")]
		[PropertyOrder(3)]
		[LocalizedDisplayName("OPTION_MEDIA_IMAGES")]
		[LocalizedDescription("OPTION_MEDIA_IMAGES_D")]
		[ExpandableObject]
		public AppOptionsImages Images { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_MEDIA")]
		[PropertyOrder(4)]
		[LocalizedDisplayName("OPTION_MEDIA_IMAGE_FOLDER")]
		[LocalizedDescription("OPTION_MEDIA_IMAGE_FOLDER_D")]
		[ExpandableObject]
		public AppOptionsSlideShows SlideShows { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_MEDIA")]
		[PropertyOrder(5)]
		[LocalizedDisplayName("OPTION_MEDIA_DROPBOX")]
		[LocalizedDescription("OPTION_MEDIA_DROPBOX_D")]
		[ExpandableObject]
		public AppOptionsDropbox Dropbox { get; set; }

		/// <summary>
		/// A plain list rather than an expandable group; Load and Save pass it through
		/// StringCollectionToList and ToStringCollection, which drop null or empty entries and trim
		/// the rest.
		/// </summary>
		[LocalizedCategory("OPTION_CATEGORY_MISC")]
		[PropertyOrder(1)]
		[LocalizedDisplayName("OPTION_MISC_CONGS")]
		[LocalizedDescription("OPTION_MISC_CONGS_D")]
		public List<string> Congregations { get; set; }

		/// <summary>
		/// Persisted under the MonitorNames setting, not under a setting with this property's name.
		/// </summary>
		[LocalizedCategory("OPTION_CATEGORY_MISC")]
		[PropertyOrder(2)]
		[LocalizedDisplayName("OPTION_MISC_DISPLAYS")]
		[LocalizedDescription("OPTION_MISC_DISPLAYS_D")]
		public List<string> DisplayNames { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_MISC")]
		[PropertyOrder(3)]
		[LocalizedDisplayName("OPTION_MISC_INTERNET")]
		[LocalizedDescription("OPTION_MISC_INTERNET_D")]
		public bool TestInternet { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_MISC")]
		[PropertyOrder(4)]
		[LocalizedDisplayName("OPTION_MISC_BOOKMARKS")]
		[LocalizedDescription("OPTION_MISC_BOOKMARKS_D")]
		public bool NavBtnBookmarks { get; set; }
		
		[LocalizedCategory("OPTION_CATEGORY_MISC")]
		[PropertyOrder(5)]
		[LocalizedDisplayName("OPTION_MISC_ANALYTICS")]
		[LocalizedDescription("OPTION_MISC_ANALYTICS_D")]
		public bool UseAnalytics { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_AUDIO")]
		[PropertyOrder(1)]
		[LocalizedDisplayName("OPTION_AUDIO_PLAYBACK")]
		[LocalizedDescription("OPTION_AUDIO_PLAYBACK_D")]
		[ExpandableObject]
		public AppOptionsPlayback Playback { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_AUDIO")]
		[PropertyOrder(2)]
		[LocalizedDisplayName("OPTION_AUDIO_RECORDING")]
		[LocalizedDescription("OPTION_AUDIO_RECORDING_D")]
		[ExpandableObject]
		public AppOptionsRecording Recording { get; set; }

		[LocalizedCategory("OPTION_CATEGORY_AUDIO")]
		[PropertyOrder(3)]
		[LocalizedDisplayName("OPTION_AUDIO_BACKGROUND")]
		[LocalizedDescription("OPTION_AUDIO_BACKGROUND_D")]
		[ExpandableObject]
		public AppOptionsBackgroundMusic BackgroundMusic { get; set; }
		#endregion

		#region View Model
		/// <summary>
		/// Hidden from the grid; Load fills it from the MonitorIds setting.
		/// </summary>
		[Browsable(false)]
		public List<string> MonitorIds { get; set; }
		#endregion

		/// <summary>
		/// Reads happen in a fixed order: plain values first, then each group, then Validate, so
		/// validation sees the loaded group values rather than the constructor defaults.
		/// </summary>
		public void Load(bool reset)
		{
			_log.Debug(@"Loading");
			// With reset true, every stored setting returns to its default before anything is
			// read, so the values below and each group's Load all see defaults.
			if (reset)
			{
				_log.Debug(@"Resetting all application options");
				Properties.Settings.Default.Reset();
				Properties.Settings.Default.SettingsUpgradeRequired = false;
			}

			TestInternet = Properties.Settings.Default.TestInternet;
			NavBtnBookmarks = Properties.Settings.Default.NavBtnBookmarks;
			UseAnalytics = Properties.Settings.Default.UseAnalytics;
			Congregations = StringCollectionToList(Properties.Settings.Default.Congregations);
			DisplayNames = StringCollectionToList(Properties.Settings.Default.MonitorNames);
			MonitorIds = StringCollectionToList(Properties.Settings.Default.MonitorIds);

			// Kept as raw seconds; the MtgEndTime property converts them only when it is read or
			// set.
			_mtgEndTime = Properties.Settings.Default.MtgEndTime;

			BackgroundMusic.Load();
			AdaptiveTiming.Load();
			SlideShows.Load();
			ScrollingLyrics.Load();
			Videos.Load();
			Images.Load();
			Recording.Load();
			Playback.Load();
			MediaGeneral.Load();
			TimerWindow.Load();
			TimerGeneral.Load();
			RemoteFunctions.Load();
			RemoteSecurity.Load();
			CountdownTimer.Load();
			LyricsGeneral.Load();
			FolioLyrics.Load();
			VideoLyrics.Load();
			Dropbox.Load();
			// Must follow the group loads, because it checks values that ScrollingLyrics and
			// SlideShows have just read.
			Validate();

			_loaded = true;
		}

		/// <summary>
		/// Only these two groups take part in validation; the other groups are used as loaded.
		/// </summary>
		private void Validate()
		{
			ScrollingLyrics.Validate();
			SlideShows.Validate();
		}

		/// <summary>
		/// Writes the plain values and each group back into the in-memory store.
		/// Settings.Default.Save then commits the whole store at once, including the window values
		/// that the properties below have already placed there.
		/// </summary>
		public void Save()
		{
			if (!_loaded) return;

			Properties.Settings.Default.TestInternet = TestInternet;
			Properties.Settings.Default.NavBtnBookmarks = NavBtnBookmarks;
			Properties.Settings.Default.UseAnalytics = UseAnalytics;
			Properties.Settings.Default.Congregations = ToStringCollection(Congregations);
			Properties.Settings.Default.MonitorNames = ToStringCollection(DisplayNames);
			Properties.Settings.Default.MtgEndTime = _mtgEndTime;
			
			BackgroundMusic.Save();
			AdaptiveTiming.Save();
			SlideShows.Save();
			ScrollingLyrics.Save();
			Videos.Save();
			Images.Save();
			Recording.Save();
			Playback.Save();
			MediaGeneral.Save();
			TimerWindow.Save();
			TimerGeneral.Save();
			RemoteFunctions.Save();
			RemoteSecurity.Save();
			CountdownTimer.Save();
			LyricsGeneral.Save();
			FolioLyrics.Save();
			VideoLyrics.Save();
			Dropbox.Save();

			Properties.Settings.Default.Save();
		}

		/// <summary>
		/// Builds a new list even for a null collection, so Load never leaves the list properties
		/// null. Null or empty entries are skipped and the others are trimmed. The emptiness check
		/// runs before the trim, so {" A ", "", "  "} becomes ["A", ""].
		/// </summary>
		List<string> StringCollectionToList(StringCollection sc)
		{
			var list = new List<string>();
			if (sc != null)
			{
				foreach (var s in sc)
				{
					if (!string.IsNullOrEmpty(s))
					{
						list.Add(s.Trim());
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Reverses StringCollectionToList with the same filter, and a null list yields an empty
		/// collection. Applied to ["A", ""] it gives {"A"}, so a whitespace-only entry read by Load
		/// is gone after the next Save.
		/// </summary>
		StringCollection ToStringCollection(List<string> sList)
		{
			var sc = new StringCollection();

			if (sList != null)
			{
				foreach (var s in sList)
				{
					if (!string.IsNullOrEmpty(s))
					{
						sc.Add(s.Trim());
					}
				}
			}

			return sc;
		}

		#region Non-Visible Properties
		[Browsable(false)]
		public DateTime MtgEndTime
		{
			// Example: a stored 90 reads back as the base moment plus 90 seconds.
			get { return _baseDateTime.AddSeconds(_mtgEndTime); }
			// The cast drops fractions of a second, so a value 1.5 seconds after the base stores 1
			// and reads back as the base plus 1 second; a value before the base stores a negative
			// count.
			set { _mtgEndTime = (int)(value - _baseDateTime).TotalSeconds; }
		}

		[Browsable(false)]
		public double WindowTop
		{
			// The window properties go straight to the store and keep no copy here. A value set
			// before Load is visible at once, but it reaches disk only through Save, which needs
			// Load to have run.
			get { return Properties.Settings.Default.WindowTop; }
			set { Properties.Settings.Default.WindowTop = value; }
		}

		[Browsable(false)]
		public double WindowLeft
		{
			get { return Properties.Settings.Default.WindowLeft; }
			set { Properties.Settings.Default.WindowLeft = value; }
		}

		[Browsable(false)]
		public double WindowHeight
		{
			get { return Properties.Settings.Default.WindowHeight; }
			set { Properties.Settings.Default.WindowHeight = value; }
		}

		[Browsable(false)]
		public double WindowWidth
		{
			get { return Properties.Settings.Default.WindowWidth; }
			set { Properties.Settings.Default.WindowWidth = value; }
		}

		[Browsable(false)]
		public WindowState WindowState
		{
			get { return Properties.Settings.Default.WindowsState; }
			set { Properties.Settings.Default.WindowsState = value; }
		}
		#endregion
	}

	/// <summary>
	/// Resolves the category key to its resource text before handing it to Xceed's order attribute,
	/// so the order applies to the same display text that LocalizedCategory produces from the same
	/// key.
	/// </summary>
	internal class LocalizedCategoryOrderAttribute : CategoryOrderAttribute
	{
		public LocalizedCategoryOrderAttribute(string categoryName, int order) : 
			base(Properties.Resources.ResourceManager.GetString(categoryName), order) { }
	}

	internal class LocalizedDisplayNameAttribute : DisplayNameAttribute
	{
		readonly string _resourceName;

		public LocalizedDisplayNameAttribute(string resourceName)
		{
			_resourceName = resourceName;
		}

		/// <summary>
		/// The text is looked up on each read rather than in the constructor, so it follows the
		/// resource culture that is current at the time of the read.
		/// </summary>
		public override string DisplayName
		{
			get{ return Properties.Resources.ResourceManager.GetString(_resourceName); }
		}
	}

	internal class LocalizedCategoryAttribute : CategoryAttribute
	{
		readonly string _resourceName;

		public LocalizedCategoryAttribute(string resourceName)
		{
			_resourceName = resourceName;
		}

		/// <summary>
		/// CategoryAttribute's Category getter asks this method for text and uses the result in
		/// place of the base name; the argument is ignored and the stored key is looked up instead.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			return Properties.Resources.ResourceManager.GetString(_resourceName);
		}
	}

	internal class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		readonly string _resourceName;

		public LocalizedDescriptionAttribute(string resourceName)
		{
			_resourceName = resourceName;
		}

		/// <summary>
		/// Uses the same lookup-on-read pattern as LocalizedDisplayNameAttribute, here for the
		/// description text.
		/// </summary>
		public override string Description
		{
			get { return Properties.Resources.ResourceManager.GetString(_resourceName); }
		}
	}
}
