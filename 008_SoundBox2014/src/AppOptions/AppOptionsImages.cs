using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using System.ComponentModel;

namespace SoundBox2014.AppOptions
{
    /// <summary>
    /// Holds options related to images
    /// </summary>
    class AppOptionsImages : AppOptionsBase
    {
        /* ====
         * IMAGES
         * ====
         */

        /// <summary>
        /// Whether to show images on the timer window
        /// </summary>
        [Category]
        [PropertyOrder(3)]
        [LocalizedDisplayName("OPTION_MEDIA_IMAGES_ON_TIMER")]
        [LocalizedDescription("OPTION_MEDIA_IMAGES_ON_TIMER_D")]
        public bool ImagesOnTimer { get; set; }

        /// <summary>
        /// Whether to allow the cursor to remain when showing media
        /// </summary>
        [Category]
        [PropertyOrder(2)]
        [LocalizedDisplayName("OPTION_MEDIA_IMAGE_CURSOR")]
        [LocalizedDescription("OPTION_MEDIA_IMAGE_CURSOR_D")]
        public bool AllowImageCursor{ get; set; }

        /// <summary>
        /// Whether to fade images into view
        /// </summary>
        [Category]
        [PropertyOrder(0)]
        [LocalizedDisplayName("OPTION_MEDIA_IMAGE_FADE_IN")]
        [LocalizedDescription("OPTION_MEDIA_IMAGE_FADE_IN_D")]
        public bool ImageFadeIn { get; set; }

        /// <summary>
        /// Whether to fade images out of view
        /// </summary>
        [Category]
        [PropertyOrder(1)]
        [LocalizedDisplayName("OPTION_MEDIA_IMAGE_FADE_OUT")]
        [LocalizedDescription("OPTION_MEDIA_IMAGE_FADE_OUT_D")]
        public bool ImageFadeOut { get; set; }

        /// <summary>
        /// ImagesOnTimer is saved under the setting ImagesOnTimerWindow; the other three keep the
        /// same names.
        /// </summary>
        public override void Save()
        {
            Properties.Settings.Default.ImageFadeIn = ImageFadeIn;
            Properties.Settings.Default.AllowImageCursor = AllowImageCursor;
            Properties.Settings.Default.ImagesOnTimerWindow = ImagesOnTimer;
            Properties.Settings.Default.ImageFadeOut = ImageFadeOut;
        }

        public override void Load()
        {
            ImageFadeIn = Properties.Settings.Default.ImageFadeIn;
            AllowImageCursor = Properties.Settings.Default.AllowImageCursor;
            ImagesOnTimer = Properties.Settings.Default.ImagesOnTimerWindow;
            ImageFadeOut = Properties.Settings.Default.ImageFadeOut;
        }

    }
}
