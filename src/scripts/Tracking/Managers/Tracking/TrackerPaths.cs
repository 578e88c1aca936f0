namespace Tracking
{
    /// <summary>
    /// Static class that defines the file paths and the file body that all of the different tools on the platform will consistently use to save data to files.
    /// </summary>
    public static class TrackerPaths
    {
        /// <summary>
        /// Path to the main file where the metadata is kept.
        /// </summary>
        public const string SYSTEM_AND_CONFIG_FILENAME = "SystemAndConfigData";

        /// <summary>
        /// Type of file for the system and configuration data.
        /// </summary>
        public const string SYSTEM_AND_CONFIG_FILETYPE = ".txt";


        /// <summary>
        /// Path to the main file where the time spent on each tool is kept.
        /// </summary>
        public const string TOOL_TIME_FILENAME = "ToolTimeTracking";

        /// <summary>
        /// Type of file for the tools' time.
        /// </summary>
        public const string TOOL_TIME_FILETYPE = ".txt";


        /// <summary>
        /// Path to the main file where time spent on each screen is kept.
        /// </summary>
        public const string SCREEN_TIME_FILENAME = "ScreenTimeTracking";

        /// <summary>
        /// Type of file for the tools' screens' time.
        /// </summary>
        public const string SCREEN_TIME_FILETYPE = ".txt";
    }
}
