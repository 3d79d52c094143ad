using GALDERO.Observatory;
using static Evaluator.Tests.TestHost;

namespace Evaluator.Tests
{
    public class ViewTests
    {
        /// <summary>
        /// Sets NativeOutput to the not-used text so the panel output is chosen, as WorkerTests
        /// checks. The caller's settings are applied afterwards and can override it. The sample
        /// feed stops before the first SAAScanComplete line, so no body has been mapped yet.
        /// </summary>
        private static (Evaluator Worker, FakeCore Core) LoadPanel(Action<EvaluatorSettings> configure = null)
        {
            var loaded = Load(settings => { settings.NativeOutput = "This is not used."; configure?.Invoke(settings); });
            FeedSampleUntil(loaded.Worker, "SAAScanComplete");
            return loaded;
        }

        /// <summary>
        /// Simulates a link click by calling the view's handler registered for the evaluator
        /// scheme. The key is a filter name or an action such as Popout, matching the hrefs the
        /// page renders.
        /// </summary>
        private static void Click(Evaluator worker, string key)
        {
            worker.UIHandler.View.SchemeHandler["evaluator"](new Uri("evaluator://" + key));
        }

        [Fact]
        public void Page_ShowsTheSystemAndItsRows_WithSymbolsValuesAndThemeColours()
        {
            var (worker, core) = LoadPanel();
            string page = worker.UIHandler.PageText;

            // The total is formatted with N0 in the test as well, so the expected text uses the
            // same group separator as the page under the current culture.
            Assert.Contains(">Praea Euq AA-A h5</td>", page);
            Assert.Contains("<span class=\"symbol BodiesAllScanned\">", page);
            Assert.Contains($"<td>{worker.CurrentSystem.TotalValue:N0}</td>", page);
            // Cuts the row whose id ends in _3 (body 3) from its opening tag to the next closing
            // tr. This keeps the symbol checks from matching spans in another row.
            string waterWorld = page.Substring(page.IndexOf("<tr id=\"r5068732146321_3\""));
            waterWorld = waterWorld.Substring(0, waterWorld.IndexOf("</tr>"));
            foreach (string symbol in new[] { "WW", "WorthMapping", "NextBody", "Terraformable", "IsHighValue" })
                Assert.Contains($"<span class=\"symbol {symbol}\">", waterWorld);
            // The same figure WorkerTests gets from GetBodyValue(3, true) for this body.
            Assert.Contains($"<td>{4378463:N0}</td>", waterWorld);
            Assert.Contains("<span class=\"symbol ELW\">", page);
            Assert.Contains("<span class=\"symbol HMC\">", page);
            // With loaded settings the background is #1E1E1E. The Default button carries the
            // Selected suffix because Default is the filter in effect before any click.
            Assert.Contains("background-color: #1E1E1E;", page);
            Assert.Contains(".WorthMapping::before{\ncontent:\"\u25c6\";", page);
            Assert.Contains("<a class=\"button FilterDefaultSelected\" href=\"evaluator://Default\"", page);
        }

        [Fact]
        public void CustomColours_OverrideTheThemeOnlyWhenTurnedOn()
        {
            var (worker, core) = LoadPanel();
            // Writes a custom colour file that sets only the default background to RGB 1,2,3 and
            // rebuilds theme storage. Before ThemeMode is changed, the custom colour must not
            // reach the page.
            File.WriteAllText(Path.Combine(core.PluginStorageFolder, "CustomColours_1.3p"), "{\"DefaultBackground\":{\"R\":1,\"G\":2,\"B\":3}}");
            worker.UIHandler.InitialiseThemeStorage(true);
            Assert.DoesNotContain("#010203", worker.UIHandler.PageText);

            // ThemeMode 1 makes the rebuilt page take the custom background.
            Evaluator.EvalSettings.ThemeSettings.ThemeMode = 1;
            worker.UIHandler.InitialiseThemeStorage(true);
            Assert.Contains("background-color: #010203;", worker.UIHandler.PageText);

            // With ThemeIndex 0 the rebuilt page shows #0A0A0A rather than the custom #010203.
            Evaluator.EvalSettings.ThemeSettings.ThemeIndex = 0;
            worker.UIHandler.InitialiseThemeStorage(true);
            Assert.Contains("background-color: #0A0A0A;", worker.UIHandler.PageText);
        }

        [Fact]
        public void LayoutSettings_HeadersExpandAndButtonSize()
        {
            // With headers and expanded output off, the table has no header row and the plain
            // system class, and buttons are 48px high.
            var (worker, core) = LoadPanel(settings => { settings.ShowHeaders = false; settings.ExpandOutput = false; });
            Assert.DoesNotContain("<tr class=\"header\">", worker.UIHandler.PageText);
            Assert.Contains("<table class=\"system\">", worker.UIHandler.PageText);
            Assert.Contains("height: 48px;", worker.UIHandler.PageText);

            // Settings are changed on the live EvalSettings with no reload. The next PageText read
            // must already show the header row, the expand class and 16px Tiny buttons.
            Evaluator.EvalSettings.ShowHeaders = true;
            Evaluator.EvalSettings.ExpandOutput = true;
            Evaluator.EvalSettings.ButtonSize = "Tiny";
            Assert.Contains("<tr class=\"header\"><th></th><th>Body</th>", worker.UIHandler.PageText);
            Assert.Contains("<table class=\"system expand\">", worker.UIHandler.PageText);
            Assert.Contains("height: 16px;", worker.UIHandler.PageText);
        }

