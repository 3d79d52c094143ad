namespace GALDERO.Observatory
{
    /// <summary>
    /// Addresses of the update API and of the release downloads. The environment settings
    /// EVALUATOR_API_URL and EVALUATOR_SITE_URL set them; by default they point at the update
    /// server stand-in on this machine (stubs/UpdateServer).
    /// </summary>
    internal static class ObservatoryUris
    {
        internal static string ApiUrl => Environment.GetEnvironmentVariable("EVALUATOR_API_URL") ?? "http://127.0.0.1:8780/api/version";

        internal static string StaticSiteUrl => Environment.GetEnvironmentVariable("EVALUATOR_SITE_URL") ?? "http://127.0.0.1:8780";
    }
}
