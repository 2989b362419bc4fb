/*
 * Gathers song descriptions in a list serialized as a JSON songInfo array; each entry carries
 * index, names, title, status, enabled flag, song number and length in milliseconds.
 */
#region Using Directives

using System.Collections.Generic;
using Newtonsoft.Json;

#endregion

namespace SoundBox2014.ClockServer
{
  /// <summary>
  /// Unlike the other argument classes here it does not derive from EventArgs, but it is serialized
  /// the same way.
  /// </summary>
  public class EnumerateSongsEventArgs
  {
    private readonly List<SongInfo> _songs;

    public EnumerateSongsEventArgs()
    {
      _songs = new List<SongInfo>();
    }

    [JsonProperty(PropertyName="songInfo")]
    public IEnumerable<SongInfo> SongInfo
    {
      // Hands out the backing list itself, so entries added or cleared later are visible through
      // it.
      get { return (_songs); }
    }

    public void Add(SongInfo ti)
    {
      _songs.Add(ti);
    }

    public void Clear()
    {
      _songs.Clear();
    }
  }

  public class SongInfo
  {
    [JsonProperty(PropertyName="index")]
    public int Index { get; set; }

    [JsonProperty(PropertyName="internalName")]
    public string InternalName { get; set; }

    [JsonProperty(PropertyName="localisedName")]
    public string LocalisedName { get; set; }

    [JsonProperty(PropertyName="title")]
    public string Title { get; set; }

    [JsonProperty(PropertyName="status")]
    public SongStatus Status { get; set; }

    [JsonProperty(PropertyName="isEnabled")]
    public bool IsEnabled { get; set; }

    [JsonProperty(PropertyName="songNumber")]
    public int SongNumber { get; set; }

    [JsonProperty(PropertyName="lengthMillisecs")]
    public int LengthMillisecs { get; set; }
  }
}
