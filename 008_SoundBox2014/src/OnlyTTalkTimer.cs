/*
 * Holds a talk type, its length in minutes and a student-talk flag for JSON serialization.
 */
using Newtonsoft.Json;

namespace SoundBox2014
{
    internal class OnlyTTalkTimer
    {
        [JsonProperty]
        public OnlyTTalkTypes TalkType { get; set; }
        [JsonProperty]
        public int Minutes { get; set; }
        [JsonProperty]
        public bool IsStudentTalk { get; set; }
    }
}
