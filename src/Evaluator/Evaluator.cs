/*
 * The plug-in's worker, the class the host loads. It keeps the visited systems, newest first, and
 * feeds the journal into them: scans become Bodies through EDSystem.AddBody, mappings and signals
 * revalue them, other plug-ins' BodyInfo messages flag them. It sends the notifications that the
 * settings ask for, silent while the host reads in batch, and lists the bodies as OutputLines in
 * the host's grid (Native Output "FSSSystems") or in the UIHandler's HTML view.
 */
using System.Threading.Tasks;
using GALDERO.Observatory;
using GALDERO.Observatory.Output;
using Observatory.Framework;
using Observatory.Framework.Files;
using Observatory.Framework.Files.Journal;
using Observatory.Framework.Interfaces;

namespace Evaluator
{
    public class Evaluator : BaseWorker, IObservatoryWorkerExtended
    {
        /// <summary>
        /// The Status GuiFocus value that StatusChange treats as the FSS screen;
        /// UIHandler.SetPopoutFocus maps this value to PopoutShowFSSMode and FocusDSS's value to
        /// PopoutShowDSSMode.
        /// </summary>
        private const int FocusFSS = 9;
        private const int FocusDSS = 10;
        /// <summary>
        /// Keys of a BodyInfo message that HandlePluginMessage copies onto the BodyExtra property
        /// of the same name by reflection. Each entry must name a settable property of BodyExtra,
        /// or GetProperty returns null and the SetValue call throws.
        /// </summary>
        private static readonly string[] BodyInfoFlags = { "BioInsightsHighValue", "BioInsightsPersonalCodex", "BioInsightsGalacticCodex", "BioInsightsMarked", "PluginWorthVisiting", "PluginBodyVisited" };

        /// <summary>
        /// Static so that UIHandler can read it through its using static import. The Settings
        /// setter replaces it whenever the host assigns settings, so code should read it each time
        /// instead of keeping a reference.
        /// </summary>
        public static EvaluatorSettings EvalSettings = new EvaluatorSettings();
        /// <summary>
        /// Load replaces it with a logger built from the settings' log file location and verbosity;
        /// before Load it is a default Logger.
        /// </summary>
        public static Logger EvalLogger = new Logger();

        /// <summary>
        /// Taken from the latest FileHeader or LoadGame and passed to EDSystem.AddBody with every
        /// scan.
        /// </summary>
        private bool isOdyssey;
        /// <summary>
        /// The last GuiFocus seen by StatusChange; UpdatePersistent shows the DSS persistent
        /// notification only while this equals FocusDSS.
        /// </summary>
        private int guiFocus;
        /// <summary>
        /// The detail text from the last UpdatePersistent call, kept so that shown persistent
        /// notifications are updated only when their text changes.
        /// </summary>
        private string persistentDetail = "";
        /// <summary>
        /// Ids of the persistent notifications that are shown, or Guid.Empty while none is;
        /// ShowPersistent returns the value to store.
        /// </summary>
        private Guid dssPersistentId = Guid.Empty;
        private Guid alwaysPersistentId = Guid.Empty;

        public Evaluator()
        {
            // Goes through the Settings setter, so EvalSettings becomes this new instance and its
            // worker field points back here.
            Settings = new EvaluatorSettings();
        }

        public override string Name => "Evaluator";

        public override string ShortName => "Evaluator";

        public override string URLKey => Const.EVALUATOR;

        /// <summary>
        /// NativeOutput "FSSSystems" uses the host's Basic grid and any other value the Panel with
        /// the HTML view, which Load builds only in that case.
        /// </summary>
        public override PluginUI.UIType PluginUIType => EvalSettings.NativeOutput == "FSSSystems" ? PluginUI.UIType.Basic : PluginUI.UIType.Panel;

        /// <summary>
        /// The host reads and writes the settings here. The setter casts, so any object that is not
        /// EvaluatorSettings throws, and it links the settings back to this worker.
        /// </summary>
        public override object Settings
        {
            get { return EvalSettings; }
            set
            {
                EvalSettings = (EvaluatorSettings)value;
                EvalSettings.worker = this;
            }
        }

        /// <summary>
        /// Set at the end of Load; UpdateUI draws nothing until then.
        /// </summary>
        public bool IsLoaded { get; private set; }

        internal UIHandler UIHandler { get; private set; }

        /// <summary>
        /// The visited systems, newest first; the first is the current one.
        /// </summary>
        public List<EDSystem> Systems { get; } = new List<EDSystem>();

