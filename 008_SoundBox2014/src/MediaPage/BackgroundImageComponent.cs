/*
 * Loads one background image per congregation, unless JWLMode is set, and wraps it in a WPF Image
 * stretched uniformly. AddToGrid must run first: it loads the image, stores the window and inserts
 * the control. FadeIn, FadeOut, Show and Hide act only on a loaded image; without one, the fades
 * invoke their callback at once. The Active flag decides whether the image may become visible.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using log4net;
using SoundBox.Core;
using SoundBox2014.AppOptions;
using SoundBox2014.FolderManagement;
using SoundBox2014.Properties;

namespace SoundBox2014.MediaPage
{
    class BackgroundImageComponent
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Passed through Utils.CleanCongName before the background file is looked up in
        /// FolderManager.
        /// </summary>
        readonly string _congName;
        System.Windows.Controls.Image _image;
        Window _parentWindow;
        bool _active;

        public BackgroundImageComponent(string congName)
        {
            _congName = congName;
            // When options pair background audio with the image, the component starts inactive and
            // the image stays hidden until Active is set; otherwise it is visible from the start.
            _active = !ApplicationOptions.Instance.BackgroundMusic.PairBackgroundAudioAndImage;
        }

        /// <summary>
        /// Changing Active only records the flag and traces it; visibility follows on the next
        /// Show, FadeIn or FadeOut.
        /// </summary>
        public bool Active
        {
            get { return _active; }
            set
            {
                if (_active != value)
                {
                    _active = value;

                    if (_active)
                        Trace.WriteLine("Setting active");
                    else
                        Trace.WriteLine("Setting inactive");
                }
            }
        }

        /// <summary>
        /// Leaves _image null when JWLMode is on, no file exists or loading throws; callers treat
        /// null as having no background image.
        /// </summary>
        void Init()
        {
            if (!Settings.Default.JWLMode)
            {
                var backgroundImageFile = FolderManager.GetBackgroundImageFile(Utils.CleanCongName(_congName));
                if (backgroundImageFile != null && File.Exists(backgroundImageFile))
                {
                    try
                    {
                        var image = new BitmapImage();
                        image.BeginInit();
                        image.UriSource = new Uri(backgroundImageFile, UriKind.Absolute);
                        image.CacheOption = BitmapCacheOption.OnLoad; // OnLoad reads the whole file at once, so the file does not stay locked.

                        // With OnLoad caching the file is decoded here, so a bad file throws at
                        // this point and is caught below.
                        image.EndInit();

                        _image = new System.Windows.Controls.Image()
                        {
                            Name = "ImgBackground",
                            Source = image,
                            Stretch = Stretch.Uniform
                        };

                        _image.Visibility = this._active ? Visibility.Visible : Visibility.Hidden;
                    }
                    catch (Exception e)
                    {
                        // The error is logged and swallowed; an exception before _image is
                        // assigned leaves it null.
                        SoundBoxEventLog.WriteEventLogError(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Runs Init only while _image is null, so once loaded the image is added a single time;
        /// after a failed load, a later call retries.
        /// </summary>
        public void AddToGrid(Window window, Grid grid)
        {
            if (_image == null)
            {
                this.Init();

                // If image got loaded, insert into UI.
                if (this._image != null)
                {
                    this._parentWindow = window;

                    // Registering the name lets name-based lookups in the window resolve the
                    // image; WPF rejects a name already registered in that scope.
                    window.RegisterName(_image.Name, _image);
                    grid.Children.Add(_image);                    
                }
            }
        }
                       
        /// <summary>
        /// When there is no image or the component is inactive, the callback fires synchronously so
        /// chained work still proceeds.
        /// </summary>
        public void FadeIn(EventHandler onCompleted)
        {
            if (_image != null && this.Active)
            {
                _image.Visibility = Visibility.Visible;
                Animations.FadeIn(_parentWindow, _image, onCompleted);
            }
            else if (onCompleted != null)
                onCompleted(this, EventArgs.Empty);
        }

        public void FadeOut(EventHandler onCompleted)
        {
            if (_image != null)
            {
                _log.Debug("Fading out background image");
                Animations.FadeOut(_parentWindow, _image, onCompleted);

                // The fade is started first, and an inactive image is then hidden immediately.
                if (!this.Active)
                    _image.Visibility = Visibility.Hidden;
            }
            else if (onCompleted != null)
                onCompleted(this, EventArgs.Empty);
        }

        public void Hide()
        {
            if (_image != null)
                _image.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Unlike Hide, Show honours Active, so an inactive image stays hidden.
        /// </summary>
        public void Show()
        {
            if (_image != null && this.Active)
                _image.Visibility = System.Windows.Visibility.Visible;
        }
    }
}
