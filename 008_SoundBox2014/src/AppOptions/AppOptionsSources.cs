using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace SoundBox2014.AppOptions
{
	/// <summary>
	/// Volumes from "0%" to "100%" in steps of ten: the texts Utils.FloatToNearestTenPercent can
	/// give, each ending in the "%" the volume setters strip.
	/// </summary>
	class VolumeSource : IItemsSource
	{
		public ItemCollection GetValues()
		{
			ItemCollection col = new ItemCollection();
			for (int i = 0; i <= 100; i += 10)
			{
				col.Add(i + "%");
			}
			return col;
		}
	}

	/// <summary>
	/// The playback device names, in the order whose position is stored.
	/// </summary>
	class AudioPlaybackDeviceSource : IItemsSource
	{
		public ItemCollection GetValues()
		{
			ItemCollection col = new ItemCollection();
			foreach (var name in ApplicationOptions.Instance.Playback.AudioPlaybackDevices)
			{
				col.Add(name);
			}
			return col;
		}
	}

	/// <summary>
	/// The recording device names, in the order whose position is stored.
	/// </summary>
	class AudioRecordingDeviceSource : IItemsSource
	{
		public ItemCollection GetValues()
		{
			ItemCollection col = new ItemCollection();
			foreach (var name in ApplicationOptions.Instance.Recording.AudioRecordingDevices)
			{
				col.Add(name);
			}
			return col;
		}
	}

	/// <summary>
	/// The CD writer volumes.
	/// </summary>
	class AudioCdSource : IItemsSource
	{
		public ItemCollection GetValues()
		{
			ItemCollection col = new ItemCollection();
			foreach (var drive in ApplicationOptions.Instance.Recording.AudioCdDrives)
			{
				col.Add(drive);
			}
			return col;
		}
	}
}
