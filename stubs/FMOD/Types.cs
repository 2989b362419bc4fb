// Stands in for the FMOD Ex 4.44 C# wrapper (fmodex.dll, the audio engine): its result codes, enums and
// structs, only the members SoundBox2014 uses. Values are this stand-in's own.
using System;
using System.Runtime.InteropServices;

namespace FMOD
{
    public enum RESULT { OK, ERR_BADCOMMAND, ERR_FILE_NOTFOUND, ERR_FORMAT, ERR_INVALID_HANDLE, ERR_INVALID_PARAM, ERR_OUTPUT_CREATEBUFFER, ERR_UNINITIALIZED }

    public enum TIMEUNIT { MS, PCM, PCMBYTES, RAWBYTES }

    [Flags]
    public enum CAPS { NONE = 0, HARDWARE = 1, HARDWARE_EMULATED = 2 }

    public enum SPEAKERMODE { RAW, MONO, STEREO }

    public enum OUTPUTTYPE { AUTODETECT, NOSOUND }

    public enum SOUND_FORMAT { NONE, PCM16, PCMFLOAT }

    public enum SOUND_TYPE { UNKNOWN, MPEG, USER }

    public enum DSP_RESAMPLER { LINEAR }

    [Flags]
    public enum MODE : uint { DEFAULT = 0, _2D = 0x8, HARDWARE = 0x20, SOFTWARE = 0x40, CREATESTREAM = 0x80, OPENUSER = 0x100, OPENONLY = 0x200 }

    public enum CHANNELINDEX { FREE = -1 }

    public enum INITFLAGS { NORMAL = 0 }

    public enum DSP_TYPE { PARAMEQ }

    public enum DSP_PARAMEQ { CENTER, BANDWIDTH, GAIN }

    public struct GUID
    {
        public Guid Value;
    }

    /// <summary>One tag of a sound file: its name (TITLE, ARTIST, ALBUM) and text.</summary>
    public struct TAG
    {
        public string name;
        public string data;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CREATESOUNDEXINFO
    {
        public int cbsize;
        public uint length;
        public uint decodebuffersize;
        public int numchannels;
        public int defaultfrequency;
        public SOUND_FORMAT format;
    }

    public static class Factory
    {
        /// <summary>
        /// Always returns OK with a new managed object, whereas FMOD's call creates the native
        /// system object and can return an error code.
        /// </summary>
        public static RESULT System_Create(ref System system)
        {
            system = new System();
            return RESULT.OK;
        }
    }

    public static class Error
    {
        public static string String(RESULT result)
        {
            switch (result)
            {
                case RESULT.OK: return "No errors.";
                case RESULT.ERR_BADCOMMAND: return "Tried to call a function on a data type that does not allow this type of functionality.";
                case RESULT.ERR_FILE_NOTFOUND: return "File not found.";
                case RESULT.ERR_FORMAT: return "Unsupported file or audio format.";
                case RESULT.ERR_INVALID_HANDLE: return "An invalid object handle was used.";
                case RESULT.ERR_INVALID_PARAM: return "An invalid parameter was passed to this function.";
                case RESULT.ERR_OUTPUT_CREATEBUFFER: return "Error creating hardware sound buffer.";
                case RESULT.ERR_UNINITIALIZED: return "The system has not been initialised.";
                default: return "Unknown error.";
            }
        }
    }

    public class DSP
    {
        private readonly float[] _parameters = new float[Enum.GetValues(typeof(DSP_PARAMEQ)).Length];

        internal DSP(DSP_TYPE type)
        {
            Type = type;
        }

        internal DSP_TYPE Type { get; }

        /// <summary>
        /// Only stores the value after a range check, whereas in FMOD a new parameter value changes
        /// how the DSP effect processes the sound it receives.
        /// </summary>
        public RESULT setParameter(int index, float value)
        {
            if (index < 0 || index >= _parameters.Length) return RESULT.ERR_INVALID_PARAM;
            _parameters[index] = value;
            return RESULT.OK;
        }
    }

    public class DSPConnection
    {
        internal DSPConnection(DSP dsp)
        {
            Dsp = dsp;
        }

        internal DSP Dsp { get; }
    }
}
