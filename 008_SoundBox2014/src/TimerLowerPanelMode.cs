namespace SoundBox2014
{
    /// <summary>
    /// What the timer window shows below the timer; the values are those stored in
    /// AppOptionsTimerWindow.TimerLowerPanelModeValue.
    /// </summary>
    public static class TimerLowerPanelMode
    {
        public const int LightsOn = 0;
        public const int TimeOfDay = 1;
        public const int Empty = 2;
    }
}
