using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SoundBox.MediaJuice.Models
{
    /// <summary>
    /// One meeting of the feed and the slideshows shown at it.
    /// </summary>
    [XmlType("meeting")]
    public class Meeting
    {
        [XmlAttribute("date")]
        public DateTime Date { get; set; }

        [XmlAttribute("name")]
        public String Name { get; set; }

        [XmlArray("slideshows"), XmlArrayItem(typeof(Slideshow), ElementName = "slideshow")]
        public List<Slideshow> Slideshows { get; set; }

        public Meeting()
        {
            Slideshows = new List<Slideshow>();
        }
    }
}
