using Newtonsoft.Json;
using SoundBox2014.ClockServer;

namespace SoundBox2014
{
    /// <summary>
    /// One talk timer as the remote API lists it (GET /api/vN/timers). Older API versions clear
    /// the fields they did not have, and null fields are left out of the JSON.
    /// </summary>
    public class TimerInfo
    {
        [JsonProperty(PropertyName = "index")]
        public int Index { get; set; }

        [JsonProperty(PropertyName = "runningIndex")]
        public int RunningIndex { get; set; }

        [JsonProperty(PropertyName = "internalName")]
        public string InternalName { get; set; }

        [JsonProperty(PropertyName = "localisedTitle")]
        public string LocalisedTitle { get; set; }

        [JsonProperty(PropertyName = "localisedTabName")]
        public string LocalisedTabName { get; set; }

        /// <summary>
        /// Only this and IsApplicable are left out when null. The other string properties use the
        /// default handling, so a null among them is still written as null.
        /// </summary>
        [JsonProperty(PropertyName = "internalTabName", NullValueHandling = NullValueHandling.Ignore)]
        public string InternalTabName { get; set; }

        [JsonProperty(PropertyName = "isEnabled")]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// This is nullable so that ClearIsApplicable can drop it from the JSON. With
        /// NullValueHandling.Ignore a null is left out, while a plain bool would always be written.
        /// </summary>
        [JsonProperty(PropertyName = "isApplicable", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsApplicable { get; set; }

        [JsonProperty(PropertyName = "isStudentTalk")]
        public bool IsStudentTalk { get; set; }

        [JsonProperty(PropertyName = "status")]
        public TimerStatus Status { get; set; }

        [JsonProperty(PropertyName = "elapsedMillisecs")]
        public int ElapsedMillisecs { get; set; }

        [JsonProperty(PropertyName = "plannedAllocationSecs")]
        public int PlannedAllocationSecs { get; set; }

        [JsonProperty(PropertyName = "actualAllocationSecs")]
        public int ActualAllocationSecs { get; set; }

        [JsonProperty(PropertyName = "displayedMins")]
        public int DisplayedMins { get; set; }

        [JsonProperty(PropertyName = "displayedSecs")]
        public int DisplayedSecs { get; set; }

        public void ClearInternalTabName()
        {
            InternalTabName = null;
        }

        public void ClearIsApplicable()
        {
            IsApplicable = null;
        }
    }
}
