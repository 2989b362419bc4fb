namespace SoundBox2014.Countdown
{
    /// <summary>
    /// Theme and size choices for the countdown display.
    /// </summary>
    public enum CountdownTheme
    {
        Soft,
        Warm,
        Bright
    }

    public enum CountdownSize
    {
        Small,
        Medium,
        Large
    }
}