        /// <summary>
        /// Null while no system has been entered.
        /// </summary>
        public EDSystem CurrentSystem => Systems.FirstOrDefault();

        /// <summary>
        /// Each default colour is read from a new settings object, so it gives the built-in value
        /// whatever colours the user chose.
        /// </summary>
        public string DefaultTitleColor => new EvaluatorSettings().TitleColorHex;

        public string DefaultTextColor => new EvaluatorSettings().ColorHex;

        public string DefaultBorderColor => new EvaluatorSettings().BorderColorHex;

        public string DefaultBackgroundColor => new EvaluatorSettings().BackgroundColorHex;

        public override void Load(IObservatoryCore observatoryCore)
        {
            // The settings are initialised first because the logger below is built from their log
            // file location and verbosity.
            EvalSettings.Initialise(observatoryCore, observatoryCore.HttpClient, ShortName, URLKey, Version, observatoryCore.PluginStorageFolder);
            EvalLogger = new Logger(EvalSettings.LogfileLocation, EvalSettings.VerboseLogging ? LogLevel.Verbose : LogLevel.Info);
            logger = EvalLogger;
            EvalSettings.logger = EvalLogger;
            base.Load(observatoryCore);
            // Its constructor reads EvalSettings for zoom and theme and loads the alerts and the
            // CSS.
            UIHandler = new UIHandler(this, observatoryCore, EvalLogger);
            if (PluginUIType == PluginUI.UIType.Panel)
                pluginUI = new PluginUI(PluginUI.UIType.Panel, UIHandler.Panel);
            // Set only once UIHandler exists, since UpdateUI uses it whenever IsLoaded is true.
            IsLoaded = true;
            // Runs on the thread pool and is not awaited, so Load returns before the check
            // finishes.
            Task.Run(CheckForNewVersion);
        }

        /// <summary>
        /// A result of None ends here. Any other result sends one notification and adds one alert,
        /// with UpdateDownloaded choosing the restart wording. AddAlert locks the alerts and
        /// redraws through the host's UI thread call, so this task can call it.
        /// </summary>
        private async Task CheckForNewVersion()
        {
            VersionCheckerResult result = await new VersionChecker(EvalLogger, httpClient).CheckForNewVersion(EvalSettings.InstallUpdates, EvalSettings.InstallBetas, URLKey, ShortName, GetVersion, Core.Version);
            EvalLogger.WriteLog($"Version check result: {result}");
            if (result == VersionCheckerResult.None)
                return;
            bool downloaded = result == VersionCheckerResult.UpdateDownloaded;
            Core.SendNotification(new NotificationArgs
            {
                Title = "Evaluator update",
                Detail = downloaded ? "A new version was downloaded; restart to install it." : "A new version is available.",
                Sender = ShortName,
            });
            UIHandler.AddAlert(downloaded ? UIAlertType.UpdateDownloaded : UIAlertType.UpdateAvailable);
        }

