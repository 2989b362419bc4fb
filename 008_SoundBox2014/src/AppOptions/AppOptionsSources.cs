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

		/// <summary>
		/// One item per name, in the list's order.
		/// </summary>
		internal static ItemCollection ToItems(System.Collections.Generic.IEnumerable<string> names)
		{
			ItemCollection col = new ItemCollection();
			foreach (var name in names)
			{
				col.Add(name);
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
			return VolumeSource.ToItems(ApplicationOptions.Instance.Playback.AudioPlaybackDevices);
		}
	}

	/// <summary>
	/// The recording device names, in the order whose position is stored.
	/// </summary>
	class AudioRecordingDeviceSource : IItemsSource
	{
		public ItemCollection GetValues()
		{
			return VolumeSource.ToItems(ApplicationOptions.Instance.Recording.AudioRecordingDevices);
		}
	}

	/// <summary>
	/// The CD writer volumes.
	/// </summary>
	class AudioCdSource : IItemsSource
	{
		public ItemCollection GetValues()
		{
			return VolumeSource.ToItems(ApplicationOptions.Instance.Recording.AudioCdDrives);
		}
	}
}
