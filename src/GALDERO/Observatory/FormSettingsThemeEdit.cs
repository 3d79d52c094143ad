/*
 * Lets the user override individual colours of a plugin theme in a WinForms dialog. A base theme
 * is read from an embedded resource, and saved overrides are read from a JSON file in the plugin
 * storage folder. One swatch and one name label are built for each base colour, two per row.
 * Double-clicking a swatch records a picked colour in the override dictionary, and ApplyThemeing
 * paints every swatch from the overrides first and the base theme second. Save writes the
 * overrides to disk, Reset backs up and deletes the file, and both Apply and Reset then call the
 * delegate holder.
 */
using Observatory.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Forms;

namespace GALDERO.Observatory
{
    public class FormSettingsThemeEdit : Form
    {
        #region Variables

        private BaseThemeSettings settings;
        private Logger logger;

        /// <summary>
        /// Base theme loaded from a resource; its colour keys decide which swatches exist and
        /// supply colours that have no override.
        /// </summary>
        private Theme defaultTheme;
        /// <summary>
        /// User overrides keyed by colour name; changes stay in memory until Save writes them to
        /// customthemecolours.
        /// </summary>
        private Dictionary<string, ThemeColor> themeColors;

        /// <summary>
        /// Only the swatch labels, not the name labels, so ApplyThemeing repaints just these.
        /// </summary>
        private List<Label> clabels;

        /// <summary>
        /// CallDelegate is invoked after Apply and Reset so the owner can react to new colours.
        /// </summary>
        private UsesDelegates dele;

        private IObservatoryCore core;

        // Theme Customization
        private string customthemecolours;

        private string pluginName;

        private IContainer components;

        #endregion Variables

        public delegate void MyMethodDelegate();

        #region Constructor

        /// <summary>
        /// InitializeComponent must run before Initialise, which reads gboxBasic's font and
        /// repositions the buttons.
        /// </summary>
        public FormSettingsThemeEdit(BaseThemeSettings theSettings, Logger theLogger, UsesDelegates theDele, IObservatoryCore theCore, string thePluginName)
        {
            settings = theSettings;
            logger = theLogger;
            dele = theDele;
            core = theCore;
            pluginName = thePluginName;

            InitializeComponent();
            Initialise();
        }

