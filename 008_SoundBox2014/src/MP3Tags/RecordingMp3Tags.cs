/*
 * Holds a recording's title and speaker tags and joins them into one display string. Clear resets
 * both to empty strings.
 */
using System.Text;

namespace SoundBox2014.MP3Tags
{
    public class RecordingMp3Tags {
        public string Title { get; set; }
        public string Speaker { get; set; }

        public override string ToString()
        {
            var text = new StringBuilder();
            if (!string.IsNullOrEmpty(Title)) {
                text.Append(Title);
            }
            if (!string.IsNullOrEmpty(Speaker)) {
                // With Title "Intro" and Speaker "Host" this gives "Intro [Host]". A speaker alone
                // gives "[Host]", and both empty give an empty string.
                if (text.Length > 0) text.Append(" ");
                text.Append("[" + Speaker + "]");
            }
            return text.ToString();
        }

        public void Clear()
        {
            Title = string.Empty;
            Speaker = string.Empty;
        }
    }
}
