/*
 * Runs the sample journal through an Evaluator loaded in a fake host and checks the worker's model
 * and its side effects. These include body values and worth-mapping flags on CurrentSystem, rows
 * in the host grid, notifications, GetLines filters, mapping, signals, plugin messages, Read All
 * trimming and logging. Settings go in through Load's callback before feeding, or are changed on
 * the static EvalSettings afterwards. Notification entries in the fake core carry a verb such as
 * send, update or cancel, plus an id and arguments, and the tests match on these. Several tests
 * load twice to compare a setting on and off.
 */
using GALDERO.Observatory;
using GALDERO.Observatory.Output;
using Observatory.Framework;
using static Evaluator.Tests.TestHost;

namespace Evaluator.Tests
{
    public class WorkerTests
    {
        /// <summary>
        /// Grid rows are OutputGrid objects. Only the Body column is projected, so both the order
        /// and the content of the listing can be compared.
        /// </summary>
        private static string[] GridBodies(FakeCore core) => core.Grid.Cast<OutputGrid>().Select(row => row.Body).ToArray();

        /// <summary>
        /// Returns titles of notifications with the given verb, send by default, in the order they
        /// were recorded.
        /// </summary>
        private static List<string> Titles(FakeCore core, string verb = "send") => core.Notifications.Where(n => n.Verb == verb).Select(n => n.Args.Title).ToList();

        [Fact]
        public void SampleJournal_EvaluatesScans_ListsWorthMappingBodiesInHostGrid_AndNotifies()
        {
            var (worker, core) = Load();
            // Default settings select the Basic UI. The worth-mapping bodies 3 and 4 therefore go
            // to the host grid as A 1 and A 2, each with one notification rendered both visually
            // and by voice.
            FeedSampleUntil(worker, "FSSAllBodiesFound");

            EDSystem system = worker.CurrentSystem;
            Assert.Equal("Praea Euq AA-A h5", system.Name);
            Assert.Equal(7, system.Bodies.Count);
            Assert.Equal(7000, system.FullyScannedBonus);
            Assert.Equal(new[] { 3, 4 }, system.Bodies.Values.Where(body => body.WorthMapping).Select(body => body.BodyID));
            Assert.Equal(4378463, system.GetBodyValue(3, true));
            Assert.True(system.Bodies[3].IsTerraformable);
            Assert.Equal(PluginUI.UIType.Basic, worker.PluginUI.PluginUIType);
            Assert.Equal(new[] { "Praea Euq AA-A h5 A 1", "Praea Euq AA-A h5 A 2" }, GridBodies(core));
            Assert.Equal(new[] { "Worth mapping: Praea Euq AA-A h5 A 1", "Worth mapping: Praea Euq AA-A h5 A 2" }, Titles(core));
            Assert.Equal(NotificationRendering.NativeVisual | NotificationRendering.NativeVocal, core.Notifications[0].Args.Rendering);
        }

        [Fact]
        public void ListingRules_MinimumValueHidesAndFiltersWiden()
        {
            // A 5,000,000 minimum keeps both worth-mapping bodies out of the grid. GetLines still
            // returns them under MappingOnly, and all seven under All, so the minimum limits what
            // the grid receives, not what the filters list.
            var (worker, core) = Load(settings => settings.MinimumBodyValue = 5000000);
            FeedSampleUntil(worker, "FSSAllBodiesFound");
            Assert.Empty(core.Grid);

            EDSystem system = worker.CurrentSystem;
            Assert.Equal(2, worker.GetLines(system, UIFilter.MappingOnly).Count);
            Assert.Equal(7, worker.GetLines(system, UIFilter.All).Count);
        }

        [Fact]
        public void NativeOutputNotUsed_GivesThePanel_AndLeavesTheGridAlone()
        {
            // With this NativeOutput text the worker exposes its panel as the plugin UI. Body
            // names then appear only in the page text, and the host grid stays empty.
            var (worker, core) = Load(settings => settings.NativeOutput = "This is not used.");
            Feed(worker, SampleLines);

            Assert.Equal(PluginUI.UIType.Panel, worker.PluginUI.PluginUIType);
            Assert.Same(worker.UIHandler.Panel, worker.PluginUI.UI);
            Assert.Empty(core.Grid);
            Assert.Contains("Praea Euq AA-A h5 A 2", worker.UIHandler.PageText);
        }

