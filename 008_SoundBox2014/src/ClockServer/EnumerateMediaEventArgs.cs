/*
 * Gathers media items in a list that serializes as a JSON mediaInfo array of id, title, type and
 * optional duration; the error code and optional item key stay out of the JSON.
 */
#region Using Directives

using System.Collections.Generic;
using Newtonsoft.Json;

#endregion

namespace SoundBox2014.ClockServer
{
  public class EnumerateMediaEventArgs : System.EventArgs
  {
    private readonly List<MediaInfo> _mediaInfoCollection;

    public EnumerateMediaEventArgs()
    {
      _mediaInfoCollection = new List<MediaInfo>();
    }

    [JsonProperty(PropertyName="mediaInfo")]
    public IEnumerable<MediaInfo> MediaInfo
    {
      // Returns the backing list itself, so later Add, Clear or Sort calls show through it.
      get { return (_mediaInfoCollection); }
    }

    public void Add(MediaInfo ti)
    {
      _mediaInfoCollection.Add(ti);
    }

    public void Clear()
    {
      _mediaInfoCollection.Clear();
    }

    public int Count()
    {
      return _mediaInfoCollection.Count;
    }

    [JsonIgnore]
    public string OptionalMediaItemKey { get; set; }

    [JsonIgnore]
    public ClockServerErrorCode ErrorCode { get; set; }

    public void Sort()
    {
      // Sorts in place by title only, using the shared media comparison; ids and types play no
      // part.
      _mediaInfoCollection.Sort((m1, m2) => MediaListingCode.CompareMediaItems(m1.Title, m2.Title));
    }
  }

  public class MediaInfo
  {
    [JsonProperty(PropertyName="id")]
    public string Id { get; set; }

    [JsonProperty(PropertyName="title")]
    public string Title { get; set; }

    [JsonProperty(PropertyName="type")]
    public string Type { get; set; }

    /// <summary>
    /// A null duration is left out of the JSON rather than written as null.
    /// </summary>
    [JsonProperty(PropertyName="duration", NullValueHandling=NullValueHandling.Ignore)]
    public int? Duration { get; set; }
  }
}