        /// <summary>
        /// Returns early for header events, unlisted events and events about a system that
        /// FindSystem cannot find. Every other handled case breaks out, so the persistent
        /// notifications and the view are refreshed once per event.
        /// </summary>
        public override void JournalEvent<TJournal>(TJournal journal)
        {
            EDSystem system;
            switch (journal)
            {
                case FileHeader header:
                    isOdyssey = header.Odyssey;
                    return;
                case LoadGame loadGame:
                    isOdyssey = loadGame.Odyssey;
                    return;
                // CarrierJump is passed to EnterSystem, which takes an FSDJump, so it is one; its
                // case has to come before the FSDJump case. Only a jump with the commander docked
                // or on foot enters the new system.
                case CarrierJump carrierJump:
                    if (carrierJump.Docked || carrierJump.OnFoot)
                        EnterSystem(carrierJump);
                    break;
                case FSDJump jump: // FSDJump and Location
                    EnterSystem(jump);
                    break;
                case FSSDiscoveryScan discoveryScan:
                    if ((system = FindSystem(discoveryScan.SystemAddress)) == null)
                        return;
                    // TotalBodies is set before UpdateMainStarBonus runs; that method is called
                    // again after each mapping.
                    system.TotalBodies = discoveryScan.BodyCount;
                    system.UpdateMainStarBonus();
                    break;
                case Scan scan:
                    if ((system = FindSystem(scan.SystemAddress)) == null)
                        return;
                    // A true result from AddBody triggers the worth-mapping notification. The
                    // credits shown are the potential maximum, the same figure GetLines lists as
                    // PotentialMaxValue.
                    if (system.AddBody(scan, isOdyssey))
                        Notify(EvalSettings.Notifications.BodiesWorthMapping, "Worth mapping: " + scan.BodyName,
                            $"{system.Bodies[scan.BodyID].BodyType}, {scan.DistanceFromArrivalLS:N0} Ls, {system.GetBodyValue(scan.BodyID, true):N0} Cr");
                    break;
                case FSSAllBodiesFound allBodiesFound:
                    if ((system = FindSystem(allBodiesFound.SystemAddress)) == null)
                        return;
                    // The route is numbered only once all bodies are found, so it covers every
                    // scanned body worth mapping.
                    NumberRoute(system);
                    break;
                case SAAScanComplete scanComplete:
                    if ((system = FindSystem(scanComplete.SystemAddress)) == null || !system.Bodies.TryGetValue(scanComplete.BodyID, out Body body))
                        return;
                    body.IsMapped = true;
                    // For example, 6 probes against a target of 7 counts as efficient and 8 does
                    // not; the body's values and the main star bonus are then recomputed with the
                    // new flags.
                    body.IsMappedEfficiently = scanComplete.ProbesUsed <= scanComplete.EfficiencyTarget;
                    body.UpdateValues();
                    system.UpdateMainStarBonus();
                    break;
                case FSSBodySignals signals: // FSSBodySignals and SAASignalsFound
                    if ((system = FindSystem(signals.SystemAddress)) == null)
                        return;
                    // SignalCount matches by substring, so every signal whose type contains
                    // "Biological" or "Geological" counts.
                    system.SetBioGeocount(signals.BodyID, SignalCount(signals, "Biological"), SignalCount(signals, "Geological"));
                    break;
                default:
                    return;
            }
            UpdatePersistent();
            UpdateUI();
        }

        public void StatusChange(Status status)
        {
            // Stored before UpdatePersistent below, which decides on the DSS notification from it.
            guiFocus = status.GuiFocus;
            EDSystem system = CurrentSystem;
            // In the FSS, a destination that is a scanned body of the current system gets its
            // worth-mapping override set. The != true test also catches a null override and skips
            // the redraw when the override is already true.
            if (guiFocus == FocusFSS && EvalSettings.SetTargetedInFSSWorthMapping && status.Destination != null && system != null
                && status.Destination.System == system.SystemAddress && system.Bodies.TryGetValue(status.Destination.Body, out Body body)
                && body.OverrideIsWorthMapping != true)
            {
                body.OverrideIsWorthMapping = true;
                UpdateUI();
            }
            // Called on every status, so the popout follows each focus change.
            UIHandler.SetPopoutFocus(guiFocus);
            UpdatePersistent();
        }

        public override void HandlePluginMessage(MessageSender sender, PluginMessage messageArgs)
        {
            Dictionary<string, object> payload = messageArgs.MessagePayload;
            // A BodyInfo message needs both SystemAddress and BodyID, and one about a system not
            // in Systems is dropped.
            if (messageArgs.MessageType == "PluginReady")
            {
                HandleReady(sender);
            }
            else if (messageArgs.MessageType == "BodyInfo" && payload != null && hasAllKeys(payload, new List<string> { "SystemAddress", "BodyID" }))
            {
                EDSystem system = FindSystem(Convert.ToUInt64(payload["SystemAddress"]));
                if (system == null)
                    return;
                int bodyId = Convert.ToInt32(payload["BodyID"]);
                // Creates the body's BodyExtra when its scan has not come yet; AddBody takes it over.
                system.SetBioGeocount(bodyId, null, null);
                // Only flags present in the payload are written, each through Convert.ToBoolean;
                // absent flags keep their earlier value.
                foreach (string flag in BodyInfoFlags.Where(payload.ContainsKey))
                    typeof(BodyExtra).GetProperty(flag).SetValue(system.Extra[bodyId], Convert.ToBoolean(payload[flag]));
                UpdatePersistent();
                UpdateUI();
            }
        }

        public override void StartedReadAll(LogMonitorStateChangedEventArgs args)
        {
            // Read All reads every journal again, so the systems are built anew.
            Systems.Clear();
        }

        public override void FinishedReadAll(LogMonitorStateChangedEventArgs args)
        {
            // Systems is newest first, so the cut keeps the newest: with 25 systems and MaxSystems
            // 20, indices 20 to 24, the five oldest, are removed.
            if (Systems.Count > EvalSettings.MaxSystems)
                Systems.RemoveRange(EvalSettings.MaxSystems, Systems.Count - EvalSettings.MaxSystems);
            // UpdateUI and the persistent notifications were skipped during the batch read, so
            // this refreshes once for everything that was read.
            UpdatePersistent();
            UpdateUI();
            // After the redraw of the systems, so the once-only alert stands on the page that shows them.
            UIHandler.AddAlert(UIAlertType.ReadAllCompleted);
        }