        [Fact]
        public void Mapping_MarksMappedAndRevalues_EfficientOrNot()
        {
            var (worker, core) = Load();
            // Feeding stops before the first SAAScanComplete, so the value captured next is body
            // 3's value before mapping.
            FeedSampleUntil(worker, "SAAScanComplete");
            Body waterWorld = worker.CurrentSystem.Bodies[3];
            int unmapped = waterWorld.CurrentValue;

            // Feeds the sample SAAScanComplete line, which maps body 3, then a built line for body
            // 4 with 9 probes against an efficiency target of 6. Using more probes than the target
            // leaves body 4 mapped but not efficiently, so its value stays below its potential
            // maximum while body 3 reaches its own.
            Feed(worker, SampleLines.First(line => line.Contains("SAAScanComplete")),
                $"{{\"event\":\"SAAScanComplete\",\"SystemAddress\":{SampleAddress},\"BodyID\":4,\"ProbesUsed\":9,\"EfficiencyTarget\":6}}");

            Body earthLike = worker.CurrentSystem.Bodies[4];
            Assert.True(waterWorld.IsMapped && waterWorld.IsMappedEfficiently);
            Assert.True(waterWorld.CurrentValue > unmapped);
            Assert.Equal(waterWorld.PotentialMaxValue, waterWorld.CurrentValue);
            Assert.True(earthLike.IsMapped);
            Assert.False(earthLike.IsMappedEfficiently);
            Assert.True(earthLike.CurrentValue < earthLike.PotentialMaxValue);
            // The first grid row for A 1 reads Yes in its Mapped column after mapping.
            Assert.Equal("Yes", core.Grid.Cast<OutputGrid>().First(row => row.Body.EndsWith("A 1")).Mapped);
        }

        [Fact]
        public void Signals_FillCounts_AndAtmosphericBiosAreWorthMappingOnlyWithTheSetting()
        {
            // Body 7 (A 5) has an atmosphere and two biological signals, yet by default it is not
            // worth mapping and stays out of the grid.
            var (worker, core) = Load();
            FeedSampleUntil(worker, "FSSAllBodiesFound");
            Assert.Equal(2, worker.CurrentSystem.Bodies[7].Extra.BioCount);
            Assert.False(worker.CurrentSystem.Bodies[7].WorthMapping);
            Assert.DoesNotContain("Praea Euq AA-A h5 A 5", GridBodies(core));

            (worker, core) = Load(settings => settings.IncludeAtmosphericBio = true);
            FeedSampleUntil(worker, "FSSAllBodiesFound");
            Body atmospheric = worker.CurrentSystem.Bodies[7];
            Assert.True(atmospheric.IsAtmospheric && atmospheric.WorthMapping);
            Assert.Contains("Praea Euq AA-A h5 A 5", GridBodies(core));
            Assert.False(atmospheric.HasVolcanism);

            // The sample SAASignalsFound line gives body 7 one geological signal, and after it
            // HasVolcanism reads true where it was false.
            Feed(worker, SampleLines.First(line => line.Contains("SAASignalsFound")));
            Assert.Equal(1, atmospheric.Extra.GeoCount);
            Assert.True(atmospheric.HasVolcanism);
        }

        [Fact]
        public void AlwaysShowRules_ListBodiesThatAreNotWorthMapping()
        {
            // Minimum 0 and an ELW distance limit of 100 still leave body 4 not worth mapping. The
            // always-show ELW and atmospheric-bio rules nonetheless list A 2 and A 5 after A 1.
            var (worker, core) = Load(settings => { settings.MinimumBodyValue = 0; settings.MaxDistanceELW = 100; settings.AlwaysShowELW = true; settings.AlwaysShowAtmosphericsBios = true; });
            FeedSampleUntil(worker, "FSSAllBodiesFound");

            Assert.False(worker.CurrentSystem.Bodies[4].WorthMapping);
            Assert.Equal(new[] { "Praea Euq AA-A h5 A 1", "Praea Euq AA-A h5 A 2", "Praea Euq AA-A h5 A 5" }, GridBodies(core));
        }

