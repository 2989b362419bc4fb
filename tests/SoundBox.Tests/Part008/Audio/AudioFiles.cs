/*
 * Writes a silent MP3 of the requested length to a uniquely named temp file, using Mp3Encoder with
 * 44.1 kHz, 16-bit mono input, and returns its path.
 */
using System;
using System.IO;
using SoundBox2014;

namespace SoundBox.Tests.Part008.Audio
{
    /// <summary>Silent MP3 files of a given length, made by the program's own Mp3Encoder.</summary>
    internal static class AudioFiles
    {
        public static string SilentMp3(double seconds)
        {
            var path = Path.Combine(Path.GetTempPath(), "sbtest_" + Guid.NewGuid().ToString("N") + ".mp3");
            using (var fs = File.Create(path))
            using (var enc = new Mp3Encoder(new WaveFormat(44100, 16, 1), 32) { OnDataAvailable = (b, n) => fs.Write(b, 0, (int)n) })
            {
                // Two bytes per mono 16-bit sample: 1.5 seconds gives 66150 samples, which is
                // 132300 zero bytes.
                var pcm = new byte[(int)(seconds * 44100) * 2];
                enc.ProcessWAVData(pcm, 0, (uint)pcm.Length);
                // Flush runs before the stream is disposed, so the encoder's last output reaches
                // the file.
                enc.Flush();
            }
            return path;
        }
    }
}