        /// <summary>
        /// Lists the shown systems' bodies: in the host's grid for a Basic UI, else in the HTML view.
        /// </summary>
        public void UpdateUI()
        {
            // Nothing is drawn during batch reading; FinishedReadAll draws once afterwards.
            if (!IsLoaded || Core.IsLogMonitorBatchReading)
                return;
            // At most MaxSystems systems, newest first, each paired with its rows under the view's
            // current filter.
            var shown = Systems.Take(EvalSettings.MaxSystems).Select(system => (system, GetLines(system, UIHandler.Filter))).ToList();
            if (PluginUI.PluginUIType == PluginUI.UIType.Basic)
            {
                Core.ClearGrid(this, new OutputGrid());
                // The grid is cleared and refilled with every line. A body numbered 3 on the route
                // shows "Yes (3)", and a body worth mapping with no number shows just "Yes".
                Core.AddGridItems(this, shown.SelectMany(listed => listed.Item2.Select(line => new OutputGrid
                {
                    System = listed.system.Name,
                    Body = line.Body,
                    Type = line.Type,
                    Distance = $"{line.Distance:N0} Ls",
                    Value = $"{line.CurrentValue:N0}",
                    MaxValue = $"{line.PotentialMaxValue:N0}",
                    WorthMapping = line.Map ? (line.Order > 0 ? $"Yes ({line.Order})" : "Yes") : "",
                    Mapped = line.Done ? "Yes" : "",
                })));
            }
            else
            {
                UIHandler.Draw(shown);
            }
        }

        /// <summary>
        /// The system's bodies that the filter lets through, as rows. Default lists what
        /// EDSystem.ShowInInterface shows and is worth at least Minimum Body Value.
        /// </summary>
        internal List<OutputLine> GetLines(EDSystem system, UIFilter filter)
        {
            // Computed once so that every row compares with the same next body. CurrentValue asks
            // GetBodyValue with false and PotentialMaxValue asks with true.
            int nextBodyId = NextBodyId(system);
            return system.Bodies.Values
                .Where(body => filter == UIFilter.All
                    || (filter == UIFilter.MappingOnly ? body.WorthMapping
                        : system.ShowInInterface(body.BodyID) && system.GetBodyValue(body.BodyID, true) >= EvalSettings.MinimumBodyValue))
                .Select(body => new OutputLine
                {
                    IsStar = body.IsStar,
                    IsLandable = body.IsLandable,
                    Body = body.BodyName,
                    Type = body.BodyType,
                    Distance = body.Distance,
                    Gravity = body.Gravity,
                    Terraformable = body.IsTerraformable,
                    CurrentValue = system.GetBodyValue(body.BodyID, false),
                    PotentialMaxValue = system.GetBodyValue(body.BodyID, true),
                    Map = body.WorthMapping,
                    Order = body.VisitOrder,
                    Done = body.IsMapped,
                    IsNextToVisit = body.BodyID == nextBodyId,
                    Volcanism = body.Volcanism,
                    ID64 = system.SystemAddress,
                    BodyID = body.BodyID,
                    WasDiscovered = body.WasDiscovered,
                    WasMapped = body.WasMapped,
                    WasFootfalled = body.WasFootfalled,
                    Extra = body.Extra,
                })
                .ToList();
        }

        internal EDSystem FindSystem(ulong systemAddress)
        {
            // The newest entry with that address wins, because EnterSystem inserts at the front.
            // Returns null when the system is not kept, so its events are dropped.
            return Systems.FirstOrDefault(system => system.SystemAddress == systemAddress);
        }

        private void EnterSystem(FSDJump jump)
        {
            // Re-entering the current system, for example through a Location at the same address,
            // keeps its bodies. Returning to an older system adds a fresh entry in front of the
            // old one.
            if (CurrentSystem?.SystemAddress != jump.SystemAddress)
                Systems.Insert(0, new EDSystem(jump.StarSystem, jump.SystemAddress, jump.Timestamp, EvalLogger));
        }

        private static int SignalCount(FSSBodySignals signals, string kind)
        {
            // A null Signals list counts 0. For example, two entries whose type contains
            // "Biological", with counts 2 and 1, give 3.
            return signals.Signals?.Where(signal => signal.Type.Contains(kind)).Sum(signal => signal.Count) ?? 0;
        }

