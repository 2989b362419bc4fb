/*
 * Display states for the background image, the browser, media files and video, where media files
 * and video also have paused and fading states.
 */
namespace SoundBox2014.POCO
{
    public enum BackgroundImageType
    {
        None,
        Standard,
        BackgroundMusic
    }

    public enum BrowserState
    {
        NotShowing,
        Showing
    }

    public enum MediaFileState
    {
        NotShowing,
        Showing,
        Fading,
        Paused
    }

    public enum VideoState
    {
        NotPlaying,
        Playing,
        Paused,
        Fading
    }
}
