/*
 * Holds the Evaluator plugin's user settings, and its attributes decide which properties appear on
 * the host's generated settings page and which are left out of JSON. Plain properties store
 * mapping thresholds, popout, notification and colour options, while Action-typed properties
 * return private methods that open modal dialogs, each handed this object. The worker field links
 * back to the running plugin. The ButtonSize and VerboseLogging setters push a change to it only
 * when it is non-null and loaded, so assignments made before then, such as those in the
 * constructor, only store the value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Text.Json.Serialization;
using Observatory.Framework;
using Observatory.Framework.Interfaces;
using System.Net.Http;
using GALDERO.Observatory;

namespace Evaluator
{
    /// <summary>
    /// Plain data holder for a popout window's position, size and window-behaviour flags, with no
    /// logic of its own.
    /// </summary>
    internal class PopoutSettings
    {
        public Point Location { get; set; }
        public Size Size { get; set; }
        public bool IsOnTop { get; set; }
        public bool ShowTitleBar { get; set; }
        public bool HideButtons { get; set; }
    }

    public class EvaluatorSettings : BaseSettings, IUISettings
    {
        /// <summary>
        /// Back-reference to the running plugin, null until assigned outside this class; the
        /// members here that reach its UIHandler or check IsLoaded test it for null first.
        /// </summary>
        internal Evaluator worker;
        /// <summary>
        /// Backing store for NativeOutput; NativeOutputDict names "NativeOutput" as its backing
        /// value, so the choice made there lands here.
        /// </summary>
        private string nativeOutput;

        /// <summary>
        /// Key into ButtonSizeDict; ButtonSizeValue turns it into a number.
        /// </summary>
        private string _buttonSize;
        private bool _verboseLogging;

        protected override string _logName { get => "Evaluator"; }

        #region Settings Properties

        [SettingNewGroup("♦ Mapping Options ♦")]
        [SettingDisplayName("Hide Bodies Below")]
        public int MinimumBodyValue { get; set; }
        [SettingDisplayName("Minimum Mapping Value")]
        public int MinimumValueForWorthMapping { get; set; }
        [SettingDisplayName("Maximum Distance - Earth-Like Worlds")]
        public int MaxDistanceELW { get; set; }
        [SettingDisplayName("Maximum Distance - Water Worlds")]
        public int MaxDistanceWW { get; set; }
        [SettingDisplayName("Maximum Distance - Ammonia Worlds")]
        public int MaxDistanceAW { get; set; }
        [SettingDisplayName("Maximum Distance - Atmospheric")]
        public int MaxDistanceAtmospheric { get; set; }
        [SettingDisplayName("Maximum Distance - Other")]
        public int MaxDistanceOther { get; set; }
        [SettingDisplayName("Atmospherics with Bios worth mapping")]
        public bool IncludeAtmosphericBio { get; set; }
        [SettingDisplayName("Set bodies targeted in FSS as Worth Mapping")]
        public bool SetTargetedInFSSWorthMapping { get; set; }

        [SettingNewGroup("♦ BioInsights Mapping Options ♦")]
        [SettingDisplayName("Valuable Biologicals/Bodies Worth Mapping?")]
        public bool BIHighValueWorthMapping { get; set; }
        /// <summary>
        /// The AlwaysShow flags are kept off the generated page by SettingIgnore;
        /// ConfigureAlwaysShow opens a dialog that receives this whole settings object instead.
        /// </summary>
        [SettingIgnore]
        public bool AlwaysShowBIHighValue { get; set; }
        [SettingDisplayName("Possible Personal Codex Entries Worth Mapping?")]
        public bool BIPersonalCodexWorthMapping { get; set; }
        [SettingIgnore]
        public bool AlwaysShowBIPersonalCodex { get; set; }
        [SettingDisplayName("Possible Galactic Codex Entries Worth Mapping?")]
        public bool BIGalacticCodexWorthMapping { get; set; }
        [SettingIgnore]
        public bool AlwaysShowBIGalacticCodex { get; set; }
        [SettingDisplayName("Possible Marked Biologicals Worth Mapping?")]
        public bool BIMarkedWorthMapping { get; set; }
        [SettingIgnore]
        public bool AlwaysShowBIMarked { get; set; }

        /// <summary>
        /// JsonIgnore keeps the Action out of the saved JSON; each read converts the private method
        /// into a new delegate, which the settings page can invoke as a button.
        /// </summary>
        [JsonIgnore]
        [SettingDisplayName("Always Show")]
        public Action ConfigureAlwaysShow
        {
            get
            {
                return ConfigureAlwaysShowAction;
            }
        }

        [SettingNewGroup("♦ Stellar Overlay (requires StellarOverlay plugin) ♦")]
        [JsonIgnore]
        [SettingDisplayName("Configure Stellar Overlay")]
        public Action ConfigureStellarOverlay
        {
            get
            {
                return ConfigureStellarOverlayAction;
            }
        }

        [SettingNewGroup("♦ Interface ♦")]
        [SettingDisplayName("Native Output (requires restart)")]
        [SettingBackingValue("NativeOutput")]
        public Dictionary<String, Object> NativeOutputDict
        {
            get
            {
                return new Dictionary<String, Object>
                {
                    { "This is not used.",0},
                    { "FSSSystems",1},
                };
            }
        }
        [SettingIgnore]
        public string NativeOutput
        {
            get
            {
                return nativeOutput;
            }
            set { nativeOutput = value; }
        }
        [SettingDisplayName("Expand output to window size")]
        public bool ExpandOutput { get; set; }
        [SettingDisplayName("Show Headers")]
        public bool ShowHeaders { get; set; }
        [SettingDisplayName("Maximum Systems to show after Read All")]
        public int MaxSystems { get; set; }
        /// <summary>
        /// Also rebuilt on every read; the values are boxed ints, which is why ButtonSizeValue
        /// casts with (int).
        /// </summary>
        public Dictionary<String, Object> ButtonSizeDict
        {
            get
            {
                return new Dictionary<String, Object>
                {
                    { "Tiny",16},
                    { "Normal",24},
                    { "Big",32},
                    { "Huge",48},
                    { "Gigantic",64},
                };
            }
        }

        [JsonIgnore]
        [SettingDisplayName("Configure Notifications")]
        public Action ConfigureNotifications
        {
            get
            {
                return NotificationSettings;
            }
        }

        [SettingIgnore]
        public Settings.NotificationSettings Notifications { get; set; }

        [JsonIgnore]
        [SettingDisplayName("Configure Theming")]
        public Action ConfigureTheming
        {
            get
            {
                return ConfigureThemingAction;
            }
        }

        [JsonIgnore]
        [SettingDisplayName("Configure Popout")]
        public Action ConfigurePopout
        {
            get
            {
                return ConfigurePopoutAction;
            }
        }

        [SettingIgnore]
        public string ButtonSize
        {
            get
            {
                return _buttonSize;
            }
            // Re-initialises the plugin's theme storage so the new size takes effect; while worker
            // is null or not loaded, as during construction, the value is only stored.
            set
            {
                _buttonSize = value;
                if (worker != null && worker.IsLoaded)
                {
                    worker.UIHandler.InitialiseThemeStorage(true);
                }

            }
        }

        /// <summary>
        /// An unknown key falls back to 64, the same as "Gigantic"; the constructor default "Huge"
        /// gives 48.
        /// </summary>
        public int ButtonSizeValue
        {
            get
            {
                if (!ButtonSizeDict.ContainsKey(_buttonSize))
                {
                    return 64;
                }
                else
                {
                    return (int)ButtonSizeDict[_buttonSize];
                }
            }
        }


        [SettingIgnore]
        public bool AlwaysShowMain { get; set; }
        [SettingIgnore]
        public bool AlwaysShowELW { get; set; }
        [SettingIgnore]
        public bool AlwaysShowWW { get; set; }
        [SettingIgnore]
        public bool AlwaysShowAW { get; set; }
        [SettingIgnore]
        public bool AlwaysShowTerraformables { get; set; }
        [SettingIgnore]
        public bool AlwaysShowAtmospherics { get; set; }
        [SettingIgnore]
        public bool AlwaysShowAtmosphericsBios { get; set; }
        [SettingIgnore]
        public bool AlwaysShowNonAtmosphericsBios { get; set; }
        [SettingIgnore]
        public bool PopoutAlwaysShow { get; set; }
        [SettingIgnore]
        public bool PopoutShowNoFocus { get; set; }
        [SettingIgnore]
        public bool PopoutShowLeftPanel { get; set; }
        [SettingIgnore]
        public bool PopoutShowRightPanel { get; set; }
        [SettingIgnore]
        public bool PopoutShowDSSMode { get; set; }
        [SettingIgnore]
        public bool PopoutShowRolePanel { get; set; }
        [SettingIgnore]
        public bool PopoutShowSysMap { get; set; }
        [SettingIgnore]
        public bool PopoutShowFSSMode { get; set; }
        /// <summary>
        /// Overrides the base opacity and hides it from the generated page; the constructor sets it
        /// to 100.
        /// </summary>
        [SettingIgnore]
        public override int PopoutOpacity { get; set; }

        [SettingNewGroup("♦ Automatic Updates ♦")]
        [SettingDisplayName("Automatically install updates")]
        public override bool InstallUpdates { get; set; }
        [SettingDisplayName("Install beta releases *NOT RECOMMENDED*")]
        public override bool InstallBetas { get; set; }

        [SettingNewGroup("♦ Advanced ♦")]
        [SettingDisplayName("Verbose Logging")]
        public bool VerboseLogging
        {
            get
            {
                return _verboseLogging;
            }
            // Maps the flag onto the shared Evaluator.EvalLogger: true gives Verbose, false gives
            // Info. The level changes only once the plugin is loaded, so the constructor's
            // assignment just records false.
            set
            {
                _verboseLogging = value;
                if (worker != null && worker.IsLoaded)
                {
                    Evaluator.EvalLogger.LogLevel = _verboseLogging ? LogLevel.Verbose : LogLevel.Info;
                }
                
            }
        }

        [SettingIgnore]
        public bool UseCustomNotificationColours { get; set; }
        /// <summary>
        /// The colour strings hold six hex digits without a leading '#', as in the constructor
        /// defaults, for example "800080".
        /// </summary>
        [SettingIgnore]
        public string TitleColorHex { get; set; }
        [SettingIgnore]
        public string BackgroundColorHex { get; set; }
        [SettingIgnore]
        public string BorderColorHex { get; set; }
        [SettingIgnore]
        public string ColorHex { get; set; }

        [JsonIgnore]
        [SettingIgnore]
        public int ThemeMode
        {
            get { return ThemeSettings.ThemeMode; }
            set { ThemeSettings.ThemeMode = value; }
        }

        [JsonIgnore]
        [SettingIgnore]
        public string BasicThemeLocation
        {
            // Recomputed on each read from the base class's DataDirectory.
            get { return System.IO.Path.Combine(DataDirectory, "BasicThemeColours.json"); }
        }

        #endregion

        /// <summary>
        /// Every dialog method follows the same pattern: create the form with this settings object,
        /// set the plugin icon, register it with core, centre it on its parent, and show it
        /// modally. ShowDialog blocks until the form closes, and a form shown modally is not
        /// disposed on close, so Dispose runs afterwards.
        /// </summary>
        private void AdvancedSettings()
        {
            var settings = new FormSettingsPopout(this);
            settings.Icon = Properties.Resources.ev;
            core.RegisterControl(settings);
            settings.StartPosition = FormStartPosition.CenterParent;
            settings.ShowDialog();
            settings.Dispose();
        }

        private void NotificationSettings()
        {
            var notificationSettings = new FormSettingsNotifications(this);
            notificationSettings.Icon = Properties.Resources.ev;
            core.RegisterControl(notificationSettings);
            notificationSettings.StartPosition = FormStartPosition.CenterParent;
            notificationSettings.ShowDialog();
            notificationSettings.Dispose();
        }
        private void ConfigureStellarOverlayAction()
        {
            // Unlike the other dialogs, this form also receives worker and core, and worker is
            // passed without a null check.
            var settings = new FormSettingsStellarOverlay(worker, this, core);
            settings.Icon = Properties.Resources.ev;
            core.RegisterControl(settings);
            settings.StartPosition = FormStartPosition.CenterParent;
            settings.ShowDialog();
            settings.Dispose();
        }
        private void ConfigureAlwaysShowAction()
        {
            var settings = new FormSettingsAlwaysShow(this);
            settings.Icon = Properties.Resources.ev;
            core.RegisterControl(settings);
            settings.StartPosition = FormStartPosition.CenterParent;
            settings.ShowDialog();
            settings.Dispose();
        }

        private void ConfigurePopoutAction()
        {
            var settings = new FormSettingsPopout(this);
            settings.Icon = Properties.Resources.ev;
            core.RegisterControl(settings);
            settings.StartPosition = FormStartPosition.CenterParent;
            settings.ShowDialog();
            settings.Dispose();
        }

        /// <summary>
        /// Differs from the other dialogs in three ways. The theme form gets ForceThemeApply
        /// wrapped in a UsesDelegates object, along with ThemeSettings, logger and core. It is
        /// themed through ApplyThemeing rather than RegisterControl. The host focuses the Evaluator
        /// plugin before the dialog opens.
        /// </summary>
        private void ConfigureThemingAction()
        {
            var theDelegates = new UsesDelegates();
            theDelegates.GetDelegate(ForceThemeApply);
            var baseThemes = new GALDERO.Observatory.FormSettingsTheme("Evaluator", ThemeSettings, logger, theDelegates, core);
            baseThemes.Icon = Properties.Resources.ev;
            baseThemes.ApplyThemeing(core);
            baseThemes.StartPosition = FormStartPosition.CenterParent;
            core.FocusPlugin("Evaluator");
            baseThemes.ShowDialog();
            baseThemes.Dispose();
        }

        /// <summary>
        /// Re-initialises theme storage whenever a worker exists; unlike the ButtonSize setter, it
        /// does not also require IsLoaded.
        /// </summary>
        private void ForceThemeApply()
        {
            if (worker != null)
            {
                worker.UIHandler.InitialiseThemeStorage(true);
            }
        }

        /// <summary>
        /// Sets every default. ThemeSettings must be created before its lists and ThemeMode are
        /// used. ThemeFullName and ThemeFileName are parallel lists, so ThemeIndex 1 selects the
        /// second pair, "Observatory Modern Dark" with "ObservatoryDark".
        /// </summary>
        public EvaluatorSettings()
        {
            MinimumBodyValue = 10000;
            MinimumValueForWorthMapping = 1000000;
            MaxDistanceELW = 0;
            MaxDistanceWW = 0;
            MaxDistanceAW = 0;
            MaxDistanceOther = 0;
            MaxDistanceAtmospheric = 0;
            IncludeAtmosphericBio = false;
            // worker is still null here, so this only stores false and leaves the logger's level
            // alone; ButtonSize below likewise skips theme re-initialisation.
            VerboseLogging = false;
            MaxSystems = 1000;
            ZoomLevel = 100;
            ButtonSize = "Huge";
            InstallUpdates = true;
            InstallBetas = false;
            ExpandOutput = true;
            PopoutAlwaysShow = true;
            PopoutShowNoFocus = true;
            PopoutShowLeftPanel = true;
            PopoutShowDSSMode = true;
            PopoutShowRightPanel = true;
            PopoutShowRolePanel = true;
            PopoutShowSysMap = true;
            PopoutShowFSSMode = true;
            PopoutOpacity = 100;
            ShowHeaders = true;
            Notifications = new Settings.NotificationSettings();
            ThemeSettings = new BaseThemeSettings();
            ThemeSettings.ThemeFullName = new List<string> { "Elite Dangerous", "Observatory Modern Dark" };
            ThemeSettings.ThemeFileName = new List<string> { "EliteDangerous", "ObservatoryDark" };
            ThemeSettings.ThemeIndex = 1;
            SetTargetedInFSSWorthMapping = true;
            UseCustomNotificationColours = false;
            TitleColorHex = "800080";
            ColorHex = "DDA0DD";
            BorderColorHex = "FFC0CB";
            BackgroundColorHex = "ADD8E6";
            NativeOutput = "FSSSystems";
        }
    }
}