        [Fact]
        public void AllBodiesFound_NumbersTheRouteNearestFirst_AndNextMovesOnWhenMapped()
        {
            var (worker, core) = Load();
            // Feeds every line before the first GuiFocus status, which includes FSSAllBodiesFound,
            // so the route has been built. Bodies 3 and 4 get visit orders 1 and 2. The route
            // notification joins their names with " > ", and the grid's worth-mapping text carries
            // the order in brackets.
            Feed(worker, SampleLines.TakeWhile(line => !line.Contains("GuiFocus")).ToArray());
            EDSystem system = worker.CurrentSystem;

            Assert.Equal(1, system.Bodies[3].VisitOrder);
            Assert.Equal(2, system.Bodies[4].VisitOrder);
            var route = core.Notifications.Single(n => n.Args.Title.StartsWith("Efficient route"));
            Assert.Equal("Praea Euq AA-A h5 A 1 > Praea Euq AA-A h5 A 2", route.Args.Detail);
            Assert.Equal(3, worker.GetLines(system, UIFilter.Default).Single(line => line.IsNextToVisit).BodyID);
            Assert.Equal("Yes (1)", core.Grid.Cast<OutputGrid>().First().WorthMapping);

            // Mapping body 3 moves the single next-to-visit line on to body 4.
            Feed(worker, SampleLines.First(line => line.Contains("SAAScanComplete")));
            Assert.Equal(4, worker.GetLines(system, UIFilter.Default).Single(line => line.IsNextToVisit).BodyID);
        }

        [Fact]
        public void DssPersistent_ShowsInDss_UpdatesOnMapping_WithdrawsWhenFocusLeaves()
        {
            var (worker, core) = Load();
            // The DSS notification is the only one sent with timeout 0. It sits at 80,25, is
            // rendered visually only, and its detail begins with the first body left to map.
            FeedSampleUntil(worker, "SAAScanComplete");
            var shown = core.Notifications.Single(n => n.Args?.Timeout == 0);
            Assert.Equal(80, shown.Args.XPos);
            Assert.Equal(25, shown.Args.YPos);
            Assert.Equal(NotificationRendering.NativeVisual, shown.Args.Rendering);
            Assert.StartsWith("Praea Euq AA-A h5 A 1: ", shown.Args.Detail);

            // Mapping A 1 sends an update under the same id, and the updated detail no longer
            // names A 1.
            Feed(worker, SampleLines.First(line => line.Contains("SAAScanComplete")));
            var updated = core.Notifications.Last(n => n.Verb == "update");
            Assert.Equal(shown.Id, updated.Id);
            Assert.DoesNotContain("A 1:", updated.Args.Detail);

            // After the last sample line, the final recorded notification is a cancel for that
            // same id.
            Feed(worker, SampleLines.Last());
            Assert.Equal(("cancel", shown.Id), (core.Notifications.Last().Verb, core.Notifications.Last().Id));
        }

        [Fact]
        public void AlwaysPersistent_ShowsOutsideDss_AndIsWithdrawnWhenTheSystemChanges()
        {
            // With AlwaysPersistent popup on, a timeout-0 notification is sent during the scan. An
            // FSDJump to another system address then ends with a cancel for its id.
            var (worker, core) = Load(settings => settings.Notifications.AlwaysPersistent.Popup = true);
            FeedSampleUntil(worker, "FSSAllBodiesFound");
            Guid id = core.Notifications.First(n => n.Verb == "send" && n.Args.Timeout == 0).Id;

            Feed(worker, "{\"event\":\"FSDJump\",\"StarSystem\":\"Next\",\"SystemAddress\":42}");
            Assert.Equal(("cancel", id), (core.Notifications.Last().Verb, core.Notifications.Last().Id));
        }

        [Fact]
        public void NotificationOptionsOff_SendNothing()
        {
            // With worth-mapping popup and voice off and the DSS popup off, the efficient route
            // notification is the only send left, since none of these options controls it.
            var (worker, core) = Load(settings =>
            {
                settings.Notifications.BodiesWorthMapping.Popup = settings.Notifications.BodiesWorthMapping.Voice = false;
                settings.Notifications.DSSPersistent.Popup = false;
            });
            FeedSampleUntil(worker, "SAAScanComplete");
            Assert.Equal(new[] { "Efficient route: Praea Euq AA-A h5" }, Titles(core));
        }

        [Fact]
        public void FssTarget_IsMarkedWorthMapping_OnlyWithTheSetting()
        {
            var (worker, core) = Load();
            // Fed up to the GuiFocus 10 status, the targeted body 7 has its override set and
            // appears in the grid. With the setting off, the override stays null.
            FeedSampleUntil(worker, "\"GuiFocus\":10");
            Assert.True(worker.CurrentSystem.Bodies[7].OverrideIsWorthMapping);
            Assert.Contains("Praea Euq AA-A h5 A 5", GridBodies(core));

            (worker, core) = Load(settings => settings.SetTargetedInFSSWorthMapping = false);
            FeedSampleUntil(worker, "\"GuiFocus\":10");
            Assert.Null(worker.CurrentSystem.Bodies[7].OverrideIsWorthMapping);
        }

