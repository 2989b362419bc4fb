/*
 * Selects which kinds of feed content are included: all, images or videos.
 */
namespace SoundBox.MediaJuice
{
    public enum FeedContentType
    {
        All,
        ImagesOnly,
        VideosOnly
    }
}
