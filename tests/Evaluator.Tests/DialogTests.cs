/*
 * Drives the plug-in's settings forms as a user would: each test loads a worker through
 * TestHost.Load, finds controls by name with FindControl, changes them, presses Save or Apply, and
 * then checks the settings, the written file or the page text. The first test reaches its dialogs
 * only through the settings actions, so it starts a timer before each action; the timer's ticks
 * run on the UI message loop while the dialog is up, and the assertions read what the tick
 * captured once the action returns.
 */
using GALDERO.Observatory;
using static Evaluator.Tests.TestHost;

namespace Evaluator.Tests
{
    public class DialogTests
    {
        [Fact]
        public void SettingsActions_OpenTheirDialogsWithTheIcon_AndSaveChangesTheSettings()
        {
            var (worker, core) = Load();
            EvaluatorSettings settings = Evaluator.EvalSettings;
            // Each entry pairs a settings action with the form it should open, one checkbox on
            // that form and a getter for the setting that checkbox saves to.
            var dialogs = new (Action Open, Type Dialog, string CheckBox, Func<bool> Setting)[]
            {
                (settings.ConfigureAlwaysShow, typeof(FormSettingsAlwaysShow), "chkShowMainStar", () => settings.AlwaysShowMain),
                (settings.ConfigureStellarOverlay, typeof(FormSettingsStellarOverlay), "chkStOvCustomColours", () => settings.UseCustomNotificationColours),
                (settings.ConfigureNotifications, typeof(FormSettingsNotifications), "chkOption1Voice", () => settings.Notifications.EfficientRoute.Voice),
                (settings.ConfigureTheming, typeof(GALDERO.Observatory.FormSettingsTheme), "chkUseCustomColours", () => settings.ThemeMode == 1),
                (settings.ConfigurePopout, typeof(FormSettingsPopout), "chkPopoutFSSMode", () => settings.PopoutShowFSSMode),
            };
            foreach (var dialog in dialogs)
            {
                // Read before opening, so the check below works whichever value the setting starts
                // with.
                bool before = dialog.Setting();
                Form shown = null;
                var timer = new Timer { Interval = 50 };
                timer.Tick += (sender, e) =>
                {
                    // Until a form of the expected type is open, the tick returns and the timer
                    // polls again 50 ms later; LastOrDefault takes the most recently opened one.
                    shown = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.GetType() == dialog.Dialog);
                    if (shown == null)
                        return;
                    timer.Stop();
                    var checkBox = (CheckBox)shown.FindControl(dialog.CheckBox);
                    checkBox.Checked = !checkBox.Checked;
                    ((Button)shown.FindControl("btnSave")).PerformClick();
                };
                timer.Start();
                dialog.Open();

                Assert.Equal(0, shown.Icon.ToBitmap().GetPixel(8, 8).A); // the blank placeholder, not the default icon
                // The setting changed, so Save wrote the toggled checkbox back.
                Assert.NotEqual(before, dialog.Setting());
            }
        }

        [Fact]
        public void NotificationsDialog_LoadsTheOptions_AndSavesThemSanitised()
        {
            var (worker, core) = Load();
            EvaluatorSettings settings = Evaluator.EvalSettings;
            var form = new FormSettingsNotifications(settings);
            form.Show();
            // A fresh settings object shows option 3's popup off, option 2's popup on and an X
            // position of 80.
            Assert.False(((CheckBox)form.FindControl("chkOption3Popup")).Checked);
            Assert.True(((CheckBox)form.FindControl("chkOption2Popup")).Checked);
            Assert.Equal("80", form.FindControl("txtPositionX").Text);

            ((CheckBox)form.FindControl("chkOption3Plugin")).Checked = true;
            ((CheckBox)form.FindControl("chkOption0Voice")).Checked = false;
            // On save, 150 is expected to be replaced by 80, the value shown at load, while the Y
            // of 40 is kept as typed.
            form.FindControl("txtPositionX").Text = "150";
            form.FindControl("txtPositionY").Text = "40";
            ((Button)form.FindControl("btnSave")).PerformClick();

            Assert.True(settings.Notifications.AlwaysPersistent.Plugin);
            Assert.False(settings.Notifications.BodiesWorthMapping.Voice);
            Assert.Equal(80, settings.Notifications.PersistentPositionX);
            Assert.Equal(40, settings.Notifications.PersistentPositionY);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void ThemeEditor_ShowsEachShippedTheme_AndAppliesSavedCustomColoursToThePage()
        {
            var (worker, core) = Load(settings => settings.NativeOutput = "This is not used.");
            BaseThemeSettings themeSettings = Evaluator.EvalSettings.ThemeSettings;
            var apply = new UsesDelegates();
            // The apply delegate re-initialises theme storage on the current UIHandler, and the
            // page text checked at the end of this test is expected to come from it.
            apply.GetDelegate(() => UIHandler.CurrentInstance.InitialiseThemeStorage(true));
            foreach (int themeIndex in new[] { 0, 1, 5 })
            {
                themeSettings.ThemeIndex = themeIndex;
                using var editor = new FormSettingsThemeEdit(themeSettings, Evaluator.EvalLogger, apply, core, "Evaluator");
                editor.ApplyThemeing(core);
                // With one lDefaultText and one lBorder label the sum is 1 + 1 × 13 = 14; an
                // editor lacking lBorder would give 1.
                Assert.Equal(14, editor.Controls.Find("lDefaultText", true).Length + editor.Controls.Find("lBorder", true).Length * 13);
                Assert.DoesNotContain(editor.Controls.Find("gboxBasic", false)[0].Controls.Cast<Control>(), label => label.BackColor == Color.Magenta);
            }

            themeSettings.ThemeIndex = 1;
            themeSettings.ThemeMode = 1;
            string customColours = Path.Combine(core.PluginStorageFolder, themeSettings.CustomColoursFilename);
            File.WriteAllText(customColours, "{\"DefaultBackground\":{\"R\":1,\"G\":2,\"B\":3}}");
            using (var editor = new FormSettingsThemeEdit(themeSettings, Evaluator.EvalLogger, apply, core, "Evaluator"))
            {
                editor.Show();
                editor.ApplyThemeing(core);
                Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), editor.FindControl("lDefaultBackground").BackColor.ToArgb());
                // Deleted before Apply, so the file read after the block can only be one that
                // Apply wrote.
                File.Delete(customColours);
                ((Button)editor.FindControl("btnApply")).PerformClick();
            }
            // The space after the colon differs from the compact text written above, which also
            // shows the file was rewritten.
            Assert.Contains("\"B\": 3", File.ReadAllText(customColours));
            // Channels 1, 2 and 3 are hex 01, 02 and 03, so the saved custom background reaches
            // the page's CSS.
            Assert.Contains("background-color: #010203;", worker.UIHandler.PageText);
        }

        [Fact]
        public void ColourPicker_TypedChannelsMoveTheColour_OutOfRangeTextIsReplaced()
        {
            using var picker = new FColorPicker("#FF102030");
            Assert.Equal("FF102030", picker.ColorAsARGB);

            picker.FindControl("txtG").Text = "128";
            picker.FindControl("txtB").Text = "999";
            // G 128 is hex 80; 999 lies outside 0 to 255, so B becomes 0, giving FF 10 80 00.
            Assert.Equal("FF108000", picker.ColorAsARGB);
            Assert.Equal("0", picker.FindControl("txtB").Text);
            Assert.Equal(128, ((TrackBar)picker.FindControl("trkBarG")).Value);
        }
    }
}