        /// <summary>
        /// The efficient route: the unmapped bodies worth mapping, nearest to the arrival point first.
        /// </summary>
        private void NumberRoute(EDSystem system)
        {
            // Numbers start at 1 in distance order: bodies at 12, 450 and 80 Ls get 1, 3 and 2. No
            // notification is sent when nothing is left to map.
            system.ResetVisitOrder();
            var route = system.Bodies.Values.Where(body => body.WorthMapping && !body.IsMapped).OrderBy(body => body.Distance).ToList();
            for (int order = 0; order < route.Count; order++)
                route[order].VisitOrder = order + 1;
            if (route.Count > 0)
                Notify(EvalSettings.Notifications.EfficientRoute, "Efficient route: " + system.Name, string.Join(" > ", route.Select(body => body.BodyName)));
        }

        /// <summary>
        /// The unmapped body with the lowest visit order, or -1.
        /// </summary>
        private static int NextBodyId(EDSystem system)
        {
            // Walks orders 1, 2, 3 and so on until GetBodyIdFromVisitOrder returns a negative id,
            // returning the first unmapped body. If order 1 is mapped and order 2 is not, order
            // 2's body is next. A missing order number ends the walk.
            for (int order = 1, bodyId; (bodyId = system.GetBodyIdFromVisitOrder(order)) >= 0; order++)
                if (!system.Bodies[bodyId].IsMapped)
                    return bodyId;
            return -1;
        }

        private void Notify(NotificationOptions options, string title, string detail)
        {
            // Sends only when some way of showing is chosen and the host is not reading in batch.
            if (options.Any && !Core.IsLogMonitorBatchReading)
                Core.SendNotification(new NotificationArgs { Title = title, Detail = detail, Sender = ShortName, Rendering = options.Rendering });
        }

        /// <summary>
        /// Shows, updates or withdraws the two persistent notifications: the current system's
        /// remaining bodies worth mapping, the next one first.
        /// </summary>
        private void UpdatePersistent()
        {
            EDSystem system = CurrentSystem;
            // Numbered bodies come first, because false sorts before true, then by order, then
            // unnumbered ones by distance. Orders 2, 1, 0 and 0, the last two at 30 and 10 Ls,
            // list as 1, 2, then 10 Ls, then 30 Ls.
            var remaining = system == null ? new List<Body>() : system.Bodies.Values.Where(body => body.WorthMapping && !body.IsMapped)
                .OrderBy(body => body.VisitOrder == 0).ThenBy(body => body.VisitOrder).ThenBy(body => body.Distance).ToList();
            string detail = string.Join(Environment.NewLine, remaining.Select(body => $"{body.BodyName}: {system.GetBodyValue(body.BodyID, true):N0} Cr"));
            // Compared before the field is overwritten, so both notifications get the same changed
            // flag.
            bool changed = detail != persistentDetail;
            persistentDetail = detail;
            alwaysPersistentId = ShowPersistent(alwaysPersistentId, EvalSettings.Notifications.AlwaysPersistent, remaining.Count > 0, detail, changed);
            // The DSS notification also needs the DSS focus; the other one shows whenever any body
            // remains.
            dssPersistentId = ShowPersistent(dssPersistentId, EvalSettings.Notifications.DSSPersistent, remaining.Count > 0 && guiFocus == FocusDSS, detail, changed);
        }

        private Guid ShowPersistent(Guid id, NotificationOptions options, bool show, string detail, bool changed)
        {
            // When the notification is not wanted, its option is off or the host is batch reading,
            // any shown notification is cancelled and the id is cleared.
            if (!show || !options.Any || Core.IsLogMonitorBatchReading)
            {
                if (id != Guid.Empty)
                    Core.CancelNotification(id);
                return Guid.Empty;
            }
            var args = new NotificationArgs
            {
                Title = CurrentSystem.Name + ": worth mapping",
                Detail = detail,
                Sender = ShortName,
                Rendering = options.Rendering,
                XPos = EvalSettings.Notifications.PersistentPositionX,
                YPos = EvalSettings.Notifications.PersistentPositionY,
                Timeout = 0,
            };
            // A new notification is sent even when the text is unchanged; an existing one is
            // updated only when the text changed, and its id is kept.
            if (id == Guid.Empty)
                return Core.SendNotification(args);
            if (changed)
                Core.UpdateNotification(id, args);
            return id;
        }
    }
}
