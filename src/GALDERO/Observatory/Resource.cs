namespace GALDERO.Observatory
{
    /// <summary>
    /// Strings of the shared settings dialogs.
    /// </summary>
    internal static class Resource
    {
        internal const string FormSettingsHeaderKeyW = " - Theme Settings";
    }
}
