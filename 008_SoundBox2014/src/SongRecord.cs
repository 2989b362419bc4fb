/*
 * Plain data record for one song: its number, list title, file tag title, file path, length in
 * milliseconds and song type.
 */
namespace SoundBox2014;

public class SongRecord
{
    public int SongNumber { get; set; }

    public string SongTitle { get; set; }

    public string TagTitle { get; set; } // metadata "title" tag in the file

    public string FilePath { get; set; }

    public int LengthMillisecs { get; set; }

    public SongType SongType { get; set; }
}
