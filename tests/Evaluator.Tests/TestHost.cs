/*
 * Stands in for the Observatory host in the tests. FakeCore implements the host API by recording
 * notifications and grid rows in lists and running UI actions inline. TestHost builds a worker the
 * way the host does, then feeds it journal lines, log-monitor state changes and Scan events, and
 * waits on the UI thread for results.
 */
using System.Net.Http;
using Observatory.Framework;
using Observatory.Framework.Interfaces;
using ObservatoryCore;

// The worker's settings are static and the forms share one UI thread: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evaluator.Tests
{
    /// <summary>
    /// The host's side of the plug-in API, recording what the worker sends.
    /// </summary>
    internal class FakeCore : IObservatoryCore
    {
        /// <summary>
        /// One entry per call, in call order; cancel entries carry null arguments.
        /// </summary>
        public readonly List<(string Verb, Guid Id, NotificationArgs Args)> Notifications = new List<(string, Guid, NotificationArgs)>();
        public readonly List<object> Grid = new List<object>();
        public bool Batch;

        public string Version => "1.0.0.0";
        public HttpClient HttpClient { get; } = new HttpClient();
        /// <summary>
        /// Each FakeCore gets its own new GUID-named folder under the temp path, so tests never see
        /// each other's stored files.
        /// </summary>
        public string PluginStorageFolder { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "evaluator-tests", Guid.NewGuid().ToString("N"))).FullName;
        public bool IsLogMonitorBatchReading => Batch;

        public Guid SendNotification(NotificationArgs args)
        {
            Guid id = Guid.NewGuid();
            Notifications.Add(("send", id, args));
            return id;
        }

        public void UpdateNotification(Guid id, NotificationArgs args) => Notifications.Add(("update", id, args));
        public void CancelNotification(Guid id) => Notifications.Add(("cancel", id, null));
        public void SendPluginMessage(IObservatoryPlugin plugin, PluginMessage message) { }
        public void SendPluginMessage(IObservatoryPlugin plugin, Guid target, PluginMessage message) { }
        public void RegisterControl(object control) { }
        public void UnregisterControl(object control) { }
        public void FocusPlugin(string name) { }
        public void ClearGrid(IObservatoryWorker worker, object template) => Grid.Clear();
        public void AddGridItems(IObservatoryWorker worker, IEnumerable<object> items) => Grid.AddRange(items);
        /// <summary>
        /// Runs at once on the calling thread, with no marshalling to a UI thread.
        /// </summary>
        public void ExecuteOnUIThread(Action action) => action();
    }

    internal static class TestHost
    {
        public const ulong SampleAddress = 5068732146321;

        /// <summary>
        /// A static constructor runs before any member of TestHost is used, so every Load sees this
        /// address; VersionCheckerTests puts the same value back when it finishes.
        /// </summary>
        static TestHost()
        {
            // The worker's version check on Load finds no update server here.
            Environment.SetEnvironmentVariable("EVALUATOR_API_URL", "http://127.0.0.1:1/api/version");
        }

        public static string RepoRoot
        {
            get
            {
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                // Walks up from the test binaries to the folder holding Evaluator.sln; with no
                // such folder above, dir becomes null and the loop throws.
                while (!File.Exists(Path.Combine(dir.FullName, "Evaluator.sln")))
                    dir = dir.Parent;
                return dir.FullName;
            }
        }

        public static string[] SampleLines => File.ReadAllLines(Path.Combine(RepoRoot, "examples", "sample.journal"));

        /// <summary>
        /// A worker loaded as the host loads it: settings handed over, then Load.
        /// </summary>
        public static (Evaluator Worker, FakeCore Core) Load(Action<EvaluatorSettings> configure = null)
        {
            var core = new FakeCore();
            var worker = new Evaluator();
            var settings = new EvaluatorSettings();
            // Runs before the settings are handed over, so Load already sees the changes.
            configure?.Invoke(settings);
            worker.Settings = settings;
            worker.Load(core);
            return (worker, core);
        }

        public static void Feed(Evaluator worker, params string[] lines)
        {
            foreach (string line in lines)
                HostForm.FeedLine(worker, line);
        }

        /// <summary>
        /// The sample journal up to (not including) the first line that holds the text.
        /// </summary>
        public static void FeedSampleUntil(Evaluator worker, string text)
        {
            // TakeWhile stops at the first matching line, so nothing after it is fed.
            Feed(worker, SampleLines.TakeWhile(line => !line.Contains(text)).ToArray());
        }

        public static void SetState(Evaluator worker, FakeCore core, LogMonitorState previous, LogMonitorState next)
        {
            // Set before the worker hears of the change, so IsLogMonitorBatchReading already
            // answers for the new state.
            core.Batch = next.HasFlag(LogMonitorState.Batch);
            worker.LogMonitorStateChanged(new LogMonitorStateChangedEventArgs { PreviousState = previous, NewState = next });
        }

        /// <summary>
        /// Pumps the UI thread until the condition holds or two seconds pass.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(2);
            // DoEvents lets timers and queued UI work run while waiting; the final check also
            // covers a condition that became true on the last pass.
            while (!condition() && DateTime.Now < end)
                Application.DoEvents();
            return condition();
        }

        public static string Scan(int bodyId, string planetClass, double distance, string extra = "")
        {
            // extra goes in raw just before the closing brace, so it has to start with a comma,
            // for example ,"Landable":true.
            return $"{{\"event\":\"Scan\",\"ScanType\":\"Detailed\",\"BodyName\":\"Test {bodyId}\",\"BodyID\":{bodyId},\"SystemAddress\":{SampleAddress},"
                + $"\"DistanceFromArrivalLS\":{distance},\"PlanetClass\":\"{planetClass}\",\"TerraformState\":\"\",\"MassEM\":1.0{extra}}}";
        }
    }
}
