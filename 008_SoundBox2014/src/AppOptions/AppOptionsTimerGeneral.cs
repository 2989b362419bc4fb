using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using SoundBox2014.Properties;
using SoundBox2014.Local;

namespace SoundBox2014.AppOptions
{
    /// <summary>
    /// Options page for the meeting timer bell, notifications, homepage timer and timing reports.
    /// Every property maps one-to-one to a user setting through Load and Save.
    /// </summary>
    class AppOptionsTimerGeneral : AppOptionsBase
    {
        /// <summary>
        /// Gets or sets whether the timer bell should be rung
        /// </summary>
        [PropertyOrderAttribute(1)]
        [LocalizedDisplayName("OPTION_TIMER_AUTO_BELL")]
        [LocalizedDescription("OPTION_TIMER_AUTO_BELL_D")]
        public bool AutoTimerBell
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether To advise the user the timer for the prior song has expired
        /// </summary>
        [PropertyOrderAttribute(2)]
        [LocalizedDisplayName("OPTION_TIMER_SHOW_BELL")]
        [LocalizedDescription("OPTION_TIMER_SHOW_BELL_D")]
        public bool ShowBell
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether user should be notified when the bell has rung with a toast notification
        /// </summary>
        [PropertyOrderAttribute(3)]
        [LocalizedDisplayName("OPTION_TIMER_BELL_TOAST")]
        [LocalizedDescription("OPTION_TIMER_BELL_TOAST_D")]
        public bool BellToast
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the timers should be adjusted to match the meeting duration
        /// </summary>
        [PropertyOrderAttribute(4)]
        [LocalizedDisplayName("OPTION_TIMER_AUTO_ADJUST")]
        [LocalizedDescription("OPTION_TIMER_AUTO_ADJUST_D")]
        public bool AutoAdjustTimers
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the home page should flash when the timer expires for the prior part
        /// </summary>
        [PropertyOrderAttribute(5)]
        [LocalizedDisplayName("OPTION_TIMER_HOMEPAGE")]
        [LocalizedDescription("OPTION_TIMER_HOMEPAGE_D")]
        public bool HomepageTimer
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the display on the homepage should flash
        /// </summary>
        [PropertyOrderAttribute(6)]
        [LocalizedDisplayName("OPTION_TIMER_FLASH_HOMEPAGE")]
        [LocalizedDescription("OPTION_TIMER_FLASH_HOMEPAGE_D")]
        public bool FlashHomepageTimer
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether time reports should automatically be generated
        /// </summary>
        [PropertyOrderAttribute(7)]
        [LocalizedDisplayName("OPTION_TIMER_GENERATE_REPORTS")]
        [LocalizedDescription("OPTION_TIMER_GENERATE_REPORTS_D")]
        public bool GenerateReports
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether old time reports should automatically be deleted
        /// </summary>
        [PropertyOrderAttribute(8)]
        [LocalizedDisplayName("OPTION_TIMER_PURGE_REPORTS")]
        [LocalizedDescription("OPTION_TIMER_PURGE_REPORTS_D")]
        public bool PurgeReports
        {
            get;
            set;
        }

        /// <summary>
        /// Saves the timer settings
        /// </summary>
        public override void Save()
        {
            // Property and setting names differ (for example AutoTimerBell maps to RingBell), so
            // Load must use the same pairs in reverse.
            Settings.Default.RingBell = AutoTimerBell;
            Settings.Default.AutoSetMeetingTimers = AutoAdjustTimers;
            Settings.Default.ShowTimerBell = ShowBell;
            Settings.Default.BellToast = BellToast;
            Settings.Default.HomePageTimer = HomepageTimer;
            Settings.Default.FlashHomePageTimer = FlashHomepageTimer;
            Settings.Default.GenerateTimingReports = GenerateReports;
            Settings.Default.DeleteOldTimingReports = PurgeReports;
        }

        /// <summary>
        /// Loads the timer settings
        /// </summary>
        public override void Load()
        {
            AutoTimerBell = Settings.Default.RingBell;
            AutoAdjustTimers = Settings.Default.AutoSetMeetingTimers;
            ShowBell = Settings.Default.ShowTimerBell;
            BellToast = Settings.Default.BellToast;
            HomepageTimer = Settings.Default.HomePageTimer;
            FlashHomepageTimer = Settings.Default.FlashHomePageTimer;
            GenerateReports = Settings.Default.GenerateTimingReports;
            PurgeReports = Settings.Default.DeleteOldTimingReports;
        }
    }
}
