using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using System.ComponentModel;

namespace SoundBox2014.AppOptions
{
    /// <summary>
    /// Stores App Options for Media Tab
    /// </summary>
    class AppOptionsMediaGeneral : AppOptionsBase
    {
        /// <summary>
        /// Whether to periodically purge the Media Calendar
        /// </summary>
        [Category]
        [PropertyOrder(5)]
        [LocalizedDisplayName("OPTION_MEDIA_PURGE_CALENDAR")]
        [LocalizedDescription("OPTION_MEDIA_PURGE_CALENDAR_D")]
        public bool PurgeCalendar { get; set; }

        /// <summary>
        /// Whether to show the Media Calendar button
        /// </summary>
        [Category]
        [PropertyOrder(3)]
        [LocalizedDisplayName("OPTION_MEDIA_SHOW_CAL")]
        [LocalizedDescription("OPTION_MEDIA_SHOW_CAL_D")]
        public bool ShowMediaCalendarBtn { get; set; }

        /// <summary>
        /// Whether to show the Media Folder button
        /// </summary>
        [Category]
        [PropertyOrder(4)]
        [LocalizedDisplayName("OPTION_MEDIA_SHOW_FOLDER_BTN")]
        [LocalizedDescription("OPTION_MEDIA_SHOW_FOLDER_BTN_D")]
        public bool ShowFolderButton { get; set; }

        /// <summary>
        /// Whether to rename media with the code prior to importing
        /// </summary>
        [Category]
        [PropertyOrder(6)]
        [LocalizedDisplayName("OPTION_MEDIA_RENAME_ON_DRAG_DROP")]
        [LocalizedDescription("OPTION_MEDIA_RENAME_ON_DRAG_DROP_D")]
        public bool RenameMediaOnDragAndDrop { get; set; }

        /// <summary>
        /// Whether to use media titles
        /// </summary>
        [Category]
        [PropertyOrder(7)]
        [LocalizedDisplayName("OPTION_MEDIA_USE_TITLES")]
        [LocalizedDescription("OPTION_MEDIA_USE_TITLES_D")]
        public bool UseMediaTitles { get; set; }
        
        /// <summary>
        /// Whether to color code media entries
        /// </summary>
        [Category]
        [PropertyOrder(9)]
        [LocalizedDisplayName("OPTION_MEDIA_COLOR_BARS")]
        [LocalizedDescription("OPTION_MEDIA_COLOR_BARS_D")]
        public bool ColorBars { get; set; }
        /// <summary>
        /// Whether to remove the listing numbers
        /// </summary>
        [Category]
        [PropertyOrder(8)]
        [LocalizedDisplayName("OPTION_MEDIA_STRIP_LISTING_NOS")]
        [LocalizedDescription("OPTION_MEDIA_STRIP_LISTING_NOS_D")]
        public bool StripListingNos { get; set; }


        /// <summary>
        /// Whether to show tooltips on media items
        /// </summary>
        [Category]
        [PropertyOrder(10)]
        [LocalizedDisplayName("OPTION_MEDIA_ITEM_TOOLTIPS")]
        [LocalizedDescription("OPTION_MEDIA_ITEM_TOOLTIPS_D")]
        public bool ItemTooltips { get; set; }

        /// <summary>
        /// Whether to lock the media target
        /// </summary>
        [Category]
        [PropertyOrder(1)]
        [LocalizedDisplayName("OPTION_MEDIA_LOCK_TARGET")]
        [LocalizedDescription("OPTION_MEDIA_LOCK_TARGET_D")]
        public bool LockMediaTarget { get; set; }
        /// <summary>
        /// Whether to remember the monitor used for media
        /// </summary>
        [Category]
        [PropertyOrder(0)]
        [LocalizedDisplayName("OPTION_MEDIA_REMEMBER_MONITOR")]
        [LocalizedDescription("OPTION_MEDIA_REMEMBER_MONITOR_D")]
        public bool RememberMediaMonitor { get; set; }

        /// <summary>
        /// Whether to remove the Windows TaskBar
        /// </summary>
        [Category]
        [PropertyOrder(11)]
        [LocalizedDisplayName("OPTION_MEDIA_REMOVE_TASKBAR")]
        [LocalizedDescription("OPTION_MEDIA_REMOVE_TASKBAR_D")]
        public bool RemoveTaskBar { get; set; }