        private void Initialise()
        {
            this.Text = pluginName + " Theme Editor";

            // Load the selected theme, falling back to pale_blue_orange
            if (settings.ThemeIndex < settings.ThemeFileName.Count)
            {
                // The index is checked only against the list length; an index at or past the end
                // selects the fallback resource.
                defaultTheme = Theme.Load(Utils.ReadResourceNew(settings.ThemeFileName[settings.ThemeIndex]));
            }
            else
            {
                defaultTheme = Theme.Load(Utils.ReadResourceNew("pale_blue_orange.json"));
            }

            var options = new JsonSerializerOptions();
            // The converter lets enum-typed members be read from their names in the JSON.
            options.Converters.Add(new JsonStringEnumConverter());

            themeColors = new Dictionary<string, ThemeColor>();

            try
            {
                customthemecolours = Path.Combine(core.PluginStorageFolder, settings.CustomColoursFilename);
                if (File.Exists(customthemecolours))
                {
                    themeColors = JsonSerializer.Deserialize<Dictionary<string, ThemeColor>>(File.ReadAllText(customthemecolours), options);
                }
            }
            catch (Exception e)
            {
                logger.WriteException("Could not deserialize custom theme colours.", e);
                // Any failure, such as bad JSON or a storage folder error, leaves the overrides
                // empty so the form still opens with base colours.
                themeColors = new Dictionary<string, ThemeColor>();
            }

            int swidth = 32;
            int sheight = 32;
            int sy = 2;
            int sx = 6;
            int basey = 250;
            int lwidth = 200;
            // Top of the first row, kept below the group box caption; with a font size of 9 it is
            // 21.
            int basec = 12 + (int)gboxBasic.Font.Size;
            int counter = 0;

            Label label;

            clabels = new List<Label>();

            foreach (string s in defaultTheme.Colors.Keys)
            {
                label = new Label();
                label.Text = "";
                // The one-character prefix is stripped with Substring(1) in SetColor and
                // colour_DoubleClick to recover the colour key.
                label.Name = "l" + s;
                label.Parent = gboxBasic;
                // counter % 2 picks the column and counter / 2 the row, with rows 36 px apart;
                // counter 3 gives x = 6 + 250 = 256 and y = basec + 36.
                label.Location = new Point(sx + counter % 2 * basey, basec + counter / 2 * (sheight + sy + sy));
                label.BorderStyle = BorderStyle.FixedSingle;
                label.AutoSize = false;
                label.Size = new Size(swidth, sheight);
                label.Padding = new Padding(sy, sy, sy, sy);

                label.DoubleClick += colour_DoubleClick;

                gboxBasic.Controls.Add(label);

                Label textLabel = new Label();
                textLabel.Text = s;
                textLabel.Name = "m_" + s;
                textLabel.Parent = gboxBasic;
                textLabel.Location = new Point(label.Location.X + swidth + sy, label.Location.Y);
                textLabel.BorderStyle = BorderStyle.FixedSingle;
                textLabel.AutoSize = false;
                textLabel.Size = new Size(lwidth, sheight);
                textLabel.TextAlign = ContentAlignment.MiddleLeft;
                textLabel.Padding = new Padding(sy, sy, sy, sy);

                gboxBasic.Controls.Add(textLabel);

                clabels.Add(label);

                counter++;

            }

            Rectangle displayrectangle = this.RectangleToScreen(this.ClientRectangle);
            // Height of the title bar and top border, found by comparing the client area's screen
            // top with the window's top.
            int titleheight = displayrectangle.Top - this.Top;
            //sets gboxbasic height to the proper value to fit labels
            gboxBasic.Height = basec + (counter + 2) / 2 * (sheight + sy + sy) + 6 - 2;
            // The group box height above covers (counter + 2) / 2 rows, so 10 colours give 6 rows
            // of 36 px, and the three buttons sit 6 px below it.
            btnSave.Location = new Point(btnSave.Location.X, gboxBasic.Height + gboxBasic.Location.Y + 6);
            btnReset.Location = new Point(btnReset.Location.X, gboxBasic.Height + gboxBasic.Location.Y + 6);
            btnApply.Location = new Point(btnApply.Location.X, gboxBasic.Height + gboxBasic.Location.Y + 6);
            // Form Height includes the non-client area, so the title height is added to the
            // buttons' bottom edge.
            this.Height = btnSave.Location.Y + btnSave.Height + titleheight + 6 + 12; // yuck, hacky af

        }

        /// <summary>
        /// Wired to Load but empty; all setup happens in the constructor.
        /// </summary>
        private void FormSettingsTheme_Load(object sender, EventArgs e)
        {
        }

        #endregion Constructor

        #region Events

