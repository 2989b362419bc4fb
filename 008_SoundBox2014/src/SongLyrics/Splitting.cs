/*
 * A three-way setting that XmlSerializer writes as lowercase default, enabled or disabled.
 */
using System.Xml.Serialization;


namespace SoundBox2014.SongLyrics
{
    public enum Splitting
    {
        [XmlEnum(Name = "default")]
        Default,
        [XmlEnum(Name = "enabled")]
        Enabled,
        [XmlEnum(Name = "disabled")]
        Disabled
    }
}
