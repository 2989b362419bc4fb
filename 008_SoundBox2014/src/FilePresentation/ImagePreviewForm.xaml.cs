/*
 * A WPF dialog that previews one image inside a zoom panel shaped like the target monitor, with a
 * row of zoom, pan, mouse-mode, reset, apply and close buttons below it. Setting ImageFile loads
 * the bitmap, restores any saved zoom and centre for that image on the target monitor from
 * MediaControlFile, and creates the buttons; Window_Loaded then sizes the panel and lays out those
 * buttons from the rendered canvas size. Any viewbox change marks the view dirty. Apply saves and
 * raises AdjustImageEvent at once, Close saves only when dirty, and Escape closes without saving.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using Ab2d.Controls;

namespace SoundBox2014.FilePresentation
{
    public partial class ImagePreviewForm : Window
    {
        #region events
        /// <summary>
        /// Raised by Apply with the adjustments that were just saved.
        /// </summary>
        public event EventHandler<AdjustImageEventArgs> AdjustImageEvent;
        #endregion

        readonly System.Windows.Forms.Screen _targetMonitor;
        /// <summary>
        /// Width over height of the target monitor in pixels, e.g. 1920 by 1080 gives about 1.778;
        /// the zoom panel keeps this shape.
        /// </summary>
        readonly double _targetAspectRatio;
        /// <summary>
        /// Set in SizeTheZoomPanel and read by PositionImageButtons, so sizing must run before
        /// button layout.
        /// </summary>
        double _heightOfControlsSection;
        double _topMarginHeight;
        readonly MediaControlFile _mediaCtrlFile;
        string _imageFilePath;
        /// <summary>
        /// Set by any viewbox change and cleared after Apply; decides whether Close saves.
        /// </summary>
        bool _dirty;
        /// <summary>
        /// Enables or disables the Apply button when the buttons are laid out.
        /// </summary>
        readonly bool _canApply;
        readonly double _dpiX;
        readonly double _dpiY;
        Button _zoomInBtn;
        Button _zoomOutBtn;
        RepeatButton _leftBtn;
        RepeatButton _upBtn;
        RepeatButton _downBtn;
        RepeatButton _rightBtn;
        ToggleButton _mouseModeBtn;
        Button _resetBtn;
        Button _applyBtn;
        Button _closeBtn;

        #region constructor

        /// <summary>
        /// The window fills the control monitor's working area, while the preview panel takes the
        /// target monitor's shape; saved settings are keyed by the target monitor's device name.
        /// </summary>
        public ImagePreviewForm(System.Windows.Forms.Screen targetMonitor,System.Windows.Forms.Screen controlMonitor, MediaControlFile mcf,bool canApply, double dpiX, double dpiY)
        {
            InitializeComponent();
            _dpiX = dpiX;
            _dpiY = dpiY;
            _mediaCtrlFile = mcf;
            _targetMonitor = targetMonitor;
            _canApply = canApply;
            _targetAspectRatio = (double)_targetMonitor.Bounds.Width / _targetMonitor.Bounds.Height;
            Height = Utils.AdjustYForDpi(controlMonitor.WorkingArea.Height, _dpiY);
            Width = Utils.AdjustYForDpi(controlMonitor.WorkingArea.Width, _dpiX);
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        #endregion

        #region sizing logic

        /// <summary>
        /// Reserves 20% of the window height for the button row and 2% for a top margin, and fits
        /// the panel into the rest of the canvas at the target aspect ratio. Example: window height
        /// 1000, canvas 1200 by 960 and ratio 1.778 give an available height of 740 and a width of
        /// 1315.6; two 5% shrinks give about 667.9 by 1187.3, which fits, and one 5% growth would
        /// reach 1246.7 wide, too much for 1200, so it stops there.
        /// </summary>
        private void SizeTheZoomPanel()
        {
            _heightOfControlsSection = Height * 0.20;
            _topMarginHeight = Height * 0.02;

            double allowDisplaysHeight = TheCanvas.ActualHeight - _heightOfControlsSection - _topMarginHeight;

            TheZoomPanel.Height = allowDisplaysHeight;
            TheZoomPanel.Width = _targetAspectRatio * TheZoomPanel.Height;

            // Shrinks in 5% steps until the panel fits both the available height and the canvas
            // width.
            while (TheZoomPanel.Height > allowDisplaysHeight || TheZoomPanel.Width > TheCanvas.ActualWidth)
            {
                TheZoomPanel.Height *= 0.95;
                TheZoomPanel.Width *= 0.95;
            }

            // Grows in 5% steps while the grown panel still fits in both directions, so the panel
            // ends near the largest size that fits.
            while (TheZoomPanel.Height * 1.05 <= allowDisplaysHeight && TheZoomPanel.Width * 1.05 <= TheCanvas.ActualWidth)
            {
                TheZoomPanel.Height *= 1.05;
                TheZoomPanel.Width *= 1.05;
            }

            // Centres the border horizontally; in the example above xMargin is (1200 - 1187.3) /
            // 2, about 6.35.
            double xMargin = (TheCanvas.ActualWidth - TheZoomPanel.Width) / 2;
            OuterBorder.Margin = new Thickness(xMargin, _topMarginHeight, xMargin, 0);
            // The border padding and shadow depth scale with the controls section, e.g. 200 / 35,
            // about 5.7.
            double margin = _heightOfControlsSection / 35;
            OuterBorder.Width = TheZoomPanel.Width + (margin * 2);
            OuterBorder.Height = TheZoomPanel.Height + (margin * 2);
            TheZoomPanel.Margin = new Thickness(margin);
            OuterBorder.Effect = new DropShadowEffect { Opacity = .3, ShadowDepth = margin };
        }

        #endregion
        #region
        /// <summary>
        /// Sizing runs on Loaded because it reads ActualHeight and ActualWidth, which are zero
        /// before the first layout pass.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SizeTheZoomPanel();
            PositionImageButtons();
            // Viewbox changes raised before this subscription, such as restoring the saved zoom,
            // do not set _dirty.
            TheZoomPanel.ViewboxChanged += TheZoomPanel_OnViewboxChanged;
        }

        /// <summary>
        /// Lays the buttons out left to right inside BtnCanvas, then shifts the canvas so that the
        /// row is centred. The button fields are created by the ImageFile setter, so ImageFile has
        /// to be set before the window loads.
        /// </summary>
        private void PositionImageButtons()
        {
            // Example with a 200 controls section: buttons are 90 high and 130.5 wide, topMargin
            // 55 centres them vertically, and minorMargin is 9.
            double btnHt = _heightOfControlsSection * .45;
            double btnWd = btnHt * 1.45;
            double topMargin = (_heightOfControlsSection - btnHt) / 2;
            double minorMargin = btnHt / 10.0;
            double leftMargin = minorMargin;

            Canvas.SetTop(BtnCanvas, TheCanvas.ActualHeight - _heightOfControlsSection);
            Canvas.SetLeft(BtnCanvas, 0);
            BtnCanvas.Width = TheCanvas.ActualWidth;
            BtnCanvas.Height = _heightOfControlsSection;

            _zoomInBtn.Height = btnHt;
            _zoomInBtn.Width = btnWd;
            Canvas.SetTop(_zoomInBtn, topMargin);
            Canvas.SetLeft(_zoomInBtn, leftMargin);

            leftMargin = leftMargin + btnWd + minorMargin;

            _zoomOutBtn.Height = btnHt;
            _zoomOutBtn.Width = btnWd;
            Canvas.SetTop(_zoomOutBtn, topMargin);
            Canvas.SetLeft(_zoomOutBtn, leftMargin);

            leftMargin = leftMargin + btnWd + (minorMargin * 3);

            double arrowBtnWd = btnWd * .5;
            double arrowBtnHt = btnHt * .75;
            double arrowBtnUpDownWd = btnHt * .85;

            _leftBtn.Height = btnHt;
            _leftBtn.Width = arrowBtnWd;
            Canvas.SetTop(_leftBtn, topMargin);
            Canvas.SetLeft(_leftBtn, leftMargin);

            leftMargin = leftMargin + arrowBtnWd + (minorMargin / 2);

            // set the up/down buttons on top of one another.
            _upBtn.Height = arrowBtnHt;
            _upBtn.Width = arrowBtnUpDownWd;
            // Places the up button above the row's vertical midpoint; in the example arrowBtnHt is
            // 67.5, so the top is 55 - 22.5 - 2.25 = 30.25 and the bottom is 97.75.
            Canvas.SetTop(_upBtn, topMargin - (arrowBtnHt - btnHt / 2) - minorMargin / 4);
            Canvas.SetLeft(_upBtn, leftMargin);

            _downBtn.Height = arrowBtnHt;
            _downBtn.Width = arrowBtnUpDownWd;
            // Places the down button just below the midpoint at 55 + 45 + 2.25 = 102.25, leaving a
            // 4.5 gap between the two stacked buttons.
            Canvas.SetTop(_downBtn, topMargin + btnHt / 2 + minorMargin / 4);
            Canvas.SetLeft(_downBtn, leftMargin);

            leftMargin = leftMargin + arrowBtnUpDownWd + (minorMargin / 2);

            _rightBtn.Height = btnHt;
            _rightBtn.Width = arrowBtnWd;
            Canvas.SetTop(_rightBtn, topMargin);
            Canvas.SetLeft(_rightBtn, leftMargin);

            leftMargin = leftMargin + arrowBtnWd + (minorMargin * 3);

            _mouseModeBtn.Height = btnHt;
            _mouseModeBtn.Width = btnWd;
            Canvas.SetTop(_mouseModeBtn, topMargin);
            Canvas.SetLeft(_mouseModeBtn, leftMargin);

            leftMargin = leftMargin + btnWd + minorMargin;

            _resetBtn.Height = btnHt;
            _resetBtn.Width = btnWd;
            Canvas.SetTop(_resetBtn, topMargin);
            Canvas.SetLeft(_resetBtn, leftMargin);

            leftMargin = leftMargin + btnWd + minorMargin;

            _applyBtn.Height = btnHt;
            _applyBtn.Width = btnWd;
            _applyBtn.FontSize = btnHt / 3;
            _applyBtn.IsEnabled = _canApply;
            Canvas.SetTop(_applyBtn, topMargin);
            Canvas.SetLeft(_applyBtn, leftMargin);

            leftMargin = leftMargin + btnWd + minorMargin;

            _closeBtn.Height = btnHt;
            _closeBtn.Width = btnWd;
            _closeBtn.FontSize = btnHt / 3;
            Canvas.SetTop(_closeBtn, topMargin);
            Canvas.SetLeft(_closeBtn, leftMargin);

            leftMargin = leftMargin + btnWd;

            // leftMargin now equals the width of the whole row, so half the unused width becomes
            // the canvas's left offset.
            double offset = BtnCanvas.Width - leftMargin;
            Canvas.SetLeft(BtnCanvas, offset / 2.0);
        }
        #endregion

        #region properties /methods


        /// <summary>
        /// Setting an empty or null path is ignored and leaves the current image in place.
        /// </summary>
        public string ImageFile
        {
            get { return _imageFilePath; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _imageFilePath = value;
                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();
                    // OnLoad reads the whole file during EndInit, so the image file is not held
                    // open afterwards.
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    // An absolute Uri requires a full path; a relative path throws here.
                    bi.UriSource = new Uri(value, UriKind.Absolute);
                    bi.EndInit();
                    TheImage.Source = bi;
                    // Saved settings are applied right after the source is set, before the buttons
                    // exist.
                    ApplyAdjustments();
                    CreateImageFileCtrls();
                }
            }
        }

        /// <summary>
        /// Looks up the entry for this image on the target monitor; with no entry or no
        /// MediaControlFile the panel keeps its default view.
        /// </summary>
        private void ApplyAdjustments()
        {
            ImageFileAdjustments a = _mediaCtrlFile?.GetFileAdjustments( _imageFilePath,_targetMonitor.DeviceName);
            if (a != null)
            {
                TheZoomPanel.SetZoomNow(new Point(a.X, a.Y), a.Zoom);
            }
        }
        #endregion
        #region create ui stuff
        /// <summary>
        /// Creates the buttons and hooks up their handlers; they get no size or position until
        /// PositionImageButtons runs.
        /// </summary>
        private void CreateImageFileCtrls()
        {
            _zoomInBtn = new Button()
            {
                Content =
                    new Image
                    {
                        Source = Utils.FromBitMap(Properties.Resources.plus)
                    }
            };
            _zoomInBtn.Click += ZoomClick;
            BtnCanvas.Children.Add(_zoomInBtn);

            _zoomOutBtn = new Button()
            {
                Content =
                    new Image
                    {
                        Source = Utils.FromBitMap(Properties.Resources.minus)
                    }
            };

            _zoomOutBtn.Click += ZoomClick;
            BtnCanvas.Children.Add(_zoomOutBtn);

            _leftBtn = new RepeatButton
            {
                Content = new Image
                {
                    Source = Utils.FromBitMap(Properties.Resources.left)
                }
            };
            // The four arrow buttons are RepeatButtons sharing RepeatBtnStyle, so holding one
            // keeps raising Click and keeps panning.
            _leftBtn.Style = this.Resources["RepeatBtnStyle"] as Style;
            _leftBtn.Click += ArrowClick;
            BtnCanvas.Children.Add(_leftBtn);


            _upBtn = new RepeatButton()
            {
                Content = new Image
                {
                    Source = Utils.FromBitMap(Properties.Resources.up)
                }
            };
            _upBtn.Style = this.Resources["RepeatBtnStyle"] as Style;
            _upBtn.Click += ArrowClick;
            BtnCanvas.Children.Add(_upBtn);

            _downBtn = new RepeatButton()
            {
                Content = new Image
                {
                    Source = Utils.FromBitMap(Properties.Resources.down)
                }
            };

            _downBtn.Style = this.Resources["RepeatBtnStyle"] as Style;
            _downBtn.Click += ArrowClick;
            BtnCanvas.Children.Add(_downBtn);

            _rightBtn = new RepeatButton()
            {
                Content = new Image
                {
                    Source = Utils.FromBitMap(Properties.Resources.right)
                }
            };
            _rightBtn.Style = this.Resources["RepeatBtnStyle"] as Style;
            _rightBtn.Click += ArrowClick;
            BtnCanvas.Children.Add(_rightBtn);

            _mouseModeBtn = new ToggleButton()
            {
                Content = new Image
                {
                    Source = Utils.FromBitMap(Properties.Resources.rect)
                }
            };
            // The toggle switches the panel's mouse mode between Move and ZoomIn.
            _mouseModeBtn.Checked += MouseModeBtnChecked;
            _mouseModeBtn.Unchecked += MouseModeBtnUnchecked;
            BtnCanvas.Children.Add(_mouseModeBtn);

            _resetBtn = new Button()
            {
                Content =
                    new Image
                    {
                        Source = Utils.FromBitMap(Properties.Resources.reset)
                    }
            };

            _resetBtn.Click += ResetClick;

            BtnCanvas.Children.Add(_resetBtn);


            _applyBtn = new Button()
            {
                Content = Properties.Resources.IMAGE_APPLY
            };
            _applyBtn.Click += ApplyClick;
            BtnCanvas.Children.Add(_applyBtn);

            _closeBtn = new Button()
            {
                Content = Properties.Resources.IMAGE_CLOSE
            }; 
            _closeBtn.Click += CloseClick;
            BtnCanvas.Children.Add(_closeBtn);
        }

        /// <summary>
        /// Moves back to Move only from ZoomIn; any other zoom mode is left as it is.
        /// </summary>
        private void MouseModeBtnUnchecked(object sender, RoutedEventArgs e)
        {
            _mouseModeBtn.IsChecked = false; 
            if (TheZoomPanel.ZoomMode == ZoomPanel.ZoomModeType.ZoomIn)
            {
                TheZoomPanel.ZoomMode = ZoomPanel.ZoomModeType.Move;
            }
        }

        /// <summary>
        /// Enters ZoomIn only from Move, mirroring the unchecked handler.
        /// </summary>
        private void MouseModeBtnChecked(object sender, RoutedEventArgs e)
        {
            _mouseModeBtn.IsChecked = true;
            if (TheZoomPanel.ZoomMode == ZoomPanel.ZoomModeType.Move)
            {
                TheZoomPanel.ZoomMode = ZoomPanel.ZoomModeType.ZoomIn;
            }
        }

        #endregion

        #region ui events
        /// <summary>
        /// DialogResult tells the caller whether changes were saved on close; after an Apply with
        /// no later change it is false even though the settings were saved.
        /// </summary>
        private void CloseClick(object sender,RoutedEventArgs e)
        {
            if (_dirty)
            {
                SaveChanges();
                DialogResult = true;
            }
            else
            {
                DialogResult = false;
            }

            Close();
        }

        /// <summary>
        /// Saves first so that listeners receive the stored values, then clears _dirty so a plain
        /// Close does not save the same view again.
        /// </summary>
        private void ApplyClick(object sender, RoutedEventArgs e)
        {
            ImageFileAdjustments adjustments = SaveChanges();

            AdjustImageEventArgs args = new AdjustImageEventArgs
            {
                Adjustments = adjustments
            };

            OnAdjustImage(args);
            _dirty = false;
        }

        /// <summary>
        /// Records the panel's current zoom and centre for this image and target monitor, with page
        /// set to 0, and stores them through MediaControlFile, which updates any existing entry.
        /// </summary>
        private ImageFileAdjustments SaveChanges()
        {
            ImageFileAdjustments adjustments = new ImageFileAdjustments
            {
                Name = _imageFilePath,
                Monitor = _targetMonitor.DeviceName,
                Page = 0,
                Zoom = TheZoomPanel.ZoomFactor,
                X = TheZoomPanel.CenterPosition.X,
                Y = TheZoomPanel.CenterPosition.Y
            };

            _mediaCtrlFile.Save(adjustments);
            return adjustments;
        }

        /// <summary>
        /// Returns the panel to its default view; the resulting viewbox change marks the view
        /// dirty.
        /// </summary>
        private void ResetClick(object sender, RoutedEventArgs e)
        {
            TheZoomPanel.Reset();
        }
        /// <summary>
        /// Pans by moving the panel's centre position while keeping the zoom; left and up add to
        /// the coordinate, right and down subtract.
        /// </summary>
        private void ArrowClick(object sender, RoutedEventArgs e)
        {
            RepeatButton rb = e.Source as RepeatButton;
            Point p = TheZoomPanel.CenterPosition;
            // Holding either Ctrl key makes each step ten times larger: 0.15 instead of 0.015.
            double xyAdjust = (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) ? .15 : .015;

            if (rb != null)
            {
                if (rb.Equals(_leftBtn))
                {
                    // setting x makes the visible area move right, to show left part of the image
                    TheZoomPanel.SetZoomNow(new Point(p.X + xyAdjust, p.Y), TheZoomPanel.ZoomFactor);
                }
                else if (rb.Equals(_upBtn))
                {
                    // setting y makes the visible area move down, to show top part of the image
                    TheZoomPanel.SetZoomNow(new Point(p.X, p.Y + xyAdjust), TheZoomPanel.ZoomFactor);
                }
                else if (rb.Equals(_rightBtn))
                {
                    TheZoomPanel.SetZoomNow(new Point(p.X - xyAdjust, p.Y), TheZoomPanel.ZoomFactor);
                }
                else if (rb.Equals(_downBtn))
                {
                    TheZoomPanel.SetZoomNow(new Point(p.X, p.Y - xyAdjust), TheZoomPanel.ZoomFactor);
                }
            }
        }

        /// <summary>
        /// Changes the zoom factor around the current centre, by 0.05 or by 0.25 with Ctrl held,
        /// e.g. 1.0 becomes 1.05 or 1.25 on zoom in.
        /// </summary>
        private void ZoomClick(object sender, RoutedEventArgs e)
        {
            Button b = e.Source as Button;
            double zoomBy = (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) ? .25 : .05;

            if (b != null)
            {
                if (b.Equals(_zoomInBtn))
                {
                    TheZoomPanel.SetZoom(TheZoomPanel.CenterPosition, TheZoomPanel.ZoomFactor + zoomBy);
                }
                else if (b.Equals(_zoomOutBtn))
                {
                    TheZoomPanel.SetZoom(TheZoomPanel.CenterPosition, TheZoomPanel.ZoomFactor - zoomBy);
                }
            }
        }

        /// <summary>
        /// The preview event catches Escape at window level before any child control, and closes
        /// without saving whatever _dirty says.
        /// </summary>
        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                DialogResult = false;
                Close();
            }
        }
        #endregion

        private void OnAdjustImage(AdjustImageEventArgs e)
        {
            AdjustImageEvent?.Invoke(this, e);
        }
        /// <summary>
        /// Any pan, zoom or reset of the panel marks the view as changed.
        /// </summary>
        private void TheZoomPanel_OnViewboxChanged(object sender, ViewboxChangedRoutedEventArgs e)
        {
            _dirty = true;
        }
    }
}
