/*
 * Holds the title and help texts of the popout settings as constants.
 */
namespace Evaluator
{
    /// <summary>
    /// Help texts of the popout settings.
    /// </summary>
    internal static class SharedResources
    {
        /// <summary>
        /// One constant built from three literals; its \n starts the second sentence on a new line.
        /// </summary>
        internal const string PopoutSettings = "The popout shows the plugin's output in a window of its own, for example over the game or on another screen.\n" +
            "Open it with the Popout button in the plugin's toolbar. Choose below on which game screens it is shown; " +
            "with 'Always show popout' it stays visible whatever the game shows. The opacity goes from 10 to 100 percent.";
        internal const string PopoutSettingsTitle = "Popout Settings";
        internal const string PopoutShowAlwaysDescrip = "When checked, the popout stays visible whatever screen the game shows, as long as it is popped out.";
        internal const string PopoutShowAlwaysTitle = "Always Show Popout when Popped Out";
    }
}
