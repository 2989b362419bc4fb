/*
 * Plain data holder pairing a URL with its ETag and file size.
 */
using System.Security.Cryptography;

namespace SoundBox2014.Utilities
{
    internal class ZipSignature
    {
        public string Url { get; set; }
        public string ETag { get; set; }
        public long FileSize { get; set; }
    }
}
