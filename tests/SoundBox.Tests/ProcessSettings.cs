using Xunit;

namespace SoundBox.Tests
{
    /// <summary>
    /// Tests that set process-wide state (environment variables, the command line, static stores)
    /// run one after the other in this collection.
    /// </summary>
    [CollectionDefinition("PROCESS_SETTINGS")]
    public class ProcessSettings
    {
    }
}
