/*
 * Maps a slideshow XML element that holds a title, a removal flag and a list of media elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SoundBox.MediaJuice.Models
{
    [XmlType("slideshow")]
    public class Slideshow
    {
        [XmlAttribute("title")]
        public String Title { get; set; }

        [XmlArray("mediaItems"), XmlArrayItem(typeof(MediaItem), ElementName = "media")]
        public List<MediaItem> Items { get; set; }

        [XmlAttribute("shouldRemove")]
        public Boolean ShouldRemove { get; set; }

        public Slideshow()
        {
            // Starts with an empty list so that a newly built slideshow never has a null Items.
            Items = new List<MediaItem>();
        }
    }
}
