/*
 * The plug-in's own themed HTML view. It holds the Panel UI (a DPanel with a PluginWebBrowser),
 * builds the page's CSS from the chosen theme and the CSS templates, and builds the page: a
 * toolbar of filter and popout buttons, the current alerts, then a table per shown system. The
 * popout window shows the same page and follows the game's GUI focus.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using GALDERO.Observatory;
using Observatory.Framework.Interfaces;
using static Evaluator.Evaluator;

namespace Evaluator
{
    /// <summary>
    /// One instance is built per Load. Evaluator hands it the rows to draw, and it calls
    /// Evaluator.UpdateUI when a filter button is pressed.
    /// </summary>
    internal class UIHandler
    {
        private const string Scheme = "evaluator";
        /// <summary>
        /// Kept in the plug-in storage folder; it is read when the popout opens and written when it
        /// closes.
        /// </summary>
        private const string PopoutSettingsFile = "PopoutSettings.json";

        /// <summary>
        /// Body type symbols by a part of the lower-case body type, tried in order.
        /// </summary>
        private static readonly (string Part, OutputSymbol Symbol)[] TypeSymbols =
        {
            ("earth-like", OutputSymbol.ELW), ("water world", OutputSymbol.WW), ("ammonia world", OutputSymbol.AW),
            ("water giant", OutputSymbol.WG), ("helium rich", OutputSymbol.HRGG), ("helium", OutputSymbol.HGG),
            ("water based life", OutputSymbol.GGWL), ("ammonia based life", OutputSymbol.GGAL),
            ("class i gas", OutputSymbol.GG1), ("class ii gas", OutputSymbol.GG2), ("class iii gas", OutputSymbol.GG3),
            ("class iv gas", OutputSymbol.GG4), ("class v gas", OutputSymbol.GG5), ("rocky ice", OutputSymbol.RIB),
            ("icy", OutputSymbol.ICY), ("rocky", OutputSymbol.ROCKY), ("metal-rich", OutputSymbol.MR), ("high metal", OutputSymbol.HMC),
        };

        /// <summary>
        /// Per UIFilter: its button's symbol, and the symbol while it is the chosen filter.
        /// </summary>
        private static readonly OutputSymbol[,] FilterSymbols =
        {
            { OutputSymbol.FilterDefault, OutputSymbol.FilterDefaultSelected },
            { OutputSymbol.FilterMapped, OutputSymbol.FilterMappedSelected },
            { OutputSymbol.FilterAll, OutputSymbol.FilterAllSelected },
        };

        /// <summary>
        /// The first three keys are UIFilter names, so BuildPage and HandleUri parse them as
        /// filters, and FilterSymbols is indexed by the filter's integer value. "Popout" does not
        /// parse as a filter and gets the popout button.
        /// </summary>
        private static readonly List<UIButton> Buttons = new List<UIButton>
        {
            new UIButton { Key = nameof(UIFilter.Default), Tooltip = "Listed bodies" },
            new UIButton { Key = nameof(UIFilter.MappingOnly), Tooltip = "Bodies worth mapping" },
            new UIButton { Key = nameof(UIFilter.All), Tooltip = "All scanned bodies" },
            new UIButton { Key = "Popout", Tooltip = "Pop out" },
        };

        private readonly Evaluator worker;
        private readonly IObservatoryCore core;
        private readonly Logger logger;
        private readonly UIAlert alerts = new UIAlert();
        /// <summary>
        /// The systems last passed to Draw; Redraw and BuildPage draw from it.
        /// </summary>
        private List<(EDSystem System, List<OutputLine> Lines)> shown = new List<(EDSystem, List<OutputLine>)>();
        /// <summary>
        /// Built by InitialiseThemeStorage and put into each page's style element.
        /// </summary>
        private string css = "";
        /// <summary>
        /// The row id of the last row of the first shown system, or null; each view scrolls there
        /// when its document finishes loading.
        /// </summary>
        private string newestLineId;
        /// <summary>
        /// Null until the popout is first opened. After it closes the form may be disposed, which
        /// every use checks with IsDisposed.
        /// </summary>
        private FormPopout popout;
        private PluginWebBrowser popoutView;
        /// <summary>
        /// Defaults until OpenPopout reads the file; its HideButtons decides whether the popout
        /// page has a toolbar.
        /// </summary>
        private PopoutSettings popoutSettings = new PopoutSettings();

        /// <summary>
        /// Set by the constructor, so it refers to the last instance built.
        /// </summary>
        public static UIHandler CurrentInstance { get; private set; }

        public DPanel Panel { get; } = new DPanel { Dock = DockStyle.Fill };

        public PluginWebBrowser View { get; }

        /// <summary>
        /// Changed only by HandleUri; Evaluator.UpdateUI reads it to pick the rows.
        /// </summary>
        public UIFilter Filter { get; private set; } = UIFilter.Default;

        /// <summary>
        /// The page last drawn in the view.
        /// </summary>
        public string PageText { get; private set; } = "";

        public UIHandler(Evaluator theWorker, IObservatoryCore theCore, Logger theLogger)
        {
            worker = theWorker;
            core = theCore;
            logger = theLogger;
            CurrentInstance = this;
            View = NewView();
            View.SetPanel(Panel);
            // InitialiseThemeStorage gets false, so nothing is drawn until Draw or AddAlert is
            // called.
            alerts.ImportFromText(Utils.ReadResource("alerts.txt"));
            InitialiseThemeStorage(false);
        }

        /// <summary>
        /// Used for both the main view and the popout view, so each gets the link handler, the
        /// scroll to the newest row and the zoom. The zoom is applied only on Windows and only when
        /// it is not 100.
        /// </summary>
        private PluginWebBrowser NewView()
        {
            var view = new PluginWebBrowser(logger);
            view.AddSchemeHandler(Scheme, HandleUri);
            view.DocumentCompleted += (sender, e) => { if (newestLineId != null) view.ScrollToLine(newestLineId); };
            int zoom = ((IUISettings)EvalSettings).ZoomLevel;
            if (zoom != 100 && IsWindows)
                view.ApplyZoom(zoom);
            return view;
        }

        private static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>
        /// Loads the chosen theme, with the custom colours when they are on, and builds the CSS.
        /// </summary>
        public void InitialiseThemeStorage(bool redraw)
        {
            // ThemeMode 1 applies the custom colours file from the storage folder if it exists.
            // The evaluator.css template gets --BUTTONSIZE replaced, then the style CSS and the
            // symbol CSS are joined. A true argument applies the new CSS at once.
            BaseThemeSettings themeSettings = EvalSettings.ThemeSettings;
            Theme theme = Theme.Load(Utils.ReadResource(themeSettings.ThemeFileName[themeSettings.ThemeIndex]));
            string customColours = Path.Combine(core.PluginStorageFolder, themeSettings.CustomColoursFilename);
            if (themeSettings.ThemeMode == 1 && File.Exists(customColours))
                theme.OverrideColors(File.ReadAllText(customColours));
            string template = theme.substituteKeys(Utils.ReadResource("evaluator.css"),
                new Dictionary<string, string> { { "--BUTTONSIZE", EvalSettings.ButtonSizeValue.ToString() } });
            css = theme.generateStyleCSS(core.PluginStorageFolder, template)
                + theme.generateSymbolCSS(core.PluginStorageFolder, Utils.ReadResource("symbols.css"), core.PluginStorageFolder);
            if (redraw)
                Redraw();
        }

        public void AddAlert(UIAlertType alert)
        {
            // Locked because alerts also arrive from the version check task while Redraw reads and
            // prunes the set.
            lock (alerts)
                alerts.Alerts.Add(alert);
            Redraw();
        }

        public void Draw(List<(EDSystem System, List<OutputLine> Lines)> systems)
        {
            // The list is kept as given, not copied.
            shown = systems;
            Redraw();
        }

        private void Redraw()
        {
            string popoutPage = null;
            // BuildPage marks each alert that is not persistent for removal, and the removal
            // happens after both builds. Such an alert therefore appears in one main page and its
            // popout page, and is gone at the next Redraw.
            lock (alerts)
            {
                PageText = BuildPage(true);
                if (popout != null && !popout.IsDisposed)
                    popoutPage = popoutSettings.HideButtons ? BuildPage(false) : PageText;
                alerts.Alerts.ExceptWith(alerts.ToRemove);
                alerts.ToRemove.Clear();
            }
            // With no shown systems, FirstOrDefault gives a default tuple whose Lines is null, so
            // newestLineId becomes null and no scroll happens.
            OutputLine newest = shown.FirstOrDefault().Lines?.LastOrDefault();
            newestLineId = newest == null ? null : LineId(newest);
            string page = PageText;
            // The pages are captured in locals and set on the host's UI thread.
            core.ExecuteOnUIThread(() =>
            {
                View.SetDocument(page);
                if (popoutPage != null)
                    popoutView.SetDocument(popoutPage);
            });
        }

        /// <summary>
        /// Called only from Redraw, inside the alerts lock, which covers the ToRemove additions
        /// below.
        /// </summary>
        private string BuildPage(bool withToolbar)
        {
            var html = new StringBuilder("<!DOCTYPE html><html><head><meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge\"><meta charset=\"utf-8\"><style>")
                .Append(css).Append("</style></head><body>");
            if (withToolbar)
            {
                html.Append("<div class=\"toolbar\">");
                foreach (UIButton button in Buttons)
                {
                    // A filter button shows its selected symbol while it is the current Filter.
                    // The Popout button gets the class "popout" and is the only button with text.
                    string symbol = Enum.TryParse(button.Key, out UIFilter filter) ? FilterSymbols[(int)filter, filter == Filter ? 1 : 0].ToString() : "popout";
                    html.Append($"<a class=\"button {symbol}\" href=\"{Scheme}://{button.Key}\" title=\"{button.Tooltip}\">{(symbol == "popout" ? button.Key : "")}</a>");
                }
                html.Append("</div>");
            }
            foreach (UIAlertType alert in alerts.Alerts)
            {
                html.Append($"<div class=\"alert\"><span class=\"symbol {alerts.GetClassification(alert)}\"></span>{Encode(alerts.GetDescription(alert))}</div>");
                if (!alerts.IsPersistent(alert))
                    alerts.ToRemove.Add(alert);
            }
            string expand = EvalSettings.ExpandOutput ? " expand" : "";
            foreach (var (system, lines) in shown)
            {
                OutputSymbol scanned = system.FullyScannedBonus > 0 ? OutputSymbol.BodiesAllScanned : OutputSymbol.BodiesNotAllScanned;
                // The title spans five columns and the two totals fill the last two, matching the
                // seven header cells.
                html.Append($"<table class=\"system{expand}\"><tr class=\"title\"><td colspan=\"5\"><span class=\"symbol {scanned}\"></span>{Encode(system.Name)}</td>")
                    .Append($"<td>{system.TotalValue:N0}</td><td>{system.PotentialMaxValue:N0}</td></tr>");
                if (EvalSettings.ShowHeaders)
                    html.Append("<tr class=\"header\"><th></th><th>Body</th><th>Type</th><th>Distance (Ls)</th><th>Gravity (g)</th><th>Value</th><th>Max Value</th></tr>");
                int row = 0;
                foreach (OutputLine line in lines)
                {
                    // Rows alternate row1 and row2, starting with row1. A body worth mapping and
                    // not yet mapped also gets the class worth.
                    html.Append($"<tr id=\"{LineId(line)}\" class=\"row{1 + row++ % 2}{(line.Map && !line.Done ? " worth" : "")}\"><td>")
                        .Append(string.Concat(Symbols(line, system.Bodies[line.BodyID]).Select(symbol => $"<span class=\"symbol {symbol}\"></span>")))
                        .Append($"</td><td>{Encode(line.Body)}</td><td>{Encode(line.Type)}</td><td>{line.Distance:N0}</td>")
                        .Append($"<td>{(line.IsLandable ? line.Gravity.ToString("0.00") : "")}</td><td>{line.CurrentValue:N0}</td><td>{line.PotentialMaxValue:N0}</td></tr>");
                }
                html.Append("</table>");
            }
            return html.Append("</body></html>").ToString();
        }

        /// <summary>
        /// The type symbol comes from the first TypeSymbols part found in the lower-case type, so
        /// longer parts must stand before shorter ones they contain: "rocky ice world" gives RIB
        /// rather than ROCKY, and "helium rich gas giant" gives HRGG rather than HGG. A miss gives
        /// the default tuple with a null Part, so no type symbol is yielded; stars use an empty
        /// Part so that STAR is yielded.
        /// </summary>
        private static IEnumerable<OutputSymbol> Symbols(OutputLine line, Body body)
        {
            string type = (line.Type ?? "").ToLower();
            var typeSymbol = line.IsStar ? (Part: "", Symbol: OutputSymbol.STAR) : TypeSymbols.FirstOrDefault(part => type.Contains(part.Part));
            if (typeSymbol.Part != null)
                yield return typeSymbol.Symbol;
            // Exactly one of Mapped, WorthMapping and NotWorthMapping is yielded, with Mapped
            // taking precedence.
            yield return line.Done ? OutputSymbol.Mapped : line.Map ? OutputSymbol.WorthMapping : OutputSymbol.NotWorthMapping;
            if (line.IsNextToVisit) yield return OutputSymbol.NextBody;
            if (line.Terraformable) yield return OutputSymbol.Terraformable;
            if (line.Extra.IsHighValue) yield return OutputSymbol.IsHighValue;
            if (line.IsLandable) yield return OutputSymbol.IsLandable;
            if (line.Extra.BioCount > 0) yield return OutputSymbol.HasBiologicals;
            if (body.HasVolcanism) yield return OutputSymbol.HasVolcanism;
            if (line.WasDiscovered) yield return OutputSymbol.WasDiscovered;
            if (line.WasMapped) yield return OutputSymbol.WasMapped;
            if (line.WasFootfalled) yield return OutputSymbol.WasFootfalled;
            if (line.Extra.BioInsightsHighValue) yield return OutputSymbol.BioInsightsHighValue;
            if (line.Extra.BioInsightsPersonalCodex) yield return OutputSymbol.BioInsightsPersonalCodex;
            if (line.Extra.BioInsightsGalacticCodex) yield return OutputSymbol.BioInsightsGalacticCodex;
            if (line.Extra.BioInsightsMarked) yield return OutputSymbol.BioInsightsMarked;
            if (line.Extra.PluginWorthVisiting) yield return OutputSymbol.PluginWorthVisiting;
        }

        /// <summary>
        /// For example, system address 123 and body 5 give r123_5. The id is unique per system and
        /// body and serves both as the row id and as the scroll target.
        /// </summary>
        private static string LineId(OutputLine line) => $"r{line.ID64}_{line.BodyID}";

        /// <summary>
        /// Names, types and alert texts are escaped with it before they go into the page.
        /// </summary>
        private static string Encode(string text) => WebUtility.HtmlEncode(text);

        /// <summary>
        /// The toolbar's links: a filter button sets the filter, Popout opens the popout.
        /// </summary>
        private bool HandleUri(Uri uri)
        {
            // Parsed ignoring case. Any other host except "popout" does nothing, and every link
            // returns true.
            if (Enum.TryParse(uri.Host, true, out UIFilter chosen))
            {
                Filter = chosen;
                // UpdateUI rebuilds the rows under the new filter and passes them back through
                // Draw.
                worker.UpdateUI();
            }
            else if (uri.Host == "popout")
            {
                OpenPopout();
            }
            return true;
        }

        public void OpenPopout()
        {
            // An open popout is only shown again. Otherwise the saved settings are read, or the
            // defaults are used: 700 by 400 at 100, 100 with a title bar.
            if (popout != null && !popout.IsDisposed)
            {
                popout.SetVisibility(true);
                return;
            }
            string file = Path.Combine(core.PluginStorageFolder, PopoutSettingsFile);
            popoutSettings = File.Exists(file) ? JsonSerializer.Deserialize<PopoutSettings>(File.ReadAllText(file))
                : new PopoutSettings { Location = new Point(100, 100), Size = new Size(700, 400), ShowTitleBar = true };
            popout = new FormPopout("Evaluator", EvalSettings.PopoutOpacity) { StartPosition = FormStartPosition.Manual };
            popout.Location = popoutSettings.Location;
            popout.Size = popoutSettings.Size;
            popout.OnTop = popoutSettings.IsOnTop;
            if (!popoutSettings.ShowTitleBar)
                popout.ToggleTitle();
            popoutView = NewView();
            popoutView.SetPanel(popout.Panel);
            // The menu options are added only on Windows.
            if (IsWindows)
            {
                popout.AddMenuOption("Always on top", popout.ToggleOnTop);
                popout.AddMenuOption("Show title bar", popout.ToggleTitle);
                popout.AddMenuOption("Hide buttons", ToggleButtons);
            }
            // On closing, the window's position, size, on-top and title-bar state are written to
            // the settings file, together with HideButtons.
            popout.FormClosing += (sender, e) =>
            {
                popoutSettings.Location = popout.Location;
                popoutSettings.Size = popout.Size;
                popoutSettings.IsOnTop = popout.OnTop;
                popoutSettings.ShowTitleBar = popout.ShowTitleBar;
                File.WriteAllText(file, JsonSerializer.Serialize(popoutSettings));
            };
            popout.SetVisibility(true);
            // Redraw gives the new popout view its first page.
            Redraw();
        }

        private bool ToggleButtons()
        {
            // Saved with the other popout settings when the popout closes.
            popoutSettings.HideButtons = !popoutSettings.HideButtons;
            Redraw();
            return true;
        }

        /// <summary>
        /// Shows the popout on the game screens that the Popout settings choose.
        /// </summary>
        public void SetPopoutFocus(int guiFocus)
        {
            if (popout == null || popout.IsDisposed)
                return;
            // PopoutAlwaysShow wins. Otherwise each listed focus value has its own setting and
            // unlisted values hide the popout: focus 7 shows it only with PopoutShowSysMap on, and
            // focus 3 never shows it.
            bool show = EvalSettings.PopoutAlwaysShow || guiFocus switch
            {
                0 => EvalSettings.PopoutShowNoFocus,
                1 => EvalSettings.PopoutShowRightPanel,
                2 => EvalSettings.PopoutShowLeftPanel,
                4 => EvalSettings.PopoutShowRolePanel,
                7 => EvalSettings.PopoutShowSysMap,
                9 => EvalSettings.PopoutShowFSSMode,
                10 => EvalSettings.PopoutShowDSSMode,
                _ => false,
            };
            // The visibility is set through the host's UI thread call.
            core.ExecuteOnUIThread(() => popout.SetVisibility(show));
        }
    }
}