        /// <summary>
        /// Whether to enable media sharing
        /// </summary>
        [Category]
        [PropertyOrder(2)]
        [LocalizedDisplayName("OPTION_MEDIA_SHARE")]
        [LocalizedDescription("OPTION_MEDIA_SHARE_D")]
        public bool ShareMedia { get; set; }

        /// <summary>
        /// Whether to enable a second window to mirror the 
        /// media screen to another monitor
        /// </summary>
        [Category]
        [PropertyOrder(12)]
        [LocalizedDisplayName("OPTION_MEDIA_MIRROR")]
        [LocalizedDescription("OPTION_MEDIA_MIRROR_D")]
        public bool EnableMirror { get; set; }

        /// <summary>
        /// Whether to use shared display mode
        /// </summary>
        [Category]
        [PropertyOrder(13)]
        [LocalizedDisplayName("OPTION_MEDIA_SHARED_DISPLAY")]
        [LocalizedDescription("OPTION_MEDIA_SHARED_DISPLAY_D")]
        public bool JWLMode { get; set; }

        /// <summary>
        /// Holds the video monitor display id
        /// </summary>
        [Browsable(false)]
        public int VideoMonitorIndex
        {
            // A stored negative index reads as 0, so callers always get a value of 0 or more.
            get
            {
                var index = Properties.Settings.Default.VideoMonitorIndex;
                return index <= 0 ? 0 : index;
            }
            // Negative values are clamped to 0 before storing.
            set { Properties.Settings.Default.VideoMonitorIndex = value > 0 ? value : 0; }
        }

        /// <summary>
        /// Each grid property maps one-to-one to a stored setting, and several names differ:
        /// EnableMirror is UseMirror, RememberMediaMonitor is RememberVideoDisplay, ColorBars is
        /// ColorCodedItems.
        /// </summary>
        public override void Save()
        {
            Properties.Settings.Default.SharedMedia = ShareMedia;
            Properties.Settings.Default.UseMirror = EnableMirror;
            Properties.Settings.Default.JWLMode = JWLMode;
            Properties.Settings.Default.RemoveTaskbar = RemoveTaskBar;
            Properties.Settings.Default.UseMediaTitles = UseMediaTitles;
            Properties.Settings.Default.RememberVideoDisplay = RememberMediaMonitor;
            Properties.Settings.Default.ShowMediaFolderBtn = ShowFolderButton;
            Properties.Settings.Default.RenameMediaOnDragAndDrop = RenameMediaOnDragAndDrop;
            Properties.Settings.Default.LockMediaTarget = LockMediaTarget;
            Properties.Settings.Default.ShowMediaCalendarBtn = ShowMediaCalendarBtn;
            Properties.Settings.Default.ShowMediaTooltips = ItemTooltips;
            Properties.Settings.Default.StripListingNos = StripListingNos;
            Properties.Settings.Default.ColorCodedItems = ColorBars;
            Properties.Settings.Default.PurgeMediaCalendar = PurgeCalendar;
        }

        public override void Load()
        {
            ShareMedia = Properties.Settings.Default.SharedMedia;
            EnableMirror = Properties.Settings.Default.UseMirror;
            JWLMode = Properties.Settings.Default.JWLMode;
            RemoveTaskBar = Properties.Settings.Default.RemoveTaskbar;
            UseMediaTitles = Properties.Settings.Default.UseMediaTitles;
            RememberMediaMonitor = Properties.Settings.Default.RememberVideoDisplay;
            ShowFolderButton = Properties.Settings.Default.ShowMediaFolderBtn;
            RenameMediaOnDragAndDrop = Properties.Settings.Default.RenameMediaOnDragAndDrop;
            LockMediaTarget = Properties.Settings.Default.LockMediaTarget;
            ShowMediaCalendarBtn = Properties.Settings.Default.ShowMediaCalendarBtn;
            ItemTooltips = Properties.Settings.Default.ShowMediaTooltips;
            StripListingNos = Properties.Settings.Default.StripListingNos;
            ColorBars = Properties.Settings.Default.ColorCodedItems;
            PurgeCalendar = Properties.Settings.Default.PurgeMediaCalendar;

            // When the monitor is not to be remembered, the stored index goes back to 0 each time
            // the page loads, so an earlier choice is lost. This has to run after
            // RememberMediaMonitor is loaded above.
            if(!RememberMediaMonitor)
            {
                VideoMonitorIndex = 0;
            }
        }

    }
}
