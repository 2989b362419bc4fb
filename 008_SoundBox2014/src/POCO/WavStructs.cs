using System.Runtime.InteropServices;

namespace SoundBox2014.POCO
{
    /// <summary>
    /// Pack = 1 keeps fields byte-aligned like the file layout: 4-byte id plus 4-byte size gives 8
    /// bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct RiffChunk
    {
        /// <summary>
        /// The fixed 4-element array holds the chunk tag read straight from the file.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public char[] id;
        public int size;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct DataChunk
    {
        public RiffChunk chunk;
    }

    /// <summary>
    /// RIFF header: chunk tag and size, then the 4-character form type, 12 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct WavHeader
    {
        public RiffChunk chunk;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public char[] rifftype;
    }

    /// <summary>
    /// The "fmt " chunk of a PCM WAV file: chunk tag and size, then the format, 24 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct FmtChunk
    {
        public RiffChunk chunk;
        public ushort wFormatTag;
        public ushort nChannels;
        public uint nSamplesPerSec;
        public uint nAvgBytesPerSec;
        public ushort nBlockAlign;
        public ushort wBitsPerSample;
    }
}
