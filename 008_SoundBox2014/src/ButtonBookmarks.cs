namespace SoundBox2014
{
    using System.Windows;
    using System.Windows.Controls;
    using AppOptions;

    /// <summary>
    /// ButtonBookmarks encapsulates the behaviour of a set of  icons (bookmarks) on the left-hand side of
    /// the main window.
    /// A user clicking a 'bookmark' results in the main window "flipping" to a different tab.
    /// This class deals with the animation of the bookmarks - i.e. displaying them, sliding them into view etc
    /// </summary>
    public class ButtonBookmarks
    {
        private readonly Image _music;
        private readonly Image _record;
        private readonly Image _copy;
        private readonly Image _options;
        private readonly Image _timer;
        private readonly Image _media;
        private readonly Window _parent;

        /// <summary>
        /// Duration in milliseconds for both the drop-down and the fade.
        /// </summary>
        private const int ANIMATION_MS = 300;

        /// <summary>
        /// Hides all six images at once, so a bookmark only appears after a later Show call with
        /// the option enabled. HideAll sets Visibility directly, so construct this on the parent
        /// window's UI thread, because WPF elements throw when touched from another thread.
        /// </summary>
        public ButtonBookmarks(Window parent, Image music, Image record, Image copy, Image options, Image timer, Image media)
        {
            _parent = parent;
            _music = music;
            _record = record;
            _copy = copy;
            _options = options;
            _timer = timer;
            _media = media;
            HideAll();
        }

        /// <summary>
        /// Runs through the parent's Dispatcher.Invoke, which is synchronous, so it may be called
        /// from any thread and blocks the caller until the UI work is done.
        /// </summary>
        private void Show(Image img, bool show)
        {
            // don't show bookmarks if the user hasn't selected this feature
            if (ApplicationOptions.Instance.NavBtnBookmarks == false) return;

            _parent.Dispatcher.Invoke(() => 
            {
                // If this method is invoked in quick succession for the same button we don't want
                // the second invocation to be ignored because the button is still (being) visible
                // the check should only be on whether the button is hidden or not.
                if (show)
                {
                    if (img.Visibility == Visibility.Hidden)
                    {
                        img.Visibility = Visibility.Visible;
                        Animations.DropDown(_parent, img, ANIMATION_MS);
                    }
                }
                else
                {
                    // Fading runs even if the image is already hidden. Hidden is set only in the
                    // callback given to Fade. Until that callback runs, the image is still
                    // Visible, so a show request made in between does no drop-down.
                    Animations.Fade(_parent, img, ANIMATION_MS, false, (a, v) => img.Visibility = Visibility.Hidden);
                }
            });
        }

        public void Music(bool show)
        {
            Show(_music, show);
        }

        public void Record(bool show)
        {
            Show(_record, show);
        }

        public void Copy(bool show)
        {
            Show(_copy, show);
        }

        public void Options(bool show)
        {
            Show(_options, show);
        }

        public void Timer(bool show)
        {
            Show(_timer, show);
        }

        public void Media(bool show)
        {
            Show(_media, show);
        }

        /// <summary>
        /// No animation, no dispatcher and no NavBtnBookmarks check, unlike Show.
        /// </summary>
        public void HideAll()
        {
            _music.Visibility = Visibility.Hidden;
            _record.Visibility = Visibility.Hidden;
            _copy.Visibility = Visibility.Hidden;
            _options.Visibility = Visibility.Hidden;
            _timer.Visibility = Visibility.Hidden;
            _media.Visibility = Visibility.Hidden;
        }
    }
}
