namespace SoundBox2014.AppOptions
{
    /// <summary>
    /// Base class for providing the ability to read and write application option settings.
    /// </summary>
    public abstract class AppOptionsBase
    {
        /// <summary>
        /// Save configuration.
        /// </summary>
        public abstract void Save();

        /// <summary>
        /// Load configuration.
        /// </summary>
        public abstract void Load();

        /// <summary>
        /// Overriding ToString so that the class name doesn't appear in the property grid.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Empty text means the property grid shows no class name for an options object.
            return string.Empty;
        }
    }
}
