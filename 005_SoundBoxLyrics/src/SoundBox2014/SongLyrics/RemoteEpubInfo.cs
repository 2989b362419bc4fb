/*
 * Describes one book to download: its URI, culture and parsing style number.
 */
using System;

namespace SoundBox2014.SongLyrics
{
    public class RemoteEpubInfo
    {
        public Uri Uri { get; set; }
        public string Culture { get; set; }
        public int Style { get; set; }
    }
}
