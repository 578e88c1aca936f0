namespace Logging
{
    /// <summary>
    /// Enumerator of different logging modes. Modes define how the logging is handled, where the logs are sent and what is logged.
    /// </summary>
    public enum LoggingMode
    {
        /// <summary>
        /// LOCAL_TEST is the zero value, so an unset logging mode field falls back to local
        /// testing.
        /// </summary>
        LOCAL_TEST, // Logs can be saved on the user's device.
        REMOTE_TEST, // Logs are sent to the server and from the server to be visualised.
        DEBUG, // Mode that is not used anymore or was not used at all.
        RELEASE // Mode used by the final release in production to prevent sending logs to unwanted connections.
    }
}
