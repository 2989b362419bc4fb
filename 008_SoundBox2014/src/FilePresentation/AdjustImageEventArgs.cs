/*
 * Event data that carries the image adjustments chosen for a file.
 */
using System;

namespace SoundBox2014.FilePresentation
{
    public class AdjustImageEventArgs : EventArgs
    {
        public ImageFileAdjustments Adjustments { get; set; }
    }
}
