using System.Linq;
using SoundBox2014.Properties;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using System.ComponentModel;
using SoundBox2014.Local;

namespace SoundBox2014.AppOptions
{
    /// <summary>
    /// Options page for image-folder slideshows: fade transitions and display time per image.
    /// </summary>
    public class AppOptionsSlideShows : AppOptionsBase
    {
        /// <summary>
        /// fade in the transition
        /// </summary>
        [Category(SlideShowHandler.TransitionLocalizationKey)]
        [PropertyOrderAttribute(0)]
        [LocalizedDisplayName("OPTION_MEDIA_IMAGE_FOLDER_FADE_IN")]
        [LocalizedDescription("OPTION_MEDIA_IMAGE_FOLDER_FADE_IN_D")]
        public bool FadeIn
        {
            get;
            set;
        }

        /// <summary>
        /// fade out transition
        /// </summary>
        [Category(SlideShowHandler.TransitionLocalizationKey)]
        [PropertyOrderAttribute(1)]
        [LocalizedDisplayName("OPTION_MEDIA_IMAGE_FOLDER_FADE_OUT")]
        [LocalizedDescription("OPTION_MEDIA_IMAGE_FOLDER_FADE_OUT_D")]
        public bool FadeOut
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of seconds that each pictore should be displayed
        /// </summary>
        [Category(SlideShowHandler.TransitionLocalizationKey)]
        [PropertyOrderAttribute(2)]
        [LocalizedDisplayName("OPTION_MEDIA_TRANSITION_SECS")]
        [LocalizedDescription("OPTION_MEDIA_TRANSITION_SECS_D")]
        public int TransitionSecs
        {
            get;
            set;
        }

        /// <summary>
        /// Loads all options from the persisted store
        /// </summary>
        public override void Load()
        {
            // The fade flags are stored independently, so fade in and fade out can each be on
            // without the other.
            TransitionSecs = Settings.Default.ImageFolderTransitionSecs;
            FadeIn = Settings.Default.TransitionFadeIn;
            FadeOut = Settings.Default.TransitionFadeOut;
        }

        /// <summary>
        /// Saves all options to the persisted store
        /// </summary>
        public override void Save()
        {
            Settings.Default.ImageFolderTransitionSecs = TransitionSecs;
            Settings.Default.TransitionFadeIn = FadeIn;
            Settings.Default.TransitionFadeOut = FadeOut;
        }

        /// <summary>
        /// Validates the options and reverts to defaults if required
        /// </summary>
        public void Validate()
        {
            // Zero or negative seconds are raised to 1, so every image is shown for at least one
            // second.
            if (TransitionSecs < 1)
            {
                TransitionSecs = 1;
            }
        }
    }
}
