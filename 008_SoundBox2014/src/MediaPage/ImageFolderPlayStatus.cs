/*
 * Snapshot of an image folder's count and current position.
 */
using SoundBox.Core;

namespace SoundBox2014.MediaPage
{
    class ImageFolderPlayStatus
    {
        public int NumImages { get; set; }
        public int CurrentIndex { get; set; }
    }
}