        /// <summary>
        /// Cancelling the picker leaves both the swatch and the overrides unchanged; a confirmed
        /// pick is stored as RGB only, dropping alpha.
        /// </summary>
        private void colour_DoubleClick(object sender, EventArgs e)
        {
            Label label = (Label)sender;
            string themecolor;

            themecolor = label.Name.Substring(1);

            colorDialog1.Color = label.BackColor;
            if (colorDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            label.BackColor = colorDialog1.Color;

            if (themeColors.ContainsKey(themecolor))
            {
                themeColors[themecolor] = new ThemeColor(label.BackColor.R, label.BackColor.G, label.BackColor.B);
            }
            else
            {
                themeColors.Add(themecolor, new ThemeColor(label.BackColor.R, label.BackColor.G, label.BackColor.B));
            }
        }

        /// <summary>
        /// With a non-null core the form is registered first, and then each swatch is unregistered
        /// from the core. Reset passes null so the swatches are only repainted.
        /// </summary>
        public void ApplyThemeing(IObservatoryCore core)
        {
            if (core != null)
            {
                core.RegisterControl(this);
            }

            HashSet<int> tc = new HashSet<int>();
            foreach (Label label in clabels)
            {
                SetColor(label, tc);

                if (core != null)
                {
                    core.UnregisterControl(label);
                }
            }
            // Distinct swatch colours become the picker's custom palette; the HashSet drops
            // duplicates.
            colorDialog1.CustomColors = tc.ToArray();
        }

        /// <summary>
        /// Precedence is override, then base theme, then magenta.
        /// </summary>
        private void SetColor(Label lbl, HashSet<int> tc)
        {
            string n = lbl.Name.Substring(1);
            if (themeColors.ContainsKey(n))
            {
                lbl.BackColor = Color.FromArgb(themeColors[n].R, themeColors[n].G, themeColors[n].B);
            }
            else if (defaultTheme.Colors.ContainsKey(n))
            {
                lbl.BackColor = Color.FromArgb(defaultTheme.Colors[n].R, defaultTheme.Colors[n].G, defaultTheme.Colors[n].B);
            }
            else
            {
                lbl.BackColor = Color.Magenta;
            }

            if (tc != null)
            {
                // ColorTranslator.ToOle gives the integer colour form that
                // ColorDialog.CustomColors holds.
                tc.Add(ColorTranslator.ToOle(lbl.BackColor));
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Save();

            this.Close();
        }

        /// <summary>
        /// On success the form stays open, so Apply can reuse this. On failure the error is logged
        /// and shown, and the form closes.
        /// </summary>
        public void Save()
        {
            // Save theme colours
            try
            {
                var options = new JsonSerializerOptions();
                options.WriteIndented = true;
                string dtconfigs = JsonSerializer.Serialize(themeColors, options);
                File.WriteAllText(customthemecolours, dtconfigs);
            }
            catch (Exception ex)
            {
                logger.WriteException("Could not save plugin configs.", ex);
                MessageBox.Show("Unable to save plugin configuration. Shit broke.\r\n\r\nError: " + ex.Message, ":(", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }

        }

        /// <summary>
        /// Keeps one backup generation; File.Copy will not overwrite, so an older .backup.1 is
        /// deleted first.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            // Delete custom theme colours
            try
            {
                if (File.Exists(customthemecolours))
                {
                    //Save a backup of the current theme colours
                    if (File.Exists(customthemecolours + ".backup.1"))
                    {
                        File.Delete(customthemecolours + ".backup.1");
                    }
                    File.Copy(customthemecolours, customthemecolours + ".backup.1");

                    //Delete current theme colours
                    File.Delete(customthemecolours);
                }
            }
            catch (Exception ex)
            {
                logger.WriteException("Could not reset to default.", ex);
                MessageBox.Show("Unable to reset configuration. Shit broke.\r\n\r\nError: " + ex.Message, ":(", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs even if the file step failed, so the overrides in memory are cleared and the
            // swatches fall back to base colours.
            themeColors.Clear();
            ApplyThemeing(null);
            dele.CallDelegate();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            Save();
            dele.CallDelegate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; Initialise later replaces the group box height, the button Y positions
        /// and the form height.
        /// </summary>
        private void InitializeComponent()
        {
            this.gboxBasic = new GroupBox();
            this.btnReset = new Button();
            this.btnApply = new Button();
            this.btnSave = new Button();
            this.colorDialog1 = new ColorDialog();
            this.SuspendLayout();
            // 
            // gboxBasic
            // 
            this.gboxBasic.Location = new Point(12, 12);
            this.gboxBasic.Name = "gboxBasic";
            this.gboxBasic.Size = new Size(511, 301);
            this.gboxBasic.TabIndex = 1;
            this.gboxBasic.TabStop = false;
            this.gboxBasic.Text = "Basic Colouring";
            // 
            // btnReset
            // 
            this.btnReset.Location = new Point(266, 319);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new Size(82, 31);
            this.btnReset.TabIndex = 0;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new EventHandler(this.btnReset_Click);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnApply.Location = new Point(354, 319);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new Size(82, 31);
            this.btnApply.TabIndex = 3;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new EventHandler(this.btnApply_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSave.Location = new Point(442, 319);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(82, 31);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // colorDialog1
            // 
            this.colorDialog1.AnyColor = true;
            this.colorDialog1.FullOpen = true;
            this.colorDialog1.SolidColorOnly = true;
            // 
            // FormSettingsTheme
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(536, 358);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.gboxBasic);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettingsTheme";
            this.Text = "Theme";
            this.Load += new EventHandler(this.FormSettingsTheme_Load);
            this.ResumeLayout(false);
        }

        private GroupBox gboxBasic;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnApply;

        #endregion Events
    }
}
