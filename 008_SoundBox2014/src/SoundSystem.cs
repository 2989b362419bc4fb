/*
 * Owns one FMOD system object and wraps its calls for driver discovery, output setup, sound
 * creation, playback, recording and wave data. The constructor creates the system, rejects library
 * versions below a fixed minimum and sets the stream buffer size. Init then chooses the output
 * driver and initialises playback. Every library result goes through FModErrorCheck, so any code
 * other than OK surfaces as an FModException. Dispose closes and releases the system and clears
 * the field.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using FMOD;
using SoundBox2014.POCO;
using SoundBox2014.Properties;
using CHANNELINDEX = FMOD.CHANNELINDEX;
using OUTPUTTYPE = FMOD.OUTPUTTYPE;
using SOUND_FORMAT = FMOD.SOUND_FORMAT;

namespace SoundBox2014;

public sealed class SoundSystem : IDisposable
{
    #region Constructor

    public SoundSystem()
    {
        // System_Create fills _modSystem by reference. A failure throws before the version check
        // runs.
        FModErrorCheck(FMOD.Factory.System_Create(ref _modSystem)); 

        CheckVersion();

        // Each stream buffer is 65536 raw file bytes (64 KiB). This is set on the new system
        // before Init is called.
        FModErrorCheck(_modSystem.setStreamBufferSize(65536, FMOD.TIMEUNIT.RAWBYTES));

    }

    #endregion

    #region Static Functions

    /// <summary>
    /// The message holds both the numeric result and the library's text for it, using the localised
    /// FMOD_ERROR format.
    /// </summary>
    public static void FModErrorCheck(FMOD.RESULT result)
    {
        if (result != FMOD.RESULT.OK) throw new FModException(string.Format(Resources.FMOD_ERROR, result, FMOD.Error.String(result)));
    }

    #endregion

    #region Public Functions

    /// <summary>
    /// Gives the length in milliseconds, whereas GetSoundLength reports PCM samples.
    /// </summary>
    public int GetLengthMS(FMOD.Sound s)
    {
        uint length = 0;
        FModErrorCheck(s.getLength(ref length, FMOD.TIMEUNIT.MS));
        return (int)length;
    }

    private void CheckVersion()
    {
        uint version = 0;

        FModErrorCheck(_modSystem.getVersion(ref version));

        // Both the reported version and the required version are written into the message in
        // hexadecimal.
        if (version < 0x44461) throw new FModException(string.Format(Resources.FMOD_ERROR_VER, version.ToString("X"), 0x44461.ToString("X")));
    }

    /// <summary>
    /// Only the capability flags come back. GetPlaybackDriverCapsEx makes the same call but keeps
    /// the speaker mode and output rate as well.
    /// </summary>
    public CAPS GetPlaybackDriverCaps(int driverId)
    {
        var caps = CAPS.NONE;
        var speakermode = SPEAKERMODE.STEREO;
        var controlPanelOutputRate = 0;
        FModErrorCheck(_modSystem.getDriverCaps(driverId, ref caps, ref controlPanelOutputRate, ref speakermode));

        return caps;
    }

    public DriverCapsEx GetPlaybackDriverCapsEx(int driverId)
    {
        var caps = CAPS.NONE;
        var speakermode = SPEAKERMODE.STEREO;
        var controlPanelOutputRate = 0;
        FModErrorCheck(_modSystem.getDriverCaps(driverId, ref caps, ref controlPanelOutputRate, ref speakermode));

        return new DriverCapsEx
        {
            Caps = caps,
            SpeakerMode = speakermode,
            ControlPanelOutputRate = controlPanelOutputRate
        };
    }

    public int GetNumPlaybackDrivers()
    {
        var numdrv = 0;
        FModErrorCheck(_modSystem.getNumDrivers(ref numdrv));
        return numdrv;
    }

    public CAPS GetRecordingDriverCaps(int driverId)
    {
        var caps = CAPS.NONE;
        var minfreq = 0;
        var maxfreq = 0;
        // Frequency limits are read but discarded, and only the flags are returned.
        FModErrorCheck(_modSystem.getRecordDriverCaps(driverId, ref caps, ref minfreq, ref maxfreq));

        return caps;
    }
        
    public int GetNumRecordingDrivers()
    {
        var numdrv = 0;
        FModErrorCheck(_modSystem.getRecordNumDrivers(ref numdrv));
        return numdrv;
    }

    public void SetSpeakerMode(SPEAKERMODE speakerMode)
    {
        FModErrorCheck(_modSystem.setSpeakerMode(speakerMode));
    }

    public SPEAKERMODE GetSpeakerMode()
    {
        var speakerMode = SPEAKERMODE.RAW;
        FModErrorCheck(_modSystem.getSpeakerMode(ref speakerMode));
        return speakerMode;
    }

    public void SetDSPBufferSize(uint buflen, int numBuffers)
    {
        FModErrorCheck(_modSystem.setDSPBufferSize(buflen, numBuffers));
    }
        
    public void SetPlayBackDriver(int driverId)
    {
        FModErrorCheck(_modSystem.setDriver(driverId));
    }

    public string GetPlaybackDriverInfo(int driverId)
    {
        // The name is read into a 256-character buffer and the driver GUID is discarded. The
        // recording version below works the same way.
        var name = new StringBuilder(256);
        var guid = new GUID();
        FModErrorCheck(_modSystem.getDriverInfo(driverId, name, 256, ref guid));
        return name.ToString();
    }

    public string GetRecordingDriverInfo(int driverId)
    {
        var name = new StringBuilder(256);
        var guid = new GUID();
        FModErrorCheck(_modSystem.getRecordDriverInfo(driverId, name, 256, ref guid));
        return name.ToString();
    }

    public void SetSoftwareFormat(int sampleRate, SOUND_FORMAT format, int numOutputChannels,
        int maxInputChannels, DSP_RESAMPLER resampleMethod)
    {
        FModErrorCheck(_modSystem.setSoftwareFormat(sampleRate, format, numOutputChannels,
            maxInputChannels, resampleMethod));
    }

    public Sound CreateSoundForRecorder()
    {

        // NOTE: sounds destroyed with FModSystem close

        Sound recordingSound = null;
        var exinfo = new CREATESOUNDEXINFO();

        exinfo.cbsize = Marshal.SizeOf(exinfo);

        // mono is all we care about
        exinfo.numchannels = 1;
        exinfo.format = SOUND_FORMAT.PCM16;
        exinfo.defaultfrequency = 44100;
        // Buffer length in bytes is 44100 samples per second × 2 bytes per 16-bit sample × 1
        // channel × 2, which gives 176400 bytes, or two seconds of mono audio.
        exinfo.length = (uint)(exinfo.defaultfrequency * sizeof(short) * exinfo.numchannels * 2);

        // A null name with OPENUSER creates an empty sound described entirely by exinfo, which
        // then serves as the recording target.
        FModErrorCheck(_modSystem.createSound((string) null,
            MODE._2D | MODE.SOFTWARE | MODE.OPENUSER,
            ref exinfo, ref recordingSound));

        return recordingSound;
    }

    public Sound CreateMp3FileSound(string fileName)
    {
        // NOTE: sounds destroyed with FModSystem close
        Sound fileSound = null;

        var exinfo = new CREATESOUNDEXINFO();

        exinfo.cbsize = Marshal.SizeOf(exinfo);

        exinfo.decodebuffersize = 44100;

        // CREATESTREAM decodes the file while it plays instead of loading all of it into memory.
        FModErrorCheck(_modSystem.createSound(fileName, MODE._2D | MODE.HARDWARE | MODE.CREATESTREAM,
            ref exinfo, ref fileSound));

        return fileSound;
    }

    public TAG[] GetTags(string soundFile)
    {
        var soundTags = new List<TAG>();

        Sound tempSound = null;
        // OPENONLY opens the file without preparing it for playback, which is enough to read its
        // tags.
        FModErrorCheck(_modSystem.createSound(soundFile,
            MODE._2D | MODE.SOFTWARE | MODE.CREATESTREAM | MODE.OPENONLY, ref tempSound));

        // A null sound skips the tag loop and yields an empty array.
        if (tempSound != null)
        {
            var numtags = 0;
            var numTagsUpdated = 0;

            FModErrorCheck(tempSound.getNumTags(ref numtags, ref numTagsUpdated));

            for (var i = 0; i < numtags; i++)
            {
                var tag = new TAG();
                FModErrorCheck(tempSound.getTag(null, i, ref tag));
                soundTags.Add(tag);
            }
            // The temporary sound is released once all its tags have been copied into the list.
            tempSound.release();
        }
        return soundTags.ToArray();
    }

    public SoundChannel PlaySound(Sound sound, bool initiallyPaused = false)
    {
        Channel newChannel = null;
        // CHANNELINDEX.FREE lets the library choose any free channel. Starting paused means volume
        // or position can be set on the returned channel before anything is heard.
        FModErrorCheck(_modSystem.playSound(CHANNELINDEX.FREE, 
            sound, 
            initiallyPaused, 
            ref newChannel));
        return new SoundChannel(newChannel);
    }

    public void Init(int driverId)
    {

        // The driver count decides whether any real output is set up at all.
        var playbackDrivers = GetNumPlaybackDrivers();

        if (playbackDrivers == 0)
        {
            // Audio hardware cannot run with no outputs.
            // If user is in this configuration they should connect at least
            // one loudspeaker or a pair of headphones in order to operate.
            FModErrorCheck(_modSystem.setOutput(OUTPUTTYPE.NOSOUND));
            // This path returns before _modSystem.init below is called.
            return;
        }

        // Driver ids are zero-based, so with 2 drivers an id of 2 or more throws.
        if (playbackDrivers <= driverId) throw new FModException(Resources.INVALID_DRIVER_ID);

        SetPlayBackDriver(driverId);

        var drvCaps = GetPlaybackDriverCapsEx(driverId);

        // The driver's own speaker mode is tried first. The init step below may fall back to
        // stereo.
        SetSpeakerMode(drvCaps.SpeakerMode);

        if ((drvCaps.Caps & CAPS.HARDWARE_EMULATED) == CAPS.HARDWARE_EMULATED)
        {
            // The user has the 'Acceleration' slider set to off!
            // This is really bad for latency!.
            // You might want to warn the user about this.
            SetDSPBufferSize(1024, 10);
        }

        var driverInfo = GetPlaybackDriverInfo(driverId);

        // The driver name must match exactly, ignoring case. A name that merely contains the text
        // does not match.
        if (driverInfo.Equals("SigmaTel", StringComparison.OrdinalIgnoreCase))
        {
            // SigmaTel chipset fix
            SetSoftwareFormat(48000, SOUND_FORMAT.PCMFLOAT, 0, 0, DSP_RESAMPLER.LINEAR);
        }

        // Only a buffer-creation failure is retried in stereo; any other failure from this first
        // init is thrown.
        var result = _modSystem.init(32, INITFLAGS.NORMAL, IntPtr.Zero);
        if (result == RESULT.ERR_OUTPUT_CREATEBUFFER)
        {
            // Ok, the speaker mode selected isn't supported by this soundcard. 
            // Switch it back to stereo...
            SetSpeakerMode(SPEAKERMODE.STEREO);
            // ... and re-init.
            FModErrorCheck(_modSystem.init(32, INITFLAGS.NORMAL, IntPtr.Zero));
        }
        else
        {
            FModErrorCheck(result);
        }
    }
    public void Dispose()
    {
        // The null check, together with clearing the field afterwards, makes a second Dispose do
        // nothing.
        if (_modSystem != null)
        {
            FModErrorCheck(_modSystem.close());
            FModErrorCheck(_modSystem.release());
            _modSystem = null;
        }
    }

    public void Update()
    {
        // Passes through the library's periodic update call, and any error result throws as with
        // every other call.
        FModErrorCheck(_modSystem.update());
    }

    public int GetNumOutputChannels()
    {
        var soundRate = 0;
        var soundFormat = SOUND_FORMAT.NONE;
        var numOutputChannels = 0;
        var maxInputChannels = 0;
        var resamplerMethod = DSP_RESAMPLER.LINEAR;
        var bits = 0;
        // Reads the whole software format but returns only the output channel count.
        FModErrorCheck(_modSystem.getSoftwareFormat(ref soundRate, ref soundFormat, ref numOutputChannels, ref maxInputChannels, ref resamplerMethod, ref bits));

        return numOutputChannels;
    }

    public void GetWaveData(float[] waveData, int wavedatasize, int channelOffset)
    {
        // Fills waveData with wavedatasize values taken at the given channel offset.
        FModErrorCheck(_modSystem.getWaveData(waveData, wavedatasize, channelOffset));
    }

    public void RecordStart(Sound sound, int driverId)
    {
        // The final true asks for looping recording, so the recording wraps around the sound, such
        // as the two-second buffer from CreateSoundForRecorder.
        FModErrorCheck(_modSystem.recordStart(driverId, sound, true));
    }

    public uint GetSoundLength(Sound sound)
    {
        uint len = 0;
        FModErrorCheck(sound.getLength(ref len, TIMEUNIT.PCM));
        return len;
    }

    public uint GetRecordPosition(int driverId)
    {
        uint recpos = 0;
        FModErrorCheck(_modSystem.getRecordPosition(driverId, ref recpos));
        return recpos;
    }

    public void SetOutput(OUTPUTTYPE output)
    {
        FModErrorCheck(_modSystem.setOutput(output));
    }

    public DSP CreateEqDSP()
    {
        DSP eq = null;
        FModErrorCheck(_modSystem.createDSPByType(DSP_TYPE.PARAMEQ, ref eq));
        // The DSP is set to centre 2000, bandwidth 0.4 and gain 0 before it is returned.
        eq.setParameter((int)DSP_PARAMEQ.CENTER, 2000.0f);
        eq.setParameter((int)DSP_PARAMEQ.BANDWIDTH, 0.4f);
        eq.setParameter((int)DSP_PARAMEQ.GAIN, 0.0f);
        return eq;
    }

    #endregion

    #region Member Variables

    /// <summary>
    /// Set by the constructor and cleared by Dispose.
    /// </summary>
    private FMOD.System _modSystem;
    public readonly object _locker = new object();

    #endregion
}