        [Fact]
        public void PluginMessages_ReadyIsRecorded_BodyInfoFlagsKeptAcrossTheScan()
        {
            // Feeds up to body 6, then the sample plugin messages, which record BioInsights as
            // seen and flag body 5. Two BodyInfo messages follow: one marks body 6 in this system,
            // the other has no SystemAddress and marks body 5 false. Body 5 stays marked
            // afterwards. Body 6's scan is fed last, and it keeps the mark made before the scan;
            // with BIMarkedWorthMapping on, that makes it worth mapping.
            var (worker, core) = Load(settings => settings.BIMarkedWorthMapping = true);
            FeedSampleUntil(worker, "\"BodyID\":6");
            Feed(worker, SampleLines.Where(line => line.Contains("PluginMessage")).ToArray());
            Feed(worker, $"{{\"event\":\"PluginMessage\",\"MessageType\":\"BodyInfo\",\"MessagePayload\":{{\"SystemAddress\":{SampleAddress},\"BodyID\":6,\"BioInsightsMarked\":true}}}}",
                $"{{\"event\":\"PluginMessage\",\"MessageType\":\"BodyInfo\",\"MessagePayload\":{{\"BodyID\":5,\"BioInsightsMarked\":false}}}}");
            Feed(worker, SampleLines.First(line => line.Contains("\"BodyID\":6")));

            EDSystem system = worker.CurrentSystem;
            Assert.True(worker.SeenPlugins.ContainsKey(PluginID.BioInsights));
            Assert.True(system.Bodies[5].Extra.PluginWorthVisiting && system.Bodies[5].WorthVisiting);
            Assert.True(system.Bodies[5].Extra.BioInsightsMarked);
            Assert.True(system.Bodies[6].Extra.BioInsightsMarked && system.Bodies[6].WorthMapping);
        }

        [Fact]
        public void ReadAll_IsSilent_ThenKeepsTheNewestMaxSystems()
        {
            // Changing state to Batch|Realtime starts a Read All. Scan builds a water world line
            // for body 1, and its address is swapped to 42 so that it belongs to the new system.
            var (worker, core) = Load(settings => settings.MaxSystems = 1);
            SetState(worker, core, LogMonitorState.Realtime, LogMonitorState.Batch | LogMonitorState.Realtime);
            Feed(worker, SampleLines);
            Feed(worker, "{\"event\":\"FSDJump\",\"StarSystem\":\"Next\",\"SystemAddress\":42}", Scan(1, "Water world", 100).Replace(SampleAddress.ToString(), "42"));
            // While reading, nothing is notified or added to the grid, and both systems are kept
            // despite MaxSystems 1.
            Assert.Empty(core.Notifications);
            Assert.Empty(core.Grid);
            Assert.Equal(2, worker.Systems.Count);

            // Ending the Read All trims to MaxSystems, keeping only the newest system, and only
            // then fills the grid, with rows from that system alone.
            SetState(worker, core, LogMonitorState.Batch | LogMonitorState.Realtime, LogMonitorState.Realtime);
            Assert.Equal(new[] { "Next" }, worker.Systems.Select(system => system.Name));
            Assert.Equal(new[] { "Next" }, core.Grid.Cast<OutputGrid>().Select(row => row.System).Distinct());
        }

        [Fact]
        public void VerboseLogging_SetsTheLogLevel_AndWritesToThePluginLog()
        {
            var (worker, core) = Load(settings => settings.VerboseLogging = true);
            // The version check that Load starts writes to the same file.
            WaitFor(() => File.Exists(Evaluator.EvalSettings.LogfileLocation) && File.ReadAllText(Evaluator.EvalSettings.LogfileLocation).Contains("Version check result"));
            // With VerboseLogging on, a Verbose line is written to the plugin log file.
            Evaluator.EvalLogger.WriteLog("verbose line", LogLevel.Verbose);
            Assert.Contains("verbose line", File.ReadAllText(Evaluator.EvalSettings.LogfileLocation));

            // Turning the setting off on EvalSettings, with no reload, sets the logger to Info, so
            // the next Verbose line is dropped.
            Evaluator.EvalSettings.VerboseLogging = false;
            Evaluator.EvalLogger.WriteLog("hidden line", LogLevel.Verbose);
            Assert.Equal(LogLevel.Info, Evaluator.EvalLogger.LogLevel);
            Assert.DoesNotContain("hidden line", File.ReadAllText(Evaluator.EvalSettings.LogfileLocation));
        }
    }
}
