/*
 * Holds the background-music options and moves them between the property grid and the application
 * settings. Volume is kept as a fraction and shown as a percent string, and the auto-stop delay is
 * shown as one of six resource strings drawn from AutoStopSource. Load reads the stored on/off
 * flag and seconds and picks the string of the smallest bucket that covers them. Save turns the
 * chosen string back into a flag and a fixed number of seconds.
 */
using System;
using System.ComponentModel;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace SoundBox2014.AppOptions
{
    /// <summary>
    /// Manages reading and writing of application options relating to background music
    /// </summary>
    public class AppOptionsBackgroundMusic : AppOptionsBase
    {
        #region private members

        /// <summary>
        /// Fraction of full volume, for example 0.7f for 70%. Volume and VolumeStr both read and
        /// write this field.
        /// </summary>
        private float _backgroundMusicVolume;
        /// <summary>
        /// Set only by Load, from the raw stored seconds. Changing AutoStopStr in the grid does not
        /// update it.
        /// </summary>
        private int _autoStopSecs;

        #endregion

        #region public members

        [PropertyOrder(0)]
        [LocalizedDisplayName("OPTION_AUDIO_MISC_MUSIC")]
        [LocalizedDescription("OPTION_AUDIO_MISC_MUSIC_D")]
        public bool FromMiscFolder
        {
            get;
            set;
        }

        [PropertyOrder(1)]
        [LocalizedDisplayName("OPTION_AUDIO_BACKGROUND_LAUNCH")]
        [LocalizedDescription("OPTION_AUDIO_BACKGROUND_LAUNCH_D")]
        public bool PlayOnLaunch
        {
            get;
            set;
        }

        [PropertyOrder(2)]
        [LocalizedDisplayName("OPTION_AUDIO_STOP_BACKGROUND")]
        [LocalizedDescription("OPTION_AUDIO_STOP_BACKGROUND_D")]
        [ItemsSource(typeof(AutoStopSource))]
        public string AutoStopStr
        {
            // Holds the selected resource string itself. Save decodes it, so it must equal one of
            // the AutoStopSource items for any delay other than three minutes to be saved.
            get;
            set;
        }

        [Browsable(false)]
        public int AutoStopSecs
        {
            get
            {
                return _autoStopSecs;
            }
        }

        [PropertyOrder(3)]
        [LocalizedDisplayName("OPTION_AUDIO_BACKGROUND_VOL")]
        [LocalizedDescription("OPTION_AUDIO_BACKGROUND_VOL_D")]
        [ItemsSource(typeof(VolumeSource))]
        public string VolumeStr
        {
            get
            {
                // The stored fraction is turned into a whole percent by
                // Utils.FloatToNearestTenPercent before the percent sign is appended.
                int volumePercent = Utils.FloatToNearestTenPercent(_backgroundMusicVolume);
                return string.Format("{0}%", volumePercent);
            }

            set
            {
                int val;
                // Drops the last character, taken to be the percent sign, and parses the rest:
                // "70%" becomes 70 and then 0.7f. If parsing fails the volume is left unchanged.
                // An empty string makes Substring throw, because the length passed would be -1.
                if (int.TryParse(value.Substring(0, value.Length - 1), out val))
                {
                    _backgroundMusicVolume = val / 100.0f;
                }
            }
        }

        [PropertyOrder(4)]
        [LocalizedDisplayName("OPTION_AUDIO_BACKGROUND_SNIPPETS")]
        [LocalizedDescription("OPTION_AUDIO_BACKGROUND_SNIPPETS_D")]
        public bool UseSnippets
        {
            get;
            set;
        }

        [PropertyOrder(5)]
        [LocalizedDisplayName("OPTION_AUDIO_BACKGROUND_IMAGE")]
        [LocalizedDescription("OPTION_AUDIO_BACKGROUND_IMAGE_D")]
        public bool PairBackgroundAudioAndImage
        {
            get;
            set;
        }

        [Browsable(false)]
        public float Volume
        {
            get
            {
                return _backgroundMusicVolume;
            }
            set
            {
                _backgroundMusicVolume = value;
            }
        } 

        #endregion

        public override void Load()
        {
            PlayOnLaunch = Properties.Settings.Default.BackgroundOnLaunch;
            UseSnippets = Properties.Settings.Default.BackgroundSnippets;
            FromMiscFolder = Properties.Settings.Default.MiscBackgroundMusic;
            Volume = Properties.Settings.Default.BackgroundVolume;
            PairBackgroundAudioAndImage = Properties.Settings.Default.BackgroundImageOnMusicOnly;

            // When auto-stop is switched off, the stored seconds are ignored and the delay reads
            // as zero.
            if (Properties.Settings.Default.AutoStopBackground == false)
            {
                _autoStopSecs = 0;
                AutoStopStr = Properties.Resources.AUTO_STOP_NO;
            }
            else
            {
                _autoStopSecs = Properties.Settings.Default.AutoStopBackgroundSecs;
                // Picks the smallest bucket that covers the stored seconds: 45 gives one minute,
                // 121 or more gives three minutes, and zero or less gives no auto-stop.
                // _autoStopSecs keeps the raw value, so after loading 45, AutoStopSecs reports 45
                // while the grid shows one minute.
                if (_autoStopSecs <= 0)
                {
                    AutoStopStr = Properties.Resources.AUTO_STOP_NO;
                }
                else if (_autoStopSecs <= 15)
                {
                    AutoStopStr = Properties.Resources.AUTO_STOP_15_SECS;
                }
                else if (_autoStopSecs <= 30)
                {
                    AutoStopStr = Properties.Resources.AUTO_STOP_30_SECS;
                }
                else if (_autoStopSecs <= 60)
                {
                    AutoStopStr = Properties.Resources.AUTO_STOP_1_MIN;
                }
                else if (_autoStopSecs <= 120)
                {
                    AutoStopStr = Properties.Resources.AUTO_STOP_2_MIN;
                }
                else
                {
                    AutoStopStr = Properties.Resources.AUTO_STOP_3_MIN;
                }
            }
        }

        public override void Save()
        {
            Properties.Settings.Default.BackgroundOnLaunch = PlayOnLaunch;
            Properties.Settings.Default.BackgroundSnippets = UseSnippets;
            Properties.Settings.Default.MiscBackgroundMusic = FromMiscFolder;
            Properties.Settings.Default.BackgroundVolume = Volume;
            Properties.Settings.Default.BackgroundImageOnMusicOnly = PairBackgroundAudioAndImage;

            // Assumes auto-stop is on and clears it only for the no-stop choice, which also stores
            // zero seconds.
            Properties.Settings.Default.AutoStopBackground = true;
            // string.Equals with no comparison argument is ordinal, so AutoStopStr must match the
            // AutoStopSource text exactly.
            if (AutoStopStr.Equals(Properties.Resources.AUTO_STOP_NO))
            {
                Properties.Settings.Default.AutoStopBackgroundSecs = 0;
                Properties.Settings.Default.AutoStopBackground = false;
            }
            else if(AutoStopStr.Equals(Properties.Resources.AUTO_STOP_15_SECS))
            {
                Properties.Settings.Default.AutoStopBackgroundSecs = 15;
            }
            else if (AutoStopStr.Equals(Properties.Resources.AUTO_STOP_30_SECS))
            {
                Properties.Settings.Default.AutoStopBackgroundSecs = 30;
            }
            else if (AutoStopStr.Equals(Properties.Resources.AUTO_STOP_1_MIN))
            {
                Properties.Settings.Default.AutoStopBackgroundSecs = 60;
            }
            else if (AutoStopStr.Equals(Properties.Resources.AUTO_STOP_2_MIN))
            {
                Properties.Settings.Default.AutoStopBackgroundSecs = 120;
            }
            else //3 mins
            {
                // Any string not matched above, not only the three-minute text, is saved as 180
                // seconds.
                Properties.Settings.Default.AutoStopBackgroundSecs = 180;
            }
        }
    }

    /// <summary>
    /// Custom (option selection) source class. 
    /// Primarily used to allow resource strings to be passed into the combo box on the property grid
    /// </summary>
    class AutoStopSource : IItemsSource
    {
        /// <summary>
        /// Lists the choices from no stop up to three minutes. Each must have a matching branch in
        /// Save, and Load can only produce these six strings.
        /// </summary>
        public ItemCollection GetValues()
        {
            var items = new ItemCollection();
            items.Add(Properties.Resources.AUTO_STOP_NO);
            items.Add(Properties.Resources.AUTO_STOP_15_SECS);
            items.Add(Properties.Resources.AUTO_STOP_30_SECS);
            items.Add(Properties.Resources.AUTO_STOP_1_MIN);
            items.Add(Properties.Resources.AUTO_STOP_2_MIN);
            items.Add(Properties.Resources.AUTO_STOP_3_MIN);
            return items;
        }
    }
}
