/*
 * Wraps one FMOD channel and exposes its position, pause and play state, volume, stop, current
 * sound and DSP attachment. Every call passes its result through ChannelErrorCheck. That check
 * ignores an invalid-handle result and sends any other result except OK to
 * SoundSystem.FModErrorCheck, which throws.
 */
namespace SoundBox2014;

public class SoundChannel
{
    #region Constructor

    public SoundChannel(FMOD.Channel ch)
    {
        _channel = ch;
    }

    #endregion

    #region Private Functions

    /// <summary>
    /// Because an invalid handle counts as success, the getters then return their starting values:
    /// false, 0, 0f or null.
    /// </summary>
    private void ChannelErrorCheck(FMOD.RESULT result)
    {
        switch (result)
        {
            case FMOD.RESULT.OK: return;
            case FMOD.RESULT.ERR_INVALID_HANDLE: return;
        }

        SoundSystem.FModErrorCheck(result);
    }

    #endregion

    #region Member Variables


    private readonly FMOD.Channel _channel;

    #endregion

    #region Public Functions

    public void SetPosition(int secs)
    {

        // Seconds are converted to milliseconds, so 90 becomes 90000.
        ChannelErrorCheck(_channel.setPosition((uint)(secs*1000), FMOD.TIMEUNIT.MS));
    }

    public bool IsPaused
    {
        get
        {
            var paused = false;
            ChannelErrorCheck(_channel.getPaused(ref paused));

            return paused;
        }
        set
        {
            ChannelErrorCheck(_channel.setPaused(value));
        }
    }

    public bool IsPlaying
    {
        get
        {
            var isPlaying = false;
            ChannelErrorCheck(_channel.isPlaying(ref isPlaying));
            return isPlaying;
        }
    }

    public float Volume
    {
        get
        {
            var vol = 0f;
            ChannelErrorCheck(_channel.getVolume(ref vol));
            return vol;
        }
        set
        {
            ChannelErrorCheck(_channel.setVolume(value));
        }
    }

    public void Stop()
    {
        ChannelErrorCheck(_channel.stop());
    }

    public int GetPosition()
    {
        uint position = 0;
        ChannelErrorCheck(_channel.getPosition(ref position, FMOD.TIMEUNIT.MS));
        // The library reports the position in milliseconds as a uint, and it is cast to int here.
        return (int)position;
    }

    public FMOD.Sound GetSound()
    {
        FMOD.Sound snd = null;
        ChannelErrorCheck(_channel.getCurrentSound(ref snd));
        return snd;
    }

    /// <summary>
    /// Returns the connection for the added DSP, or null when the channel handle was invalid.
    /// </summary>
    public FMOD.DSPConnection AddDSP(FMOD.DSP dsp)
    { 
        FMOD.DSPConnection conn = null;
        ChannelErrorCheck(_channel.addDSP(dsp, ref conn));
        return conn;
    }

    #endregion
}