        [Fact]
        public void FilterButtons_ChangeTheRowsAndTheSelectedButton()
        {
            // Row count is the number of pieces split on "<tr id=" minus one. With FSS targeting
            // off, Default lists two body rows; with it on, the targeted body would also be marked
            // worth mapping (see WorkerTests).
            var (worker, core) = LoadPanel(settings => settings.SetTargetedInFSSWorthMapping = false);
            Assert.Equal(2, worker.UIHandler.PageText.Split(new[] { "<tr id=" }, StringSplitOptions.None).Length - 1);

            // All lists all seven bodies, including a star, and moves the Selected suffix from
            // Default to All.
            Click(worker, "All");
            Assert.Equal(7, worker.UIHandler.PageText.Split(new[] { "<tr id=" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("<span class=\"symbol STAR\">", worker.UIHandler.PageText);
            Assert.Contains("button FilterAllSelected", worker.UIHandler.PageText);
            Assert.Contains("button FilterDefault\"", worker.UIHandler.PageText);

            // Atmospheric bios are enabled before the click, so MappingOnly lists three rows. Its
            // button is named FilterMapped, not MappingOnly.
            Evaluator.EvalSettings.IncludeAtmosphericBio = true;
            Click(worker, "MappingOnly");
            Assert.Equal(3, worker.UIHandler.PageText.Split(new[] { "<tr id=" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("button FilterMappedSelected", worker.UIHandler.PageText);
        }

        [Fact]
        public void Popout_FollowsTheGuiFocus_AndKeepsItsPlaceWhenClosed()
        {
            // With always-show and FSS-mode display off, visibility depends only on GuiFocus.
            var (worker, core) = LoadPanel(settings => { settings.PopoutAlwaysShow = false; settings.PopoutShowFSSMode = false; });
            // Exactly one FormPopout must be open after the click. The finally block closes it, so
            // the window does not outlive the test.
            Click(worker, "Popout");
            FormPopout popout = Application.OpenForms.OfType<FormPopout>().Single();
            try
            {
                // Each status change is followed by WaitFor on the expected state: focus 9 hides
                // the window and focus 10 shows it again.
                Assert.True(WaitFor(() => popout.Visible));
                worker.StatusChange(new Observatory.Framework.Files.Status { GuiFocus = 9 });
                Assert.True(WaitFor(() => !popout.Visible));
                worker.StatusChange(new Observatory.Framework.Files.Status { GuiFocus = 10 });
                Assert.True(WaitFor(() => popout.Visible));
                // With PopoutAlwaysShow on, focus 6 must not hide the window, so waiting for it to
                // be hidden is expected to return false.
                Evaluator.EvalSettings.PopoutAlwaysShow = true;
                worker.StatusChange(new Observatory.Framework.Files.Status { GuiFocus = 6 });
                Assert.False(WaitFor(() => !popout.Visible));
                // Resized before Close so that closing stores the 500 width in
                // PopoutSettings.json, which is read after the finally block.
                popout.Size = new Size(500, 300);
            }
            finally
            {
                popout.Close();
            }
            Assert.Contains("\"Width\":500", File.ReadAllText(Path.Combine(core.PluginStorageFolder, "PopoutSettings.json")));
        }

        [Fact]
        public void Alerts_OnceAlertsShowOnce_PersistentOnesStay()
        {
            var (worker, core) = LoadPanel();
            // Adds the update alert, then runs a Read All: state to Batch, the whole sample fed,
            // then back to Realtime. Finishing the Read All posts the completion alert.
            worker.UIHandler.AddAlert(UIAlertType.UpdateAvailable);
            SetState(worker, core, Observatory.Framework.LogMonitorState.Realtime, Observatory.Framework.LogMonitorState.Batch);
            Feed(worker, SampleLines);
            SetState(worker, core, Observatory.Framework.LogMonitorState.Batch, Observatory.Framework.LogMonitorState.Realtime);
            Assert.Contains("<span class=\"symbol OK\"></span>Read All completed.", worker.UIHandler.PageText);
            Assert.Contains(">Praea Euq AA-A h5</td>", worker.UIHandler.PageText);
            Assert.Contains("<span class=\"symbol Warn0\"></span>A new version of Evaluator is available.", worker.UIHandler.PageText);

            // A further UpdateUI drops the Read All alert, which shows once, but keeps the update
            // alert.
            worker.UpdateUI();
            Assert.DoesNotContain("Read All completed.", worker.UIHandler.PageText);
            Assert.Contains("A new version of Evaluator is available.", worker.UIHandler.PageText);
        }
    }
}
