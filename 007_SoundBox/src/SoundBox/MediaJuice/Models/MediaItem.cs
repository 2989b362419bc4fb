using System;
using System.Xml.Serialization;

namespace SoundBox.MediaJuice.Models
{
    /// <summary>
    /// One image or video of a slideshow; its local file name comes from Downloader.GetLocalMediaItemPath.
    /// </summary>
    [XmlType("media")]
    public class MediaItem
    {
        [XmlAttribute("url")]
        public String Url { get; set; }

        [XmlAttribute("title")]
        public String Title { get; set; }
    }
}
