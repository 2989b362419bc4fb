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

    /// <summary>
    /// Where the countdown sits on the screen, in the order CountdownPosSource lists them;
    /// Centre is the default (0).
    /// </summary>
    public enum CountdownPosition
    {
        Centre,
        TopLeft,
        Top,
        TopRight,
        Left,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }
}
