// Stands in for Interop.WMPLib, the Windows Media Player type library (not served): the player
// states, settings, controls, media and error objects that the hosted player control exposes.
namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3,
        wmppsMediaEnded = 8,
        wmppsReady = 10
    }

    public enum WMPOpenState
    {
        wmposUndefined = 0,
        wmposPlaylistOpenNoMedia = 6,
        wmposMediaOpening = 12,
        wmposMediaOpen = 13
    }

    public class IWMPSettings
    {
        public bool autoStart { get; set; } = true;
        public bool enableErrorDialogs { get; set; }
        public int volume { get; set; } = 50;
    }

    public class IWMPMedia
    {
        public IWMPMedia(string sourceURL)
        {
            this.sourceURL = sourceURL;
        }

        public string sourceURL { get; }

        /// <summary>Seconds; 0 until the media has been opened.</summary>
        public double duration { get; set; }

        public int imageSourceWidth { get; set; }

        public int imageSourceHeight { get; set; }
    }

    public class IWMPControls
    {
        public WMPPlayState playState { get; set; } = WMPPlayState.wmppsUndefined;

        /// <summary>Seconds from the start of the media.</summary>
        public double currentPosition { get; set; }

        /// <summary>
        /// Sets the state at once, whereas Windows Media Player starts playback asynchronously,
        /// passes through transitional states and raises PlayStateChange events, none of which
        /// happen here.
        /// </summary>
        public void play() => playState = WMPPlayState.wmppsPlaying;

        public void pause() => playState = WMPPlayState.wmppsPaused;

        public void stop()
        {
            playState = WMPPlayState.wmppsStopped;
            currentPosition = 0;
        }
    }

    public class IWMPErrorItem
    {
        public IWMPErrorItem(string errorDescription)
        {
            this.errorDescription = errorDescription;
        }

        public string errorDescription { get; }
    }

    public class IWMPError
    {
        private readonly System.Collections.Generic.List<IWMPErrorItem> _items = new System.Collections.Generic.List<IWMPErrorItem>();

        public IWMPErrorItem this[int index] => _items[index];

        public int errorCount => _items.Count;

        /// <summary>
        /// The real IWMPError has no Add method; there, the player fills the error queue itself.
        /// </summary>
        public void Add(string errorDescription) => _items.Add(new IWMPErrorItem(errorDescription));

        public void clearErrorQueue() => _items.Clear();
    }
}
