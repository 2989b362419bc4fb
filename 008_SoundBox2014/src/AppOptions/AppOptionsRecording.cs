/*
 * Holds the recording options edited in a property grid and copies them to and from the
 * application settings, plus two item sources that feed its drop-down lists. The device and CD
 * drive lists are filled at run time by the Add methods. The recording device is stored as an
 * index into its list, while the CD drive is stored by name. Bit rate and fade speed each have a
 * hidden numeric property used by Load and Save and a string property for the grid that converts
 * to and from it. Two more hidden properties skip Save and Load and use the settings directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace SoundBox2014.AppOptions
{
	class AppOptionsRecording : AppOptionsBase
	{
		/// <summary>
		/// Used by the constructor and as the fallback when a bit rate string fails to parse.
		/// </summary>
		const int DEF_RECORDING_BITRATE = 64;

		/// <summary>
		/// Fade speed steps; the fade getter treats each as the lower bound of a range, so larger
		/// numbers read as slower fades.
		/// </summary>
		const int RECORDING_FADE_SPEED_SUPER_FAST = 20;
		const int RECORDING_FADE_SPEED_FAST = 50;
		const int RECORDING_FADE_SPEED_NORMAL = 100;
		const int RECORDING_FADE_SPEED_SLOW = 200;

		const int DEF_RECORDING_FADE_SPEED = RECORDING_FADE_SPEED_NORMAL;

		#region Fields

		readonly List<string> _audioRecordingDevices;

		readonly List<string> _audioCdDrives;

		int _recordingBitRate;
		#endregion

		#region Properties

		[Browsable(false)]
		public IEnumerable<string> AudioRecordingDevices
		{
			get { return _audioRecordingDevices; }
		}

		[Category]
		[PropertyOrder(10)]
		[LocalizedDisplayName("OPTION_AUDIO_WARN_SPACE")]
		[LocalizedDescription("OPTION_AUDIO_WARN_SPACE_D")]
		public bool WarnSpace { get; set; }

		[Category]
		[PropertyOrder(4)]
		[LocalizedDisplayName("OPTION_AUDIO_PURGE_RECORDINGS")]
		[LocalizedDescription("OPTION_AUDIO_PURGE_RECORDINGS_D")]
		public bool PurgeRecordings { get; set; }

		[Category]
		[PropertyOrder(5)]
		[LocalizedDisplayName("OPTION_AUDIO_LOCK_AUTO_RECORD")]
		[LocalizedDescription("OPTION_AUDIO_LOCK_AUTO_RECORD_D")]
		public bool LockAutoRecord { get; set; }

		[Category]
		[PropertyOrder(6)]
		[LocalizedDisplayName("OPTION_AUDIO_STOP_AUTO_RECORD")]
		[LocalizedDescription("OPTION_AUDIO_STOP_AUTO_RECORD_D")]
		public bool AllowStopAutoRecord { get; set; }

		[Category]
		[PropertyOrder(9)]
		[LocalizedDisplayName("OPTION_AUDIO_COPY_MEDIA_ROOT")]
		[LocalizedDescription("OPTION_AUDIO_COPY_MEDIA_ROOT_D")]
		public bool CopyToMediaRoot { get; set; }

		[Category]
		[PropertyOrder(8)]
		[LocalizedDisplayName("OPTION_AUDIO_CLOSE_CDS")]
		[LocalizedDescription("OPTION_AUDIO_CLOSE_CDS_D")]
		public bool CloseCds { get; set; }

		[Category]
		[PropertyOrder(2)]
		[LocalizedDisplayName("OPTION_AUDIO_RECORDING_BITRATE")]
		[LocalizedDescription("OPTION_AUDIO_RECORDING_BITRATE_D")]
		[ItemsSource(typeof(AudioRecordingBitRateSource))]
		public string AudioRecordingBitRateStr
		{
			get
			{
				return _recordingBitRate.ToString();
			}
			set
			{
				// TryParse writes straight into the field, so "128" stores 128, while "abc" first
				// zeroes it and then gets the default 64. Any integer is kept, even one
				// AudioRecordingBitRateSource doesn't offer.
				if (!int.TryParse(value, out _recordingBitRate))
				{
					_recordingBitRate = DEF_RECORDING_BITRATE;
				}
			}
		}

		[Browsable(false)]
		public int AudioRecordingBitRate
		{
			get { return _recordingBitRate; }
			set { _recordingBitRate = value; }
		}

		[Category]
		[PropertyOrder(1)]
		[LocalizedDisplayName("OPTION_AUDIO_RECORDING_DEVICE")]
		[LocalizedDescription("OPTION_AUDIO_RECORDING_DEVICE_D")]
		[ItemsSource(typeof(AudioRecordingDeviceSource))]
		public string AudioRecordingDevice
		{
			get
			{
				// An id at or past the end of the device list gives null; with three devices, id 3
				// does.
				if (_audioRecordingDeviceId < _audioRecordingDevices.Count)
				{
					return _audioRecordingDevices[_audioRecordingDeviceId];
				}
				return null;
			}
			set
			{
				// Unknown names, including null, select index 0.
				if (_audioRecordingDevices.Contains(value))
				{
					_audioRecordingDeviceId = _audioRecordingDevices.IndexOf(value);
				}
				else
				{
					_audioRecordingDeviceId = 0;
				}
			}
		}

		int _audioRecordingDeviceId;
		[Browsable(false)]
		public int AudioRecordingDeviceId
		{
			get { return _audioRecordingDeviceId; }
			set { _audioRecordingDeviceId = value; }
		}

		int _recordingFadeSpeed;

		[Browsable(false)]
		public int RecordingVolumeFade
		{
			get { return _recordingFadeSpeed; }
			set { _recordingFadeSpeed = value; }
		}

		[Category]
		[PropertyOrder(3)]
		[LocalizedDisplayName("OPTION_AUDIO_RECORDING_FADE_SPEED")]
		[LocalizedDescription("OPTION_AUDIO_RECORDING_FADE_SPEED_D")]
		[ItemsSource(typeof(RecordingFadeSpeedSource))]
		public string AudioRecordingFadeSpeed
		{
			get
			{
				// Checked from slowest down, so every stored number maps to a label: 150 reads as
				// normal, 30 as super fast, and 0 or a negative number as super fast too.
				if (_recordingFadeSpeed >= RECORDING_FADE_SPEED_SLOW)
				{
					return Properties.Resources.RECORD_FADE_SLOW;
				}
				if (_recordingFadeSpeed >= RECORDING_FADE_SPEED_NORMAL)
				{
					return Properties.Resources.RECORD_FADE_NORMAL;
				}
				if (_recordingFadeSpeed >= RECORDING_FADE_SPEED_FAST)
				{
					return Properties.Resources.RECORD_FADE_FAST;
				}
				return Properties.Resources.RECORD_FADE_SUPER_FAST;
			}
			set
			{
				// Compares against the same resource strings RecordingFadeSpeedSource offers; any
				// other string resets the speed to normal, 100.
				if (value.Equals(Properties.Resources.RECORD_FADE_SLOW))
				{
					_recordingFadeSpeed = RECORDING_FADE_SPEED_SLOW;
				}
				else if (value.Equals(Properties.Resources.RECORD_FADE_NORMAL))
				{
					_recordingFadeSpeed = RECORDING_FADE_SPEED_NORMAL;
				}
				else if (value.Equals(Properties.Resources.RECORD_FADE_FAST))
				{
					_recordingFadeSpeed = RECORDING_FADE_SPEED_FAST;
				}
				else if (value.Equals(Properties.Resources.RECORD_FADE_SUPER_FAST))
				{
					_recordingFadeSpeed = RECORDING_FADE_SPEED_SUPER_FAST;
				}
				else
				{
					_recordingFadeSpeed = RECORDING_FADE_SPEED_NORMAL;
				}
			}
		}

		[Browsable(false)]
		public IEnumerable<string> AudioCdDrives
		{
			get { return _audioCdDrives; }
		}

		private string _cdDrive;

		[Category]
		[PropertyOrder(7)]
		[LocalizedDisplayName("OPTION_AUDIO_CD")]
		[LocalizedDescription("OPTION_AUDIO_CD_D")]
		[ItemsSource(typeof(AudioCdSource))]
		public string AudioCdDrive
		{
			get
			{
				// Falls back from the stored name to the first known drive, then to null when no
				// drives were added.
				if (_audioCdDrives.Contains(_cdDrive))
				{
					return _cdDrive;
				}
				if (_audioCdDrives.Count > 0)
				{
					return _audioCdDrives[0];
				}
				return null;
			}
			set
			{
				// Stored unchecked, so a name loaded from settings is kept even if the drive list
				// is filled afterwards; the getter resolves it on each read.
				_cdDrive = value;
			}
		}
		#endregion

		public AppOptionsRecording()
		{
			_audioRecordingDevices = new List<string>();
			_audioCdDrives = new List<string>();

			// Defaults that hold until Load overwrites them with stored settings.
			_recordingBitRate = DEF_RECORDING_BITRATE;
			_recordingFadeSpeed = DEF_RECORDING_FADE_SPEED;
		}

		public void AddAudioRecordingDriver(string name)
		{
			_audioRecordingDevices.Add(name);
		}

		public void AddAudioCdDrive(string name)
		{
			_audioCdDrives.Add(name);
		}

		/// <summary>
		/// Unlike the other options, this and HistoricRecordingDays read and write the settings
		/// directly, so a change reaches the settings without Save being called.
		/// </summary>
		[Browsable(false)]
		public bool AutomatedRecording
		{
			get { return Properties.Settings.Default.AutomatedRecording; }
			set { Properties.Settings.Default.AutomatedRecording = value; }
		}

		[Browsable(false)]
		public int HistoricRecordingDays
		{
			get { return Properties.Settings.Default.HistoricRecordingDays; }
			set { Properties.Settings.Default.HistoricRecordingDays = value; }
		}

		public override void Save()
		{
			Properties.Settings.Default.RecordingDriverId = AudioRecordingDeviceId;
			Properties.Settings.Default.MP3BitRate = AudioRecordingBitRate;
			// Saves through the getter, so a drive no longer listed is replaced by the first
			// listed drive, or by null if none were added.
			Properties.Settings.Default.CDDriveVolume = AudioCdDrive;
			Properties.Settings.Default.ForceCDClose = CloseCds;
			Properties.Settings.Default.CopyIntoRoot = CopyToMediaRoot;
			Properties.Settings.Default.LockAutoRecordMode = LockAutoRecord;
			Properties.Settings.Default.AllowStopAutoRecording = AllowStopAutoRecord;
			Properties.Settings.Default.RecordingVolFade = RecordingVolumeFade;
			Properties.Settings.Default.WarnLowRecordingSpace = WarnSpace;
			Properties.Settings.Default.PurgeRecordings = PurgeRecordings;
		}

		public override void Load()
		{
			//refresh these category values
			AudioRecordingDeviceId = Properties.Settings.Default.RecordingDriverId;
			// Sets the numeric fields directly, skipping the parsing and mapping in the string
			// properties; a stored fade value such as 150 is kept as it is and only shown as
			// normal.
			AudioRecordingBitRate = Properties.Settings.Default.MP3BitRate;
			AudioCdDrive = Properties.Settings.Default.CDDriveVolume;
			CloseCds = Properties.Settings.Default.ForceCDClose;
			CopyToMediaRoot = Properties.Settings.Default.CopyIntoRoot;
			LockAutoRecord = Properties.Settings.Default.LockAutoRecordMode;
			AllowStopAutoRecord = Properties.Settings.Default.AllowStopAutoRecording;
			RecordingVolumeFade = Properties.Settings.Default.RecordingVolFade;
			WarnSpace = Properties.Settings.Default.WarnLowRecordingSpace;
			PurgeRecordings = Properties.Settings.Default.PurgeRecordings;
		}
	}

	class AudioRecordingBitRateSource : IItemsSource
	{
		public ItemCollection GetValues()
		{
			// Fourteen bit rates from 32 to 320, offered as strings for the bit rate setter to
			// parse; the default 64 is among them.
			var vals = new ItemCollection();
			vals.Add("32");
			vals.Add("40");
			vals.Add("48");
			vals.Add("56");
			vals.Add("64");
			vals.Add("80");
			vals.Add("96");
			vals.Add("112");
			vals.Add("128");
			vals.Add("160");
			vals.Add("192");
			vals.Add("224");
			vals.Add("256");
			vals.Add("320");

			return vals;
		}
	}

	class RecordingFadeSpeedSource : IItemsSource
	{
		public ItemCollection GetValues()
		{
			// These must stay identical to the strings compared in the AudioRecordingFadeSpeed
			// setter, or a picked item would fall back to normal.
			var vals = new ItemCollection();
			vals.Add(Properties.Resources.RECORD_FADE_SLOW);
			vals.Add(Properties.Resources.RECORD_FADE_NORMAL);
			vals.Add(Properties.Resources.RECORD_FADE_FAST);
			vals.Add(Properties.Resources.RECORD_FADE_SUPER_FAST);

			return vals;
		}
	}
}
