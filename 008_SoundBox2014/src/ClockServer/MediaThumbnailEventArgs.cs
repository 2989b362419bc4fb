/*
 * Pairs a media item id with a thumbnail size, format and raw image bytes.
 */
namespace SoundBox2014.ClockServer
{
  public class MediaThumbnailEventArgs : System.EventArgs
  {
    public string MediaItemId { get; set; }

    public int Size { get; set; }

    public ThumbnailFormat ThumbnailFormat { get; set; }

    public byte[] ImageData { get; set; }
  }
}
