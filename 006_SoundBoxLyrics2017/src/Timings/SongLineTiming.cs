namespace SoundBox.Lyrics2017.Timings
{
    /// <summary>
    /// The timing of one songbook paragraph (a verse or chorus) within the song's audio.
    /// </summary>
    public class SongLineTiming
    {
        /// <summary>
        /// The paragraph id within the song's document (the API's mepsParagraphId).
        /// </summary>
        public int ParaId { get; set; }
        public int StartTimeMs { get; set; }
        public int DurationMs { get; set; }
    }
}
