using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using SoundBox2014.VideoPlayers;

namespace SoundBox2014.VisualRenderers
{
	/// <summary>
	/// Plays videos in the shared grid through the player element the player type chooses: the
	/// hosted Windows Media Player control for Wmp, the WPF MediaElement for the others.
	/// </summary>
	class VideoRenderer : BaseRenderer
	{
		private static readonly TimeSpan FADE_DURATION = TimeSpan.FromMilliseconds(1000);
		private readonly IMediaPlayerElement _player;

		public event RoutedEventHandler MediaOpened;
		public event RoutedEventHandler MediaEnded;
		public event EventHandler<Exception> MediaFailed;
		public event EventHandler VideoFadedOut;

		public VideoRenderer(Grid grid, VideoPlayerType playerType)
			: base(grid)
		{
			_player = playerType == VideoPlayerType.Wmp
				? (IMediaPlayerElement)new WmpControlElement()
				: new WindowsMediaPlayerElement();
			_player.VideoOpened += (sender, e) => MediaOpened?.Invoke(this, e);
			_player.VideoEnded += (sender, e) => MediaEnded?.Invoke(this, e);
			_player.VideoFailed += (sender, e) => MediaFailed?.Invoke(this, e);
			_player.VideoVisibility = Visibility.Hidden;
			_grid.Children.Add((UIElement)_player);
		}

		/// <summary>
		/// Prepares the player element; call once, before the first video.
		/// </summary>
		public void InitVideoControl()
		{
			_player.Init();
		}

		public override void Hide()
		{
			_player.VideoVisibility = Visibility.Hidden;
		}

		public override void Show()
		{
			_player.VideoVisibility = Visibility.Visible;
		}

		/// <summary>
		/// The element takes the grid's width before the file opens, so the hosted player can
		/// scale its height from it when the media opens.
		/// </summary>
		public string VideoFile
		{
			get => _player.VideoFile;
			set
			{
				_player.Width = _grid.ActualWidth;
				_grid.UpdateLayout();
				_player.VideoFile = value;
			}
		}

		public double Width
		{
			set => _player.Width = value;
		}

		public HorizontalAlignment HorizontalAlignment
		{
			set => _player.HorizontalAlignment = value;
		}

		public VerticalAlignment VerticalAlignment
		{
			set => _player.VerticalAlignment = value;
		}

		/// <summary>
		/// Automatic until the media has opened and its length is known.
		/// </summary>
		public Duration GetVideoDuration()
		{
			long ms;
			try
			{
				ms = _player.MediaDurationMillisecs;
			}
			catch (InvalidOperationException)
			{
				return Duration.Automatic;
			}
			return ms > 0 ? new Duration(TimeSpan.FromMilliseconds(ms)) : Duration.Automatic;
		}

		public void UnloadVideoFile()
		{
			_player.UnloadVideoFile();
		}

		/// <summary>
		/// Plays at full opacity, whatever an earlier fade left.
		/// </summary>
		public void PlayVideo()
		{
			_player.BeginFadeAnimation(null);
			_player.PlayVideo();
		}

		/// <summary>
		/// Fades the picture out, then stops the video and raises VideoFadedOut. The stop is timed
		/// separately, because a player that cannot fade ignores the animation.
		/// </summary>
		public void FadeAndStopVideo()
		{
			_player.BeginFadeAnimation(new DoubleAnimation(1.0, 0.0, FADE_DURATION));
			var timer = new DispatcherTimer { Interval = FADE_DURATION };
			timer.Tick += (sender, e) =>
			{
				timer.Stop();
				_player.StopVideo();
				_player.BeginFadeAnimation(null);
				VideoFadedOut?.Invoke(this, EventArgs.Empty);
			};
			timer.Start();
		}

		public void Pause()
		{
			_player.PauseVideo();
		}

		public void CloseVideo()
		{
			_player.CloseVideo();
		}

		public double MillisecondsFromStartOfVideo()
		{
			return _player.MediaPositionMillisecs;
		}

		public void SeekInVideo(double milliseconds)
		{
			_player.MediaPositionMillisecs = (long)milliseconds;
		}

		public void DisableScrubbing()
		{
			_player.DisableScrubbing();
		}
	}
}
