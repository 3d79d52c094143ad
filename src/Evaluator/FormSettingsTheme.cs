/*
 * Builds a colour-theme dialog that puts one swatch and caption in a two-column grid for each
 * element found in the bundled default theme. Each swatch shows the saved custom colour, or else
 * the default colour. The themeColors dictionary is shared state: Initialise loads it from the
 * file at BasicThemeLocation, a double-click on a swatch edits one entry, Save writes it back and
 * Reset empties it. ApplyThemeing must run after Initialise, because it walks the swatch list
 * Initialise builds and is what gives the swatches their colours.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using GALDERO.Observatory;
using Observatory.Framework.Interfaces;

namespace Evaluator
{
    public partial class FormSettingsTheme : System.Windows.Forms.Form
    {
        private EvaluatorSettings settings;
        private GALDERO.Observatory.Logger logger;
        /// <summary>
        /// Swatch labels in grid order, each named "c" plus its element key; SetColor and
        /// colour_DoubleClick strip that first character to recover the key.
        /// </summary>
        List<System.Windows.Forms.Label> clabels;
        private Theme defaultTheme;
        /// <summary>
        /// Holds only colours the user has chosen or saved; any element missing here falls back to
        /// defaultTheme.
        /// </summary>
        private Dictionary<string, ThemeColor> themeColors;
        /// <summary>
        /// The order sets each element's grid position; an entry absent from the default theme gets
        /// no swatch and takes no grid cell.
        /// </summary>
        List<string> elements = new List<string>() { "DefaultBackground", "DefaultText", "HeaderBackground", "HeaderText", "TitleBackground", "TitleText", "Row1Background", "Row2Background", "WorthMappingText", "LinkText", "Border", "Filter", "FilterSelected", "HighlightBackground" };

        public FormSettingsTheme(EvaluatorSettings theSettings, Logger theLogger)
        {
            this.settings = theSettings;
            this.logger = theLogger;
            InitializeComponent();
            Initialise();
        }

        private void Initialise()
        {
            Text = "Evaluator - Theming";

            JsonSerializerOptions serializeOptions = new JsonSerializerOptions() { Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } };
            // The enum converter lets enum values in the bundled JSON be read as names rather than
            // numbers.
            defaultTheme = JsonSerializer.Deserialize<Theme>(Utils.ReadResource("theme.json"), serializeOptions);
            themeColors = new Dictionary<string, GALDERO.Observatory.ThemeColor>();

            // A saved file replaces the empty dictionary outright; with no file, every swatch
            // shows its default colour.
            if (System.IO.File.Exists(settings.BasicThemeLocation)) { themeColors = JsonSerializer.Deserialize<Dictionary<string, ThemeColor>>(System.IO.File.ReadAllText(settings.BasicThemeLocation), serializeOptions); }

            int x = 0;
            int size = 32;
            int gap = 2;
            int xpitch = 250;
            int labelWidth = 200;
            int off = 6;
            int yoff = 12 + (int)this.gboxBasic.Font.Size;
            clabels = [];
            // x counts the swatches placed so far: x % 2 picks the column and x / 2 the row. For
            // example, x = 5 gives column 1 at 6 + 250 = 256 and row 2 at yoff + 2 * 36.
            foreach (string e in elements)
            {
                if (defaultTheme.Colors.ContainsKey(e))
                {
                    // The swatch starts with no colour; its BackColor is set later by SetColor.
                    System.Windows.Forms.Label clbl = new()
                    {
                        Text = "",
                        Name = "c" + e,
                        Parent = gboxBasic,
                        Location = new System.Drawing.Point(off + (x % 2) * xpitch, yoff + (x / 2) * (size + gap + gap)),
                        BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle,
                        AutoSize = false,
                        Size = new System.Drawing.Size(size, size),
                        Padding = new System.Windows.Forms.Padding(gap, gap, gap, gap),
                    };
                    clbl.DoubleClick += new EventHandler(colour_DoubleClick);
                    this.gboxBasic.Controls.Add(clbl);
                    clabels.Add(clbl);

                    System.Windows.Forms.Label lbl = new()
                    {
                        Text = e,
                        Name = "l" + e,
                        Parent = gboxBasic,
                        Location = new System.Drawing.Point(clbl.Location.X + size + gap, clbl.Location.Y),
                        BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle,
                        AutoSize = false,
                        Size = new System.Drawing.Size(labelWidth, size),
                        TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                        Padding = new System.Windows.Forms.Padding(gap, gap, gap, gap),
                    };
                    this.gboxBasic.Controls.Add(lbl);
                    x++;
                }
            }

            // The gap between the client area's screen top and the form's top is the title bar and
            // border, which Height includes and ClientRectangle does not.
            System.Drawing.Rectangle rc = this.RectangleToScreen(this.ClientRectangle);
            int titleHeight = rc.Top - this.Top;

            // (x + 2) / 2 rows of 36 pixels: with 14 swatches this gives 8 rows, one spare below
            // the 7 in use; with 13 swatches it gives exactly 7.
            gboxBasic.Height = yoff + ((x + 2) / 2) * (size + gap + gap) + off - 2;
            // The buttons sit 6 pixels below the resized box, so they move with the number of
            // swatches.
            btnSave.Location = new System.Drawing.Point(btnSave.Location.X, this.gboxBasic.Height + this.gboxBasic.Location.Y + 6);
            btnReset.Location = new System.Drawing.Point(btnReset.Location.X, this.gboxBasic.Height + this.gboxBasic.Location.Y + 6);
            this.Height = this.btnSave.Location.Y + this.btnSave.Height + titleHeight + 6 + 12;

            // With Advanced disabled, a stored ThemeMode of 2 falls through to the default branch.
            this.rbAdvanced.Enabled = false;
            // Only rbDefault is wired to rb_CheckedChanged, so checking it hides the basic box and
            // Reset, while the designer leaves them visible for the basic case.
            if (settings.ThemeMode == 1)
            {
                rbBasic.Checked = true;
            }
            else if ((settings.ThemeMode == 2) && (rbAdvanced.Enabled))
            {
                rbAdvanced.Checked = true;
            }
            else
            {
                rbDefault.Checked = true;
            }

        }

        private void FormSettingsTheme_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The dialog opens preset to the swatch's current colour; on OK the swatch and themeColors
        /// both change, but nothing reaches disk until Save.
        /// </summary>
        private void colour_DoubleClick(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Label lbl = (System.Windows.Forms.Label)sender;
            string key = lbl.Name.Substring(1);
            this.colorDialog1.Color = lbl.BackColor;
            if (colorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                lbl.BackColor = colorDialog1.Color;
                // Only R, G and B are stored, so any alpha from the dialog is dropped.
                if (themeColors.ContainsKey(key)) { themeColors[key] = new ThemeColor(lbl.BackColor.R, lbl.BackColor.G, lbl.BackColor.B); }
                else { themeColors.Add(key, new ThemeColor(lbl.BackColor.R, lbl.BackColor.G, lbl.BackColor.B)); }
            }
        }

        /// <summary>
        /// A null core, as Reset passes, skips registration and only recolours. Each swatch is
        /// unregistered from core before SetColor colours it.
        /// </summary>
        public void ApplyThemeing(IObservatoryCore core)
        {
            core?.RegisterControl(this);
            var customColours = new System.Collections.Generic.HashSet<int>();
            foreach (System.Windows.Forms.Label clbl in clabels)
            {
                core?.UnregisterControl(clbl);
                SetColor(clbl, customColours);
            }
            // The HashSet removes duplicates, so swatches sharing a colour fill one custom slot in
            // the colour dialog.
            colorDialog1.CustomColors = [.. customColours];
        }

        private void SetColor(System.Windows.Forms.Label lbl, System.Collections.Generic.HashSet<int> tc)
        {
            string key = lbl.Name.Substring(1);
            // Precedence is saved colour, then default colour, then magenta for a key in neither.
            if (themeColors.ContainsKey(key)) { lbl.BackColor = System.Drawing.Color.FromArgb(themeColors[key].R, themeColors[key].G, themeColors[key].B); }
            else if (defaultTheme.Colors.ContainsKey(key)) { lbl.BackColor = System.Drawing.Color.FromArgb(defaultTheme.Colors[key].R, defaultTheme.Colors[key].G, defaultTheme.Colors[key].B); }
            else { lbl.BackColor = System.Drawing.Color.Magenta; }
            // ToOle gives the 0x00BBGGRR integer form that ColorDialog.CustomColors uses.
            tc?.Add(System.Drawing.ColorTranslator.ToOle(lbl.BackColor));
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Only basic mode writes the file; the other modes leave any saved colours on disk
            // untouched.
            if (rbBasic.Checked)
            {
                try
                {
                    var options = new JsonSerializerOptions { WriteIndented = true };
                    string jsonString = JsonSerializer.Serialize(themeColors, options);
                    System.IO.File.WriteAllText(settings.BasicThemeLocation, jsonString);
                }
                catch (Exception ex)
                {
                    logger.WriteException("ThemeSave", ex);
                    System.Windows.Forms.MessageBox.Show("Error: " + ex.Message, "An error occurred", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    this.Close();
                    return;
                }
            }
            // Mode codes are 0 for default, 1 for basic and 2 for advanced.
            settings.ThemeMode = rbDefault.Checked ? 0 : rbBasic.Checked ? 1 : 2;
            UIHandler.CurrentInstance.InitialiseThemeStorage(true);
            Close();
        }

        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            gboxBasic.Visible = rbBasic.Checked;
            gboxBasic.Enabled = rbBasic.Checked;
            btnReset.Visible = rbBasic.Checked;
            btnReset.Enabled = rbBasic.Checked;
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            try
            {
                // Any earlier backup is deleted first, because Copy fails when the target exists;
                // copying before deleting keeps the original if the copy throws.
                if (System.IO.File.Exists(settings.BasicThemeLocation))
                {
                    if (System.IO.File.Exists(settings.BasicThemeLocation + ".old"))
                    {
                        System.IO.File.Delete(settings.BasicThemeLocation + ".old");
                    }
                    System.IO.File.Copy(settings.BasicThemeLocation, settings.BasicThemeLocation + ".old");
                    System.IO.File.Delete(settings.BasicThemeLocation);

                }
            }
            catch (Exception ex)
            {
                logger.WriteException("[ThemeReset]", ex);
                System.Windows.Forms.MessageBox.Show("Error: " + ex.Message, "An error occurred", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            // The in-memory reset happens even if the file step failed, so the swatches show
            // defaults while the old file may remain.
            themeColors.Clear();
            this.ApplyThemeing(null);
        }
    }
}
