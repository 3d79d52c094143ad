using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using GALDERO.Observatory;
using UpdateServer;

namespace Evaluator.Tests
{
    public class VersionCheckerTests : IDisposable
    {
        private readonly string releases = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "evaluator-releases", Guid.NewGuid().ToString("N"))).FullName;
        /// <summary>
        /// This folder outlives the tests, so earlier Probe zips are deleted below before each
        /// test.
        /// </summary>
        private readonly string pluginsFolder = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "plugins")).FullName;
        private readonly string log = Path.GetTempFileName();
        private readonly ReleaseServer server;
        private readonly VersionChecker checker;

        public VersionCheckerTests()
        {
            Directory.CreateDirectory(Path.Combine(releases, "probe"));
            File.WriteAllText(Path.Combine(releases, "probe", "1.1.0.0.zip"), "release");
            File.WriteAllText(Path.Combine(releases, "probe", "1.2.0.0-beta.zip"), "beta");
            foreach (string zip in Directory.GetFiles(pluginsFolder, "Probe_v*.zip"))
                File.Delete(zip);
            // Port 0 lets the system pick a free port; the probe listener is closed again so the
            // server can bind that port.
            var probe = new TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new ReleaseServer(port, releases);
            server.Start();
            Environment.SetEnvironmentVariable("EVALUATOR_API_URL", $"http://127.0.0.1:{port}/api/version");
            Environment.SetEnvironmentVariable("EVALUATOR_SITE_URL", $"http://127.0.0.1:{port}");
            // Built after the variables are set; the error test likewise builds a new checker
            // after changing the URL.
            checker = new VersionChecker(new Logger(log), new HttpClient());
        }

        public void Dispose()
        {
            server.Stop();
            Environment.SetEnvironmentVariable("EVALUATOR_API_URL", "http://127.0.0.1:1/api/version");
            Environment.SetEnvironmentVariable("EVALUATOR_SITE_URL", null);
        }

        private Task<VersionCheckerResult> Check(bool install, bool betas, string plugin = "probe", string current = "1.0.0.0")
        {
            // probe is the name the server knows, and Probe is the name the downloaded zip
            // carries.
            return checker.CheckForNewVersion(install, betas, plugin, "Probe", new Version(current), "1.0.0.0");
        }

        [Fact]
        public async Task NewerRelease_IsDownloadedIntoThePluginsFolder_OrOnlyReported()
        {
            Assert.Equal(VersionCheckerResult.UpdateAvailable, await Check(false, false));
            Assert.Empty(Directory.GetFiles(pluginsFolder, "Probe_v*.zip"));

            Assert.Equal(VersionCheckerResult.UpdateDownloaded, await Check(true, false));
            Assert.Equal("release", File.ReadAllText(Path.Combine(pluginsFolder, "Probe_v1.1.0.0.zip")));
            // A second install run still reports UpdateDownloaded when the zip is already there.
            Assert.Equal(VersionCheckerResult.UpdateDownloaded, await Check(true, false));
        }

        [Fact]
        public async Task SameVersion_DoesNothing_BetasOnlyWithPreminor()
        {
            Assert.Equal(VersionCheckerResult.None, await Check(true, false, current: "1.1.0.0"));
            Assert.Equal(new Version(1, 1, 0, 0), await checker.GetLatestVersion("probe", "1.0.0.0", false));
            Assert.Equal(new Version(1, 2, 0, 0), await checker.GetLatestVersion("probe", "1.0.0.0", true));
            Assert.Equal(VersionCheckerResult.UpdateDownloaded, await Check(true, true, current: "1.1.0.0"));
            Assert.Equal("beta", File.ReadAllText(Path.Combine(pluginsFolder, "Probe_v1.2.0.0.zip")));
        }

        [Fact]
        public async Task ErrorAnswers_AndUnreachableServers_AreLoggedAndChangeNothing()
        {
            // The server has no unknown folder and answers 404, which the checker logs as
            // NotFound.
            Assert.Equal(VersionCheckerResult.None, await Check(true, false, plugin: "unknown"));
            Assert.Contains("Error response from API: NotFound", File.ReadAllText(log));

            // Nothing listens on port 1, so the request itself fails.
            Environment.SetEnvironmentVariable("EVALUATOR_API_URL", "http://127.0.0.1:1/api/version");
            var unreachable = new VersionChecker(new Logger(log), new HttpClient());
            Assert.Equal(VersionCheckerResult.None, await unreachable.CheckForNewVersion(true, false, "probe", "Probe", new Version(1, 0), "1.0.0.0"));
            Assert.Contains("Error occurred when fetching latest version from API", File.ReadAllText(log));
            Assert.Empty(Directory.GetFiles(pluginsFolder, "Probe_v*.zip"));
        }
    }
}
