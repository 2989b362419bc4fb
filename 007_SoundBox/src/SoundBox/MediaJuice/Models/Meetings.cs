/*
 * Maps an XML root element that carries language attributes and a list of meeting elements, and
 * checks whether a meeting exists for a given day and name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SoundBox.MediaJuice.Models
{
    /// <summary>
    /// Container for meetings
    /// </summary>
    [XmlRoot("root")]
    [Serializable]
    public class Meetings
    {
        [XmlAttribute("language")]
        public String Language { get; set; }

        [XmlAttribute("jwLangCode")]
        public String JwLanguageCode { get; set; }

        [XmlArray("meetings"), XmlArrayItem(typeof(Meeting), ElementName = "meeting")]
        public List<Meeting> Items { get; set; }

        public Meetings() {
            Items = new List<Meeting>();
        }

        public Boolean MeetingExists(DateTime dt, String mtgName) { 
            // Matches on the calendar day only, so times of day are ignored, and compares names
            // regardless of case.
            return Items.Exists(m => m.Date.Date == dt.Date
                && m.Name.Equals(mtgName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
