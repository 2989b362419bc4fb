using System.Runtime.InteropServices;

namespace SoundBox2014
{
    /// <summary>
    /// Win32 entry points and their flag constants, kept together for P/Invoke.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Keeps the given state in force until it is changed again
        /// </summary>
        public const uint ES_CONTINUOUS = 0x80000000;

        /// <summary>
        /// Keeps the system from going to sleep
        /// </summary>
        public const uint ES_SYSTEM_REQUIRED = 0x00000001;

        /// <summary>
        /// Keeps the display on
        /// </summary>
        public const uint ES_DISPLAY_REQUIRED = 0x00000002;

        /// <summary>
        /// Flags are combined by bitwise OR; ES_CONTINUOUS keeps them in force until the next call.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetThreadExecutionState")]
        public static extern uint SetThreadExecutionState(uint esFlags);
    }
}
