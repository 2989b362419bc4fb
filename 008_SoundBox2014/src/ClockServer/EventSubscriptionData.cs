/*
 * Holds the port and address sent to subscribe to events, plus an error code kept out of the JSON.
 */
#region Using Directives

using System;
using Newtonsoft.Json;

#endregion

namespace SoundBox2014.ClockServer
{
  public class EventSubscriptionData
  {
    [JsonProperty(PropertyName="port")]
    public Int32 Port { get; set; }

    [JsonProperty(PropertyName="address")]
    public String Address { get; set; }

    [JsonIgnore]
    public ClockServerErrorCode ErrorCode { get; set; }
  }
}
