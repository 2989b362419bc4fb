/*
 * Keeps generated thumbnail bytes per media item key in eight concurrent dictionaries, one for
 * each pairing of size (64, 128, 256 or 512) with format (JPG, or PNG for anything else). Get
 * chooses the dictionary for the request and returns the cached entry if there is one. Otherwise
 * it builds the thumbnail from the original image path and stores it. No entry is removed or
 * replaced here, so a cached thumbnail stays for the life of the instance even if the image file
 * changes.
 */
using System.Collections.Concurrent;
using System.Drawing.Imaging;

namespace SoundBox2014.ClockServer
{
    internal class ApiThumbCache
    {
        private readonly ConcurrentDictionary<string, byte[]> _cachedPngImages64;
        private readonly ConcurrentDictionary<string, byte[]> _cachedPngImages128;
        private readonly ConcurrentDictionary<string, byte[]> _cachedPngImages256;
        private readonly ConcurrentDictionary<string, byte[]> _cachedPngImages512;

        private readonly ConcurrentDictionary<string, byte[]> _cachedJpgImages64;
        private readonly ConcurrentDictionary<string, byte[]> _cachedJpgImages128;
        private readonly ConcurrentDictionary<string, byte[]> _cachedJpgImages256;
        private readonly ConcurrentDictionary<string, byte[]> _cachedJpgImages512;

        public ApiThumbCache()
        {
            _cachedPngImages64 = new ConcurrentDictionary<string, byte[]>();
            _cachedPngImages128 = new ConcurrentDictionary<string, byte[]>();
            _cachedPngImages256 = new ConcurrentDictionary<string, byte[]>();
            _cachedPngImages512 = new ConcurrentDictionary<string, byte[]>();

            _cachedJpgImages64 = new ConcurrentDictionary<string, byte[]>();
            _cachedJpgImages128 = new ConcurrentDictionary<string, byte[]>();
            _cachedJpgImages256 = new ConcurrentDictionary<string, byte[]>();
            _cachedJpgImages512 = new ConcurrentDictionary<string, byte[]>();
        }

        /// <summary>
        /// Returns null without touching any cache when the key is null or empty, when the size is
        /// not one of the four handled values, or when thumbnail creation yields null.
        /// origImagePath is read only on a cache miss.
        /// </summary>
        public byte[] Get(string mediaItemKey, string origImagePath, int thumbSize, ThumbnailFormat thumbnailFormat)
        {
            byte[] thumb = null;
            if (!string.IsNullOrEmpty(mediaItemKey))
            {
                ConcurrentDictionary<string, byte[]> cache = null;
                // Any other size leaves cache null, so for example 100 falls through and the
                // method returns null without building anything.
                switch (thumbSize)
                {
                    case 64:
                        cache = thumbnailFormat == ThumbnailFormat.Jpg ? _cachedJpgImages64 : _cachedPngImages64;
                        break;
                    case 128:
                        cache = thumbnailFormat == ThumbnailFormat.Jpg ? _cachedJpgImages128 : _cachedPngImages128;
                        break;
                    case 256:
                        cache = thumbnailFormat == ThumbnailFormat.Jpg ? _cachedJpgImages256 : _cachedPngImages256;
                        break;
                    case 512:
                        cache = thumbnailFormat == ThumbnailFormat.Jpg ? _cachedJpgImages512 : _cachedPngImages512;
                        break;
                }

                // Do we already have a thumbnail for this media item, if so then return it
                if (cache != null && !cache.TryGetValue(mediaItemKey, out thumb))
                {
                    // No thumbnail found so we need to create one
                    thumb = Utils.CreateThumbnail(origImagePath, thumbSize, thumbnailFormat == ThumbnailFormat.Jpg ? ImageFormat.Jpeg : ImageFormat.Png);
                    if (thumb != null)
                    {
                        // Two threads that miss at once may both build the thumbnail. GetOrAdd
                        // keeps whichever was stored first, while each caller still returns the
                        // bytes it built.
                        cache.GetOrAdd(mediaItemKey, thumb);
                    }
                }
            }

            return thumb;
        }
    }
}
