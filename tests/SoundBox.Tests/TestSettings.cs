using System;
using System.Runtime.CompilerServices;

namespace SoundBox.Tests
{
    /// <summary>
    /// Points the outside addresses that every test may reach at this machine before any test runs.
    /// </summary>
    internal static class TestSettings
    {
        [ModuleInitializer]
        internal static void PointAtThisMachine()
        {
            Environment.SetEnvironmentVariable("SOUNDBOX_IP_PROBE_ADDRESS", "127.0.0.1");
        }
    }
}
