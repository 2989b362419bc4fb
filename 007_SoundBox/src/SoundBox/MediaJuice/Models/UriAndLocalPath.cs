using System;
using System.IO;

namespace SoundBox.MediaJuice.Models
{
    /// <summary>
    /// One queued download: where it comes from and the file it becomes.
    /// </summary>
    public class UriAndLocalPath
    {
        public string Uri { get; set; }
        public string LocalPath { get; set; }

        /// <summary>
        /// Videos are told by the ".mp4" extension, as elsewhere in the program.
        /// </summary>
        public bool IsVideo()
        {
            string ext = Path.GetExtension(LocalPath);
            return ext != null && ext.Equals(".mp4", StringComparison.OrdinalIgnoreCase);
        }
    }
}
