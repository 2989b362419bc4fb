using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using SoundBox2014;
using SoundBox2014.SongAndLyricInstallation;

namespace SoundBox.Tests.Part008.Songs
{
    /// <summary>
    /// Points 008 at a test's songs folder and data hosts, as its command line (/songsFolder,
    /// /mediaLang) and the SOUNDBOX_* settings do, and drops what earlier tests loaded into the
    /// per-process caches. Makes song files the way the downloads hold them.
    /// </summary>
    internal static class SongsTestHost
    {
        public static void Use(string songsFolder, string dataHome = null)
        {
            var parser = Activator.CreateInstance(typeof(CommandLineParser), BindingFlags.NonPublic | BindingFlags.Instance, null,
                new object[] { new[] { "SoundBox.exe", "/songsFolder=" + songsFolder, "/mediaLang=en-GB" } }, null);
            SetStatic(typeof(CommandLineParser), "_instance", parser);
            SetStatic(typeof(MediaCulture), "_currentMediaCulture", null);
            SetStatic(typeof(Cv8SongArchiveDirectory), "_cv8Directory", null);
            SetStatic(typeof(LanguageCodes), "_xDoc", null);
            SongDataCache.Clear();
            Environment.SetEnvironmentVariable("SOUNDBOX_CV8_HOME", dataHome);
            Environment.SetEnvironmentVariable("SOUNDBOX_AZURE_BLOB_HOME", dataHome);
        }

        private static void SetStatic(Type type, string field, object value) =>
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);

        /// <summary>
        /// An MP3 of silent MPEG frames (about a second) with an ID3v2 title and track.
        /// </summary>
        public static byte[] Mp3(uint track, string title)
        {
            var path = Path.GetTempFileName() + ".mp3";
            var frame = new byte[417];
            frame[0] = 0xFF; frame[1] = 0xFB; frame[2] = 0x90; frame[3] = 0x64;
            using (var stream = File.Create(path))
                for (var i = 0; i < 40; i++) stream.Write(frame, 0, frame.Length);
            using (var file = TagLib.File.Create(path))
            {
                var tag = file.GetTag(TagLib.TagTypes.Id3v2, true);
                tag.Title = title;
                tag.Track = track;
                file.Save();
            }
            var bytes = File.ReadAllBytes(path);
            File.Delete(path);
            return bytes;
        }

        public static byte[] Zip(IDictionary<string, byte[]> entries)
        {
            using var stream = new MemoryStream();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
                foreach (var entry in entries)
                    using (var s = zip.CreateEntry(entry.Key).Open()) s.Write(entry.Value);
            return stream.ToArray();
        }
    }
}
