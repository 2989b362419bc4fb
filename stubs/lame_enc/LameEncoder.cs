// Stands in for the LAME MP3 encoder (lame_enc.dll, its "BE_CONFIG" API) and the wrapper types around it
// (WaveFormat, BE_CONFIG, LameEncoder). A real encoder would outgrow its callers: this one cuts the 16-bit
// PCM it is given into MPEG-1 Layer III frames at the configured constant bit rate, but every frame carries
// silence. What it writes is a valid MP3 that plays for the length of the input.
using System;
using System.Collections.Generic;

public class WaveFormat
{
    public WaveFormat(int rate, int bits, int channels)
    {
        nSamplesPerSec = rate;
        wBitsPerSample = bits;
        nChannels = channels;
    }

    public int nSamplesPerSec;
    public int wBitsPerSample;
    public int nChannels;
}

public class BE_CONFIG
{
    public BE_CONFIG(WaveFormat format, uint mp3BitRate)
    {
        Format = format;
        Mp3BitRate = mp3BitRate;
    }

    /// <summary>The configuration kind; 256 asks for LAME's own settings.</summary>
    public uint dwConfig;
    public WaveFormat Format;
    public uint Mp3BitRate;
}

public static class LameEncoder
{
    private const uint SAMPLES_PER_FRAME = 1152;
    private const uint BE_ERR_INVALID_FORMAT = 1;
    private const uint BE_ERR_INVALID_HANDLE = 4;
    private const uint BE_ERR_BUFFER_TOO_SMALL = 7;

    private static readonly uint[] BitRates = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
    private static readonly int[] SampleRates = { 44100, 48000, 32000 };

    private sealed class Stream
    {
        public int BitRateIndex;
        public int SampleRateIndex;
        public int Channels;
        public uint Pending;
        public ulong Frames;
    }

    private static readonly Dictionary<uint, Stream> Streams = new Dictionary<uint, Stream>();
    private static uint _nextHandle = 1;

    /// <summary>
    /// samples: the most samples (of all channels) one chunk may hold; bufSize: the output buffer one
    /// chunk needs. 0 means success.
    /// </summary>
    public static uint beInitStream(BE_CONFIG config, ref uint samples, ref uint bufSize, ref uint handle)
    {
        var f = config?.Format;
        int br = Array.IndexOf(BitRates, config?.Mp3BitRate ?? 0);
        int sr = f == null ? -1 : Array.IndexOf(SampleRates, f.nSamplesPerSec);
        if (f == null || br <= 0 || sr < 0 || f.wBitsPerSample != 16 || f.nChannels < 1 || f.nChannels > 2)
            return BE_ERR_INVALID_FORMAT;

        var s = new Stream { BitRateIndex = br, SampleRateIndex = sr, Channels = f.nChannels };
        lock (Streams)
        {
            handle = _nextHandle++;
            Streams[handle] = s;
        }
        samples = SAMPLES_PER_FRAME * (uint)s.Channels;
        // Held samples plus one chunk make at most two frames.
        bufSize = 2 * (FrameBytes(s, 0) + 1);
        return 0;
    }

    /// <summary>Takes nBytes of 16-bit PCM from pcm[index]; writes the whole frames they complete.</summary>
    public static uint EncodeChunk(uint handle, byte[] pcm, int index, uint nBytes, byte[] mp3Out, ref uint outBytes)
    {
        outBytes = 0;
        var s = Find(handle);
        if (s == null) return BE_ERR_INVALID_HANDLE;
        if (pcm == null || index < 0 || index + nBytes > pcm.Length) return BE_ERR_INVALID_FORMAT;

        s.Pending += nBytes / (uint)(2 * s.Channels);
        while (s.Pending >= SAMPLES_PER_FRAME)
        {
            if (!WriteFrame(s, mp3Out, ref outBytes)) return BE_ERR_BUFFER_TOO_SMALL;
            s.Pending -= SAMPLES_PER_FRAME;
        }
        return 0;
    }

    /// <summary>Writes the samples still held as a last frame, filled out with silence; the stream then starts afresh.</summary>
    public static uint beDeinitStream(uint handle, byte[] mp3Out, ref uint outBytes)
    {
        outBytes = 0;
        var s = Find(handle);
        if (s == null) return BE_ERR_INVALID_HANDLE;
        if (s.Pending > 0 && !WriteFrame(s, mp3Out, ref outBytes)) return BE_ERR_BUFFER_TOO_SMALL;
        s.Pending = 0;
        s.Frames = 0;
        return 0;
    }

    public static uint beCloseStream(uint handle)
    {
        lock (Streams) return Streams.Remove(handle) ? 0 : BE_ERR_INVALID_HANDLE;
    }

    /// <summary>Only a variable-bit-rate stream has a header to fill in; this encoder writes constant bit rate, so the file stays as it is.</summary>
    public static uint beWriteVBRHeader(string file)
    {
        return System.IO.File.Exists(file) ? 0 : BE_ERR_INVALID_HANDLE;
    }

    private static Stream Find(uint handle)
    {
        lock (Streams) return Streams.TryGetValue(handle, out var s) ? s : null;
    }

    /// <summary>A frame is 144 × bit rate / sample rate bytes; the padding byte keeps the running total on the bit rate.</summary>
    private static uint FrameBytes(Stream s, ulong frame)
    {
        ulong perFrame = 144000UL * BitRates[s.BitRateIndex];
        ulong rate = (ulong)SampleRates[s.SampleRateIndex];
        return (uint)((frame + 1) * perFrame / rate - frame * perFrame / rate);
    }

    private static bool WriteFrame(Stream s, byte[] mp3Out, ref uint outBytes)
    {
        uint len = FrameBytes(s, s.Frames);
        uint plain = (uint)(144000UL * BitRates[s.BitRateIndex] / (ulong)SampleRates[s.SampleRateIndex]);
        if (mp3Out == null || outBytes + len > mp3Out.Length) return false;

        // Header: sync, MPEG-1, Layer III, no CRC; bit rate, sample rate, padding; channel mode.
        // The side information and main data that follow are all zero: silence.
        Array.Clear(mp3Out, (int)outBytes, (int)len);
        mp3Out[outBytes] = 0xFF;
        mp3Out[outBytes + 1] = 0xFB;
        mp3Out[outBytes + 2] = (byte)(s.BitRateIndex << 4 | s.SampleRateIndex << 2 | (len > plain ? 2 : 0));
        mp3Out[outBytes + 3] = (byte)(s.Channels == 1 ? 0xC0 : 0x00);
        outBytes += len;
        s.Frames++;
        return true;
    }
}
