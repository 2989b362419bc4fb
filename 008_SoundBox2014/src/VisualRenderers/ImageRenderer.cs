using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using SoundBox2014.FilePresentation;

namespace SoundBox2014.VisualRenderers
{
	/// <summary>
	/// Shows images and slideshow transitions in the shared grid. An image's adjustments are those
	/// of the image preview's zoom panel: Zoom scales it about the grid's middle, and X and Y place
	/// its centre as fractions of the grid's width and height (0.5, 0.5 is centred).
	/// </summary>
	class ImageRenderer : BaseRenderer
	{
		private static readonly Duration ADJUST_DURATION = new Duration(TimeSpan.FromMilliseconds(500));
		private readonly Image _image;
		private readonly Rectangle _black;
		private readonly ScaleTransform _scale = new ScaleTransform();
		private readonly TranslateTransform _translate = new TranslateTransform();
		private string _imageFile;
		private ImageFileAdjustments _adjustments;

		public event EventHandler ImageFadedOutHandler;

		public ImageRenderer(Grid grid)
			: base(grid)
		{
			_image = new Image
			{
				Stretch = Stretch.Uniform,
				RenderTransformOrigin = new Point(0.5, 0.5),
				RenderTransform = new TransformGroup { Children = { _scale, _translate } },
				Visibility = Visibility.Hidden
			};
			_black = new Rectangle { Fill = Brushes.Black, Visibility = Visibility.Hidden };
			// The black cover lies under the image, so a new slide fades in over black.
			_grid.Children.Add(_black);
			_grid.Children.Add(_image);
		}

		/// <summary>
		/// True once a slideshow has gone to black, until the next image is shown or the renderer
		/// closes.
		/// </summary>
		public bool IsSlideShowTransitionedToBlack { get; private set; }

		public override void Hide()
		{
			_image.Visibility = Visibility.Hidden;
			_black.Visibility = Visibility.Hidden;
		}

		public override void Show()
		{
			_image.Visibility = Visibility.Visible;
			if (IsSlideShowTransitionedToBlack)
			{
				_black.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// Removes the image, with a fade when asked, and then raises ImageFadedOutHandler.
		/// </summary>
		public void Close(bool fade)
		{
			EventHandler closed = (sender, args) =>
			{
				Clear();
				IsSlideShowTransitionedToBlack = false;
				_black.Visibility = Visibility.Hidden;
				ImageFadedOutHandler?.Invoke(this, EventArgs.Empty);
			};

			if (fade && _image.Source != null)
			{
				Animations.FadeOut(_grid, _image, closed);
			}
			else
			{
				closed(this, EventArgs.Empty);
			}
		}

		public void ShowImage(string file, ImageFileAdjustments a, bool fadeIn, EventHandler onCompleted)
		{
			_image.Source = LoadImage(file);
			_imageFile = file;
			ApplyAdjustments(a, false);

			_image.Visibility = Visibility.Visible;
			if (fadeIn)
			{
				SetOpacity(_image, 0);
				Animations.FadeIn(_grid, _image, (sender, args) => RemoveBlack(onCompleted));
			}
			else
			{
				SetOpacity(_image, 1);
				RemoveBlack(onCompleted);
			}
		}

		/// <summary>
		/// The next slide: the current image fades out first when asked, then the new one is shown.
		/// </summary>
		public void TransitionImage(string newImageFile, ImageFileAdjustments a, bool fadeOut, bool fadeIn, EventHandler onCompleted)
		{
			if (fadeOut && _image.Source != null && !IsSlideShowTransitionedToBlack)
			{
				Animations.FadeOut(_grid, _image, (sender, args) => ShowImage(newImageFile, a, fadeIn, onCompleted));
			}
			else
			{
				ShowImage(newImageFile, a, fadeIn, onCompleted);
			}
		}

		/// <summary>
		/// Ends a slideshow on black: the image goes (fading out when asked) and the black cover
		/// under it comes in (fading in when asked).
		/// </summary>
		public void TransitionImageToBlack(bool fadeOut, bool fadeIn)
		{
			IsSlideShowTransitionedToBlack = true;
			_black.Visibility = Visibility.Visible;
			if (fadeIn)
			{
				SetOpacity(_black, 0);
				Animations.FadeIn(_grid, _black);
			}
			else
			{
				SetOpacity(_black, 1);
			}

			if (fadeOut && _image.Source != null)
			{
				Animations.FadeOut(_grid, _image, (sender, args) => Clear());
			}
			else
			{
				Clear();
			}
		}

		public void AdjustImage(ImageFileAdjustments a, bool animate)
		{
			ApplyAdjustments(a, animate);
		}

		/// <summary>
		/// Stores the shown image's adjustments for the given monitor.
		/// </summary>
		public void SaveImageAdjustments(MediaControlFile mcf, string monitorName)
		{
			if (string.IsNullOrEmpty(_imageFile))
			{
				return;
			}
			mcf.Save(new ImageFileAdjustments
			{
				Name = _imageFile,
				Monitor = monitorName,
				Zoom = _adjustments?.Zoom ?? 1,
				X = _adjustments?.X ?? 0.5,
				Y = _adjustments?.Y ?? 0.5,
				Page = _adjustments?.Page ?? 0
			});
		}

		private void RemoveBlack(EventHandler onCompleted)
		{
			IsSlideShowTransitionedToBlack = false;
			_black.Visibility = Visibility.Hidden;
			onCompleted?.Invoke(this, EventArgs.Empty);
		}

		private void Clear()
		{
			_image.Source = null;
			_imageFile = null;
			_adjustments = null;
		}

		/// <summary>
		/// No adjustments show the image as it fits the grid.
		/// </summary>
		private void ApplyAdjustments(ImageFileAdjustments a, bool animate)
		{
			_adjustments = a;
			double zoom = a?.Zoom ?? 1;
			double x = a?.X ?? 0.5;
			double y = a?.Y ?? 0.5;
			SetOrAnimate(_scale, ScaleTransform.ScaleXProperty, zoom, animate);
			SetOrAnimate(_scale, ScaleTransform.ScaleYProperty, zoom, animate);
			SetOrAnimate(_translate, TranslateTransform.XProperty, (x - 0.5) * _grid.ActualWidth, animate);
			SetOrAnimate(_translate, TranslateTransform.YProperty, (y - 0.5) * _grid.ActualHeight, animate);
		}

		private static void SetOrAnimate(Animatable target, DependencyProperty property, double value, bool animate)
		{
			if (animate)
			{
				target.BeginAnimation(property, new DoubleAnimation(value, ADJUST_DURATION));
			}
			else
			{
				target.BeginAnimation(property, null);
				target.SetValue(property, value);
			}
		}

		/// <summary>
		/// Drops what an earlier fade holds, so the value set here shows.
		/// </summary>
		private static void SetOpacity(UIElement element, double opacity)
		{
			element.BeginAnimation(UIElement.OpacityProperty, null);
			element.Opacity = opacity;
		}

		private static BitmapSource LoadImage(string file)
		{
			var bmp = new BitmapImage();
			bmp.BeginInit();
			bmp.CacheOption = BitmapCacheOption.OnLoad;
			bmp.UriSource = new Uri(file, UriKind.Absolute);
			bmp.EndInit();
			bmp.Freeze();
			return bmp;
		}
	}
}
