/*
 * One meeting's date, talk timers and song numbers, with each property marked for Newtonsoft.Json
 * serialization.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SoundBox2014
{
    internal class OnlyTMeeting
    {
        [JsonProperty]
        public DateTime Date { get; set; }
        [JsonProperty]
        public List<OnlyTTalkTimer> Talks { get; set; }
        [JsonProperty]
        public List<int> SongNumbers { get; set; }
    }
}
