/*
 * Accumulates timer entries in a list that serializes as a JSON timerInfo array, and offers bulk
 * passes that adjust every entry already added.
 */
#region Using Directives

using System.Collections.Generic;
using Newtonsoft.Json;

#endregion

namespace SoundBox2014.ClockServer
{
  public class EnumerateTimersEventArgs : System.EventArgs
  {
    private readonly List<TimerInfo> _timerInfoCollection;

    public EnumerateTimersEventArgs()
    {
      _timerInfoCollection = new List<TimerInfo>();
    }

    // JsonPropertyAttribute is used to rename serialized properties in JSON (property names may be capitalized or
    // otherwise different to what we want to send).

    [JsonProperty(PropertyName="timerInfo")]
    public IEnumerable<TimerInfo> TimerInfo
    {
      get { return (_timerInfoCollection); }
    }

    public void Add(TimerInfo ti)
    {
      _timerInfoCollection.Add(ti);
    }

    public void Clear()
    {
      _timerInfoCollection.Clear();
    }

    /// <summary>
    /// Stamps the same running index onto every collected entry; entries added after this call keep
    /// whatever index they were built with.
    /// </summary>
    public void SetRunningTimerIndex(int runningTimerIndex)
    {
      foreach (TimerInfo ti in _timerInfoCollection)
      {
        ti.RunningIndex = runningTimerIndex;
      }
    }

    /// <summary>
    /// Like the pass below, this delegates to each entry's own clear method and touches only items
    /// already in the list.
    /// </summary>
    public void ClearInternalTabName()
    {
      foreach (TimerInfo ti in _timerInfoCollection)
      {
        ti.ClearInternalTabName();
      }
    }

    public void ClearIsApplicable()
    {
      foreach (TimerInfo ti in _timerInfoCollection)
      {
        ti.ClearIsApplicable();
      }
    }
  }
}
