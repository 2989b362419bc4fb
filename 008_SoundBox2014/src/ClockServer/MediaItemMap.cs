/*
 * Gives media file paths short string ids and keeps two concurrent lookups, path to item and id to
 * item, so callers can work by id. Registering adds a path once and indexes it by id; the getters
 * only read and return null when nothing matches. Each map picks its own random four-digit prefix,
 * so ids are likely to differ between map instances.
 */
#region Using Directives

using System;
using System.Collections.Concurrent;
using System.Threading;

#endregion

namespace SoundBox2014.ClockServer
{
  internal class MediaItemMap
  {
    private readonly ConcurrentDictionary<string, ApiMediaItem> _idToItemMap;
    private readonly ConcurrentDictionary<string, ApiMediaItem> _pathToItemMap;
    private readonly string _mapId;
    private int _currentKey;

    public MediaItemMap()
    {
      _idToItemMap = new ConcurrentDictionary<string, ApiMediaItem>();
      _pathToItemMap = new ConcurrentDictionary<string, ApiMediaItem>();
      // Interlocked.Increment returns the new value, so with prefix 4821 the first registered path
      // gets id 4821101 and the next 4821102.
      _currentKey = 100;
      _mapId = GetRandomCacheId();
    }

    private string GetRandomCacheId()
    {
      Random r = new Random();
      // Next excludes its upper bound, so the prefix lies between 1000 and 9998.
      return r.Next(1000, 9999).ToString();
    }

    public ApiMediaItem RegisterMediaItem(string path, MediaTab tab, MediaFileType fileType)
    {
      // if the path isn't already mapped then map it now

      ApiMediaItem newItem = this._pathToItemMap.GetOrAdd(path, key => new ApiMediaItem
                                                                       {
                                                                         Id = _mapId + Interlocked.Increment(ref _currentKey),
                                                                         Tab = tab,
                                                                         FileType = fileType,
                                                                         FilePath = path
                                                                       });

      // Runs after the path lookup, so an id search can briefly miss a just-registered item; on a
      // repeat registration TryAdd leaves the existing entry alone.
      _idToItemMap.TryAdd(newItem.Id, newItem);

      return newItem;
    }

    public string GetPath(string id)
    {
      ApiMediaItem itemFound;

      if (!String.IsNullOrEmpty(id) &&
          this._idToItemMap.TryGetValue(id, out itemFound))
      {
        return itemFound.FilePath;
      }

      return null;
    }

    public ApiMediaItem GetItem(string id)
    {
      ApiMediaItem itemFound;

      if (!String.IsNullOrEmpty(id) &&
          this._idToItemMap.TryGetValue(id, out itemFound))
      {
        return itemFound;
      }

      return null;
    }

    public ApiMediaItem GetItemFromPath(String path)
    {
      ApiMediaItem itemFound;
      this._pathToItemMap.TryGetValue(path, out itemFound);
      return itemFound;
    }
  }

  internal class ApiMediaItem
  {
    public string Id { get; set; }

    public string FilePath { get; set; }

    public MediaFileType FileType { get; set; }

    public MediaTab Tab { get; set; }
  }
}
