/*
 * Holds the playback options shown in a property grid and copies them to and from the application
 * settings. The device list is filled at run time through AddAudioPlaybackDriver. The chosen
 * device is kept as an index into that list, so the grid edits a device name while the settings
 * keep only the index. The bell volume is likewise kept as a float and shown as a percent string.
 * Load and Save move the hidden index and float values, not the display strings.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace SoundBox2014.AppOptions
{
	class AppOptionsPlayback : AppOptionsBase
	{

		private readonly List<string> _audioPlaybackDevices;

		#region Properties

		[Browsable(false)]
		public IEnumerable<string> AudioPlaybackDevices
		{
			get { return _audioPlaybackDevices; }
		}

		[Category]
		[PropertyOrder(2)]
		[LocalizedDisplayName("OPTION_AUDIO_AUTO_FILL_SONGS")]
		[LocalizedDescription("OPTION_AUDIO_AUTO_FILL_SONGS_D")]
		public bool AutoFillSongs { get; set; }

		[Category]
		[PropertyOrder(1)]
		[LocalizedDisplayName("OPTION_AUDIO_PLAYBACK_DEVICE")]
		[LocalizedDescription("OPTION_AUDIO_PLAYBACK_DEVICE_D")]
		[ItemsSource(typeof(AudioPlaybackDeviceSource))]
		public string AudioPlaybackDevice
		{
			get
			{
				// An id at or past the end of the device list yields null; with two devices, id 2
				// does.
				if (_audioPlaybackDeviceId < _audioPlaybackDevices.Count)
				{
					return _audioPlaybackDevices[_audioPlaybackDeviceId];
				}
				return null;
			}
			set
			{
				// A name not in the list, including null, falls back to index 0, the first device
				// added.
				if (_audioPlaybackDevices.Contains(value))
				{
					_audioPlaybackDeviceId = _audioPlaybackDevices.IndexOf(value);
				}
				else
				{
					_audioPlaybackDeviceId = 0;
				}
			}
		}

		private int _audioPlaybackDeviceId;

		[Browsable(false)]
		public int AudioPlaybackDeviceId
		{
			get { return _audioPlaybackDeviceId; }
			set { _audioPlaybackDeviceId = value; }
		}

		[Category]
		[PropertyOrder(3)]
		[LocalizedDisplayName("OPTION_AUDIO_BELL_VOL")]
		[LocalizedDescription("OPTION_AUDIO_BELL_VOL_D")]
		[ItemsSource(typeof(VolumeSource))]
		public string TimerBellVolume
		{
			get
			{
				var vol = Utils.FloatToNearestTenPercent(_timerBellVolume);
				return $"{vol}%";
			}
			set
			{
				int input;
				// Drops the last character, which is the percent sign the getter appends, and
				// parses the rest: "70%" becomes 70 and is stored as 0.7. A string that doesn't
				// parse leaves the volume unchanged.
				if (int.TryParse(value.Substring(0, value.Length - 1), out input))
				{
					_timerBellVolume = (float)input / 100;
				}
			}
		}

		private float _timerBellVolume;

		[Browsable(false)]
		public float TimerBellVolumeVal
		{
			get { return _timerBellVolume; }
			set { _timerBellVolume = value; }
		}

		#endregion

		public AppOptionsPlayback()
		{
			_audioPlaybackDevices = new List<string>();
		}

		public void AddAudioPlaybackDriver(string name)
		{
			_audioPlaybackDevices.Add(name);
		}

		public override void Save()
		{
			// Stores the raw index, not the device name, so the saved value only points at the
			// same device while the devices are added in the same order.
			Properties.Settings.Default.PlaybackDriverId = AudioPlaybackDeviceId;
			Properties.Settings.Default.BellVolume = TimerBellVolumeVal;
			Properties.Settings.Default.AutoFillSongs = AutoFillSongs;
		}

		public override void Load()
		{
			// The index is assigned without a range check; the AudioPlaybackDevice getter returns
			// null for an id past the list.
			AudioPlaybackDeviceId = Properties.Settings.Default.PlaybackDriverId;
			TimerBellVolumeVal = Properties.Settings.Default.BellVolume;
			AutoFillSongs = Properties.Settings.Default.AutoFillSongs;
		}
	}
}
