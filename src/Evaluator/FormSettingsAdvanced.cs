/*
 * Windows Forms dialog that copies an EvaluatorSettings object into checkboxes and an opacity
 * textbox when the form loads, and writes every control back into that same object when Save is
 * clicked. Closing the form any other way leaves the object unchanged. Opacity is checked only on
 * save: text that is not a whole number from 10 to 100 is replaced with 80. Save also applies the
 * verbose-logging choice to EvalLogger right away. Ticking the popout always-show box disables the
 * per-screen popout boxes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Evaluator
{
    public class FormSettingsAdvanced : Form
    {
        /// <summary>
        /// The object this dialog edits in place. No copy is made, so whoever shares this instance
        /// sees Save's changes.
        /// </summary>
        EvaluatorSettings settings;

        private System.ComponentModel.IContainer components = null;
        private GroupBox gboxAlwaysShow;
        private CheckBox chkShowMainStar;
        private CheckBox chkShowELWs;
        private CheckBox chkShowWaterWorlds;
        private CheckBox chkShowTerraformables;
        private CheckBox chkShowNonAtmosphericsWithBios;
        private CheckBox chkShowAtmosphericsWithBios;
        private CheckBox chkShowAtmosphericLandables;
        private CheckBox chkShowBIHighValue;
        private CheckBox chkShowBIGalacticCodex;
        private CheckBox chkShowBIPersonalCodex;
        private CheckBox chkShowBIMarked;
        private Button btnSave;
        private GroupBox gboxPopoutOptions;
        private CheckBox chkPopoutAlwaysShow;
        private CheckBox chkPopoutNoFocus;
        private CheckBox chkPopoutFSSMode;
        private CheckBox chkPopoutSysMap;
        private CheckBox chkPopoutRolePanel;
        private CheckBox chkPopoutDSSMode;
        private CheckBox chkPopoutRightPanel;
        private CheckBox chkPopoutLeftPanel;
        private Button btnHelpAlwaysShow;
        private Button btnHelpPopoutDisplay;
        private CheckBox chkShowAmmoniaWorlds;
        private Label label1;
        private TextBox txtPopoutOpacity;
        private GroupBox gboxMisc;
        private CheckBox chkVerboseLogging;

        /// <summary>
        /// Edits land on a fresh EvaluatorSettings with its own initial values, not on an instance
        /// supplied by a caller.
        /// </summary>
        public FormSettingsAdvanced()
        {
            InitializeComponent();
            settings = new EvaluatorSettings();
        }

        /// <summary>
        /// Keeps the caller's instance itself, so Save writes directly into theSettings.
        /// </summary>
        public FormSettingsAdvanced(EvaluatorSettings theSettings)
        {
            InitializeComponent();
            settings = theSettings;
        }

        /// <summary>
        /// Runs after InitializeComponent, when the form first loads. It fills the controls from
        /// settings and wires the handlers that InitializeComponent does not attach.
        /// </summary>
        private void FormSettingsAdvanced_Load(object sender, EventArgs e)
        {
            chkShowMainStar.Checked = settings.AlwaysShowMain;
            chkShowELWs.Checked = settings.AlwaysShowELW;
            chkShowWaterWorlds.Checked = settings.AlwaysShowWW;
            chkShowTerraformables.Checked = settings.AlwaysShowTerraformables;
            chkShowAtmosphericLandables.Checked = settings.AlwaysShowAtmospherics;
            chkShowAtmosphericsWithBios.Checked = settings.AlwaysShowAtmosphericsBios;
            chkShowNonAtmosphericsWithBios.Checked = settings.AlwaysShowNonAtmosphericsBios;
            chkShowBIHighValue.Checked = settings.AlwaysShowBIHighValue;
            chkShowBIPersonalCodex.Checked = settings.AlwaysShowBIPersonalCodex;
            chkShowBIGalacticCodex.Checked = settings.AlwaysShowBIGalacticCodex;
            chkShowBIMarked.Checked = settings.AlwaysShowBIMarked;
            chkShowAmmoniaWorlds.Checked = settings.AlwaysShowAW;
            // The handler is attached before Checked is set. A saved true value then fires it and
            // disables the per-screen boxes. A saved false value fires nothing, and the boxes keep
            // their default enabled state.
            chkPopoutAlwaysShow.CheckedChanged += ChkPopoutAlwaysShow_CheckedChanged;
            chkPopoutAlwaysShow.Checked = settings.PopoutAlwaysShow;
            chkPopoutNoFocus.Checked = settings.PopoutShowNoFocus;
            chkPopoutLeftPanel.Checked = settings.PopoutShowLeftPanel;
            chkPopoutRightPanel.Checked = settings.PopoutShowRightPanel;
            chkPopoutDSSMode.Checked = settings.PopoutShowDSSMode;
            chkPopoutRolePanel.Checked = settings.PopoutShowRolePanel;
            chkPopoutSysMap.Checked = settings.PopoutShowSysMap;
            chkPopoutFSSMode.Checked = settings.PopoutShowFSSMode;
            // Shown as plain integer text. Nothing is validated until Save.
            txtPopoutOpacity.Text = settings.PopoutOpacity.ToString();
            btnHelpAlwaysShow.Click += BtnHelpAlwaysShow_Click;
            btnHelpPopoutDisplay.Click += BtnHelpPopoutDisplay_Click;

            chkVerboseLogging.Checked = settings.VerboseLogging;
        }

        private void BtnHelpPopoutDisplay_Click(object sender, EventArgs e)
        {
            MessageBox.Show("When using the popped out display, these options allow you to show or hide the popout based on the current GUI focus",
                "Help - Popout Options", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void BtnHelpAlwaysShow_Click(object sender, EventArgs e)
        {
            MessageBox.Show("When selected, these options allow you to always include bodies in the output window even if they do not otherwise meet the 'Worth Mapping' criteria",
                "Help - Always Show", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Setting Enabled to the opposite of the always-show box locks the seven per-screen
        /// options while it is ticked. Their Checked values are kept and are still saved by
        /// btnSave_Click.
        /// </summary>
        private void ChkPopoutAlwaysShow_CheckedChanged(object sender, EventArgs e)
        {
            List<CheckBox> lCheckBoxes = new List<CheckBox>();
            lCheckBoxes.Add(chkPopoutNoFocus);
            lCheckBoxes.Add(chkPopoutLeftPanel);
            lCheckBoxes.Add(chkPopoutRightPanel);
            lCheckBoxes.Add(chkPopoutDSSMode);
            lCheckBoxes.Add(chkPopoutRolePanel);
            lCheckBoxes.Add(chkPopoutSysMap);
            lCheckBoxes.Add(chkPopoutFSSMode);
            foreach (CheckBox cb in lCheckBoxes)
                cb.Enabled = !chkPopoutAlwaysShow.Checked;
        }

        /// <summary>
        /// Returns the parsed value when it lies within the inclusive bounds. Otherwise it returns
        /// errorvalue and also puts that value in the textbox. With bounds 10 and 100 and error
        /// value 80: "150" gives 80, "abc" gives 80, and "10" gives 10.
        /// </summary>
        private int SanitizeTextToInt(TextBox tb, int lowerbound, int upperbound, int errorvalue)
        {
            int parsedval = errorvalue;

            // check for a successful parse, in bounds!
            if ((!Int32.TryParse(tb.Text, out parsedval)) || (parsedval > upperbound) || (parsedval < lowerbound))
            {
                // something is goofed
                parsedval = errorvalue;
                // This keeps the dialog showing the value that was actually stored, not the
                // rejected input.
                tb.Text = $"{parsedval}"; // carry into the textbox!
            }

            return parsedval;
        }

        /// <summary>
        /// Copies every control into settings, with no cancel path, so all fields are overwritten
        /// together. It then updates the logger and closes the form.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            settings.AlwaysShowMain = chkShowMainStar.Checked;
            settings.AlwaysShowELW = chkShowELWs.Checked;
            settings.AlwaysShowWW = chkShowWaterWorlds.Checked;
            settings.AlwaysShowAW = chkShowAmmoniaWorlds.Checked;
            settings.AlwaysShowTerraformables = chkShowTerraformables.Checked;
            settings.AlwaysShowAtmospherics = chkShowAtmosphericLandables.Checked;
            settings.AlwaysShowAtmosphericsBios = chkShowAtmosphericsWithBios.Checked;
            settings.AlwaysShowNonAtmosphericsBios = chkShowNonAtmosphericsWithBios.Checked;
            settings.AlwaysShowBIHighValue = chkShowBIHighValue.Checked;
            settings.AlwaysShowBIPersonalCodex = chkShowBIPersonalCodex.Checked;
            settings.AlwaysShowBIGalacticCodex = chkShowBIGalacticCodex.Checked;
            settings.AlwaysShowBIMarked = chkShowBIMarked.Checked;


            settings.PopoutAlwaysShow = chkPopoutAlwaysShow.Checked;
            settings.PopoutShowNoFocus = chkPopoutNoFocus.Checked;
            settings.PopoutShowLeftPanel = chkPopoutLeftPanel.Checked;
            settings.PopoutShowRightPanel = chkPopoutRightPanel.Checked;
            settings.PopoutShowDSSMode = chkPopoutDSSMode.Checked;
            settings.PopoutShowRolePanel = chkPopoutRolePanel.Checked;
            settings.PopoutShowSysMap = chkPopoutSysMap.Checked;
            settings.PopoutShowFSSMode = chkPopoutFSSMode.Checked;
            // Bounds are inclusive, so 10 and 100 are accepted and 9 or 101 fall back to 80.
            settings.PopoutOpacity = SanitizeTextToInt(txtPopoutOpacity, lowerbound: 10, upperbound: 100, errorvalue: 80);
            settings.VerboseLogging = chkVerboseLogging.Checked;
            // Sets the logger's level now, so verbose output starts or stops without waiting for
            // anything else to read the saved flag.
            Evaluator.EvalLogger.LogLevel = (settings.VerboseLogging ? GALDERO.Observatory.LogLevel.Verbose : GALDERO.Observatory.LogLevel.Info);

            // Close comes last, after every write, so the form never closes with settings
            // half-copied.
            this.Close();
        }

        /// <summary>
        /// Disposes the component container when one exists, then lets the base Form dispose its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three group boxes and their controls. Layout is suspended during the adds and
        /// resumed at the end, so positions are calculated once. Only the Save click and the form's
        /// Load event are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.gboxAlwaysShow = new GroupBox();
            this.chkShowAmmoniaWorlds = new CheckBox();
            this.btnHelpAlwaysShow = new Button();
            this.chkShowBIMarked = new CheckBox();
            this.chkShowBIGalacticCodex = new CheckBox();
            this.chkShowBIPersonalCodex = new CheckBox();
            this.chkShowBIHighValue = new CheckBox();
            this.chkShowNonAtmosphericsWithBios = new CheckBox();
            this.chkShowAtmosphericsWithBios = new CheckBox();
            this.chkShowAtmosphericLandables = new CheckBox();
            this.chkShowTerraformables = new CheckBox();
            this.chkShowWaterWorlds = new CheckBox();
            this.chkShowELWs = new CheckBox();
            this.chkShowMainStar = new CheckBox();
            this.btnSave = new Button();
            this.gboxPopoutOptions = new GroupBox();
            this.label1 = new Label();
            this.txtPopoutOpacity = new TextBox();
            this.btnHelpPopoutDisplay = new Button();
            this.chkPopoutDSSMode = new CheckBox();
            this.chkPopoutFSSMode = new CheckBox();
            this.chkPopoutSysMap = new CheckBox();
            this.chkPopoutRolePanel = new CheckBox();
            this.chkPopoutRightPanel = new CheckBox();
            this.chkPopoutLeftPanel = new CheckBox();
            this.chkPopoutNoFocus = new CheckBox();
            this.chkPopoutAlwaysShow = new CheckBox();
            this.gboxMisc = new GroupBox();
            this.chkVerboseLogging = new CheckBox();
            this.gboxAlwaysShow.SuspendLayout();
            this.gboxPopoutOptions.SuspendLayout();
            this.gboxMisc.SuspendLayout();
            this.SuspendLayout();
            // 
            // gboxAlwaysShow
            // 
            this.gboxAlwaysShow.Controls.Add(this.chkShowAmmoniaWorlds);
            this.gboxAlwaysShow.Controls.Add(this.btnHelpAlwaysShow);
            this.gboxAlwaysShow.Controls.Add(this.chkShowBIMarked);
            this.gboxAlwaysShow.Controls.Add(this.chkShowBIGalacticCodex);
            this.gboxAlwaysShow.Controls.Add(this.chkShowBIPersonalCodex);
            this.gboxAlwaysShow.Controls.Add(this.chkShowBIHighValue);
            this.gboxAlwaysShow.Controls.Add(this.chkShowNonAtmosphericsWithBios);
            this.gboxAlwaysShow.Controls.Add(this.chkShowAtmosphericsWithBios);
            this.gboxAlwaysShow.Controls.Add(this.chkShowAtmosphericLandables);
            this.gboxAlwaysShow.Controls.Add(this.chkShowTerraformables);
            this.gboxAlwaysShow.Controls.Add(this.chkShowWaterWorlds);
            this.gboxAlwaysShow.Controls.Add(this.chkShowELWs);
            this.gboxAlwaysShow.Controls.Add(this.chkShowMainStar);
            this.gboxAlwaysShow.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            this.gboxAlwaysShow.Location = new Point(12, 72);
            this.gboxAlwaysShow.Name = "gboxAlwaysShow";
            this.gboxAlwaysShow.Size = new Size(681, 221);
            this.gboxAlwaysShow.TabIndex = 0;
            this.gboxAlwaysShow.TabStop = false;
            this.gboxAlwaysShow.Text = "Always Show";
            // 
            // chkShowAmmoniaWorlds
            // 
            this.chkShowAmmoniaWorlds.AutoSize = true;
            this.chkShowAmmoniaWorlds.Font = new Font("Segoe UI", 9F);
            this.chkShowAmmoniaWorlds.Location = new Point(6, 122);
            this.chkShowAmmoniaWorlds.Name = "chkShowAmmoniaWorlds";
            this.chkShowAmmoniaWorlds.Size = new Size(117, 19);
            this.chkShowAmmoniaWorlds.TabIndex = 12;
            this.chkShowAmmoniaWorlds.Text = "Ammonia worlds";
            this.chkShowAmmoniaWorlds.UseVisualStyleBackColor = true;
            // 
            // btnHelpAlwaysShow
            // 
            this.btnHelpAlwaysShow.Font = new Font("Segoe UI", 9F);
            this.btnHelpAlwaysShow.Location = new Point(644, 192);
            this.btnHelpAlwaysShow.Name = "btnHelpAlwaysShow";
            this.btnHelpAlwaysShow.Size = new Size(31, 23);
            this.btnHelpAlwaysShow.TabIndex = 11;
            this.btnHelpAlwaysShow.Text = "?";
            this.btnHelpAlwaysShow.UseVisualStyleBackColor = true;
            // 
            // chkShowBIMarked
            // 
            this.chkShowBIMarked.AutoSize = true;
            this.chkShowBIMarked.Font = new Font("Segoe UI", 9F);
            this.chkShowBIMarked.Location = new Point(331, 97);
            this.chkShowBIMarked.Name = "chkShowBIMarked";
            this.chkShowBIMarked.Size = new Size(195, 19);
            this.chkShowBIMarked.TabIndex = 10;
            this.chkShowBIMarked.Text = "BioInsights - Marked Biologicals";
            this.chkShowBIMarked.UseVisualStyleBackColor = true;
            // 
            // chkShowBIGalacticCodex
            // 
            this.chkShowBIGalacticCodex.AutoSize = true;
            this.chkShowBIGalacticCodex.Font = new Font("Segoe UI", 9F);
            this.chkShowBIGalacticCodex.Location = new Point(331, 72);
            this.chkShowBIGalacticCodex.Name = "chkShowBIGalacticCodex";
            this.chkShowBIGalacticCodex.Size = new Size(212, 19);
            this.chkShowBIGalacticCodex.TabIndex = 9;
            this.chkShowBIGalacticCodex.Text = "BioInsights - Galactic Codex Entries";
            this.chkShowBIGalacticCodex.UseVisualStyleBackColor = true;
            // 
            // chkShowBIPersonalCodex
            // 
            this.chkShowBIPersonalCodex.AutoSize = true;
            this.chkShowBIPersonalCodex.Font = new Font("Segoe UI", 9F);
            this.chkShowBIPersonalCodex.Location = new Point(331, 47);
            this.chkShowBIPersonalCodex.Name = "chkShowBIPersonalCodex";
            this.chkShowBIPersonalCodex.Size = new Size(215, 19);
            this.chkShowBIPersonalCodex.TabIndex = 8;
            this.chkShowBIPersonalCodex.Text = "BioInsights - Personal Codex Entries";
            this.chkShowBIPersonalCodex.UseVisualStyleBackColor = true;
            // 
            // chkShowBIHighValue
            // 
            this.chkShowBIHighValue.AutoSize = true;
            this.chkShowBIHighValue.Font = new Font("Segoe UI", 9F);
            this.chkShowBIHighValue.Location = new Point(331, 22);
            this.chkShowBIHighValue.Name = "chkShowBIHighValue";
            this.chkShowBIHighValue.Size = new Size(239, 19);
            this.chkShowBIHighValue.TabIndex = 7;
            this.chkShowBIHighValue.Text = "BioInsights - Valuable Biologicals/Bodies";
            this.chkShowBIHighValue.UseVisualStyleBackColor = true;
            // 
            // chkShowNonAtmosphericsWithBios
            // 
            this.chkShowNonAtmosphericsWithBios.AutoSize = true;
            this.chkShowNonAtmosphericsWithBios.Font = new Font("Segoe UI", 9F);
            this.chkShowNonAtmosphericsWithBios.Location = new Point(6, 197);
            this.chkShowNonAtmosphericsWithBios.Name = "chkShowNonAtmosphericsWithBios";
            this.chkShowNonAtmosphericsWithBios.Size = new Size(176, 19);
            this.chkShowNonAtmosphericsWithBios.TabIndex = 6;
            this.chkShowNonAtmosphericsWithBios.Text = "Non-atmospherics with bios";
            this.chkShowNonAtmosphericsWithBios.UseVisualStyleBackColor = true;
            // 
            // chkShowAtmosphericsWithBios
            // 
            this.chkShowAtmosphericsWithBios.AutoSize = true;
            this.chkShowAtmosphericsWithBios.Font = new Font("Segoe UI", 9F);
            this.chkShowAtmosphericsWithBios.Location = new Point(6, 172);
            this.chkShowAtmosphericsWithBios.Name = "chkShowAtmosphericsWithBios";
            this.chkShowAtmosphericsWithBios.Size = new Size(150, 19);
            this.chkShowAtmosphericsWithBios.TabIndex = 5;
            this.chkShowAtmosphericsWithBios.Text = "Atmospherics with bios";
            this.chkShowAtmosphericsWithBios.UseVisualStyleBackColor = true;
            // 
            // chkShowAtmosphericLandables
            // 
            this.chkShowAtmosphericLandables.AutoSize = true;
            this.chkShowAtmosphericLandables.Font = new Font("Segoe UI", 9F);
            this.chkShowAtmosphericLandables.Location = new Point(6, 147);
            this.chkShowAtmosphericLandables.Name = "chkShowAtmosphericLandables";
            this.chkShowAtmosphericLandables.Size = new Size(147, 19);
            this.chkShowAtmosphericLandables.TabIndex = 4;
            this.chkShowAtmosphericLandables.Text = "Atmospheric landables";
            this.chkShowAtmosphericLandables.UseVisualStyleBackColor = true;
            // 
            // chkShowTerraformables
            // 
            this.chkShowTerraformables.AutoSize = true;
            this.chkShowTerraformables.Font = new Font("Segoe UI", 9F);
            this.chkShowTerraformables.Location = new Point(6, 97);
            this.chkShowTerraformables.Name = "chkShowTerraformables";
            this.chkShowTerraformables.Size = new Size(104, 19);
            this.chkShowTerraformables.TabIndex = 3;
            this.chkShowTerraformables.Text = "Terraformables";
            this.chkShowTerraformables.UseVisualStyleBackColor = true;
            // 
            // chkShowWaterWorlds
            // 
            this.chkShowWaterWorlds.AutoSize = true;
            this.chkShowWaterWorlds.Font = new Font("Segoe UI", 9F);
            this.chkShowWaterWorlds.Location = new Point(6, 72);
            this.chkShowWaterWorlds.Name = "chkShowWaterWorlds";
            this.chkShowWaterWorlds.Size = new Size(95, 19);
            this.chkShowWaterWorlds.TabIndex = 2;
            this.chkShowWaterWorlds.Text = "Water worlds";
            this.chkShowWaterWorlds.UseVisualStyleBackColor = true;
            // 
            // chkShowELWs
            // 
            this.chkShowELWs.AutoSize = true;
            this.chkShowELWs.Font = new Font("Segoe UI", 9F);
            this.chkShowELWs.Location = new Point(6, 47);
            this.chkShowELWs.Name = "chkShowELWs";
            this.chkShowELWs.Size = new Size(114, 19);
            this.chkShowELWs.TabIndex = 1;
            this.chkShowELWs.Text = "Earth-like worlds";
            this.chkShowELWs.UseVisualStyleBackColor = true;
            // 
            // chkShowMainStar
            // 
            this.chkShowMainStar.AutoSize = true;
            this.chkShowMainStar.Font = new Font("Segoe UI", 9F);
            this.chkShowMainStar.Location = new Point(6, 22);
            this.chkShowMainStar.Name = "chkShowMainStar";
            this.chkShowMainStar.Size = new Size(76, 19);
            this.chkShowMainStar.TabIndex = 0;
            this.chkShowMainStar.Text = "Main Star";
            this.chkShowMainStar.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new Point(572, 466);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(121, 27);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // gboxPopoutOptions
            // 
            this.gboxPopoutOptions.Controls.Add(this.label1);
            this.gboxPopoutOptions.Controls.Add(this.txtPopoutOpacity);
            this.gboxPopoutOptions.Controls.Add(this.btnHelpPopoutDisplay);
            this.gboxPopoutOptions.Controls.Add(this.chkPopoutDSSMode);
            this.gboxPopoutOptions.Controls.Add(this.chkPopoutFSSMode);
            this.gboxPopoutOptions.Controls.Add(this.chkPopoutSysMap);
            this.gboxPopoutOptions.Controls.Add(this.chkPopoutRolePanel);
            this.gboxPopoutOptions.Controls.Add(this.chkPopoutRightPanel);
            this.gboxPopoutOptions.Controls.Add(this.chkPopoutLeftPanel);
            this.gboxPopoutOptions.Controls.Add(this.chkPopoutNoFocus);
            this.gboxPopoutOptions.Controls.Add(this.chkPopoutAlwaysShow);
            this.gboxPopoutOptions.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            this.gboxPopoutOptions.Location = new Point(12, 299);
            this.gboxPopoutOptions.Name = "gboxPopoutOptions";
            this.gboxPopoutOptions.Size = new Size(681, 161);
            this.gboxPopoutOptions.TabIndex = 2;
            this.gboxPopoutOptions.TabStop = false;
            this.gboxPopoutOptions.Text = "Popout Display Options";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(6, 25);
            this.label1.Name = "label1";
            this.label1.Size = new Size(118, 15);
            this.label1.TabIndex = 14;
            this.label1.Text = "Opacity [%] (10-100):";
            // 
            // txtPopoutOpacity
            // 
            this.txtPopoutOpacity.Location = new Point(167, 22);
            this.txtPopoutOpacity.Name = "txtPopoutOpacity";
            this.txtPopoutOpacity.Size = new Size(75, 23);
            this.txtPopoutOpacity.TabIndex = 13;
            // 
            // btnHelpPopoutDisplay
            // 
            this.btnHelpPopoutDisplay.Font = new Font("Segoe UI", 9F);
            this.btnHelpPopoutDisplay.Location = new Point(644, 130);
            this.btnHelpPopoutDisplay.Name = "btnHelpPopoutDisplay";
            this.btnHelpPopoutDisplay.Size = new Size(31, 23);
            this.btnHelpPopoutDisplay.TabIndex = 12;
            this.btnHelpPopoutDisplay.Text = "?";
            this.btnHelpPopoutDisplay.UseVisualStyleBackColor = true;
            // 
            // chkPopoutDSSMode
            // 
            this.chkPopoutDSSMode.AutoSize = true;
            this.chkPopoutDSSMode.Font = new Font("Segoe UI", 9F);
            this.chkPopoutDSSMode.Location = new Point(331, 101);
            this.chkPopoutDSSMode.Name = "chkPopoutDSSMode";
            this.chkPopoutDSSMode.Size = new Size(137, 19);
            this.chkPopoutDSSMode.TabIndex = 4;
            this.chkPopoutDSSMode.Text = "Show Popout on DSS";
            this.chkPopoutDSSMode.UseVisualStyleBackColor = true;
            // 
            // chkPopoutFSSMode
            // 
            this.chkPopoutFSSMode.AutoSize = true;
            this.chkPopoutFSSMode.Font = new Font("Segoe UI", 9F);
            this.chkPopoutFSSMode.Location = new Point(331, 126);
            this.chkPopoutFSSMode.Name = "chkPopoutFSSMode";
            this.chkPopoutFSSMode.Size = new Size(165, 19);
            this.chkPopoutFSSMode.TabIndex = 7;
            this.chkPopoutFSSMode.Text = "Show Popout in FSS Mode";
            this.chkPopoutFSSMode.UseVisualStyleBackColor = true;
            // 
            // chkPopoutSysMap
            // 
            this.chkPopoutSysMap.AutoSize = true;
            this.chkPopoutSysMap.Font = new Font("Segoe UI", 9F);
            this.chkPopoutSysMap.Location = new Point(6, 126);
            this.chkPopoutSysMap.Name = "chkPopoutSysMap";
            this.chkPopoutSysMap.Size = new Size(182, 19);
            this.chkPopoutSysMap.TabIndex = 6;
            this.chkPopoutSysMap.Text = "Show Popout on System Map";
            this.chkPopoutSysMap.UseVisualStyleBackColor = true;
            // 
            // chkPopoutRolePanel
            // 
            this.chkPopoutRolePanel.AutoSize = true;
            this.chkPopoutRolePanel.Font = new Font("Segoe UI", 9F);
            this.chkPopoutRolePanel.Location = new Point(6, 101);
            this.chkPopoutRolePanel.Name = "chkPopoutRolePanel";
            this.chkPopoutRolePanel.Size = new Size(223, 19);
            this.chkPopoutRolePanel.TabIndex = 5;
            this.chkPopoutRolePanel.Text = "Show Popout on Role Panel (Bottom)";
            this.chkPopoutRolePanel.UseVisualStyleBackColor = true;
            // 
            // chkPopoutRightPanel
            // 
            this.chkPopoutRightPanel.AutoSize = true;
            this.chkPopoutRightPanel.Font = new Font("Segoe UI", 9F);
            this.chkPopoutRightPanel.Location = new Point(331, 76);
            this.chkPopoutRightPanel.Name = "chkPopoutRightPanel";
            this.chkPopoutRightPanel.Size = new Size(177, 19);
            this.chkPopoutRightPanel.TabIndex = 3;
            this.chkPopoutRightPanel.Text = "Show Popout on Right Panel";
            this.chkPopoutRightPanel.UseVisualStyleBackColor = true;
            // 
            // chkPopoutLeftPanel
            // 
            this.chkPopoutLeftPanel.AutoSize = true;
            this.chkPopoutLeftPanel.Font = new Font("Segoe UI", 9F);
            this.chkPopoutLeftPanel.Location = new Point(6, 76);
            this.chkPopoutLeftPanel.Name = "chkPopoutLeftPanel";
            this.chkPopoutLeftPanel.Size = new Size(169, 19);
            this.chkPopoutLeftPanel.TabIndex = 2;
            this.chkPopoutLeftPanel.Text = "Show Popout on Left Panel";
            this.chkPopoutLeftPanel.UseVisualStyleBackColor = true;
            // 
            // chkPopoutNoFocus
            // 
            this.chkPopoutNoFocus.AutoSize = true;
            this.chkPopoutNoFocus.Font = new Font("Segoe UI", 9F);
            this.chkPopoutNoFocus.Location = new Point(331, 51);
            this.chkPopoutNoFocus.Name = "chkPopoutNoFocus";
            this.chkPopoutNoFocus.Size = new Size(191, 19);
            this.chkPopoutNoFocus.TabIndex = 1;
            this.chkPopoutNoFocus.Text = "Show Popout on Main Window";
            this.chkPopoutNoFocus.UseVisualStyleBackColor = true;
            // 
            // chkPopoutAlwaysShow
            // 
            this.chkPopoutAlwaysShow.AutoSize = true;
            this.chkPopoutAlwaysShow.Font = new Font("Segoe UI", 9F);
            this.chkPopoutAlwaysShow.Location = new Point(6, 51);
            this.chkPopoutAlwaysShow.Name = "chkPopoutAlwaysShow";
            this.chkPopoutAlwaysShow.Size = new Size(236, 19);
            this.chkPopoutAlwaysShow.TabIndex = 0;
            this.chkPopoutAlwaysShow.Text = "Always Show Popout when Popped Out";
            this.chkPopoutAlwaysShow.UseVisualStyleBackColor = true;
            // 
            // gboxMisc
            // 
            this.gboxMisc.Controls.Add(this.chkVerboseLogging);
            this.gboxMisc.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gboxMisc.Location = new Point(12, 12);
            this.gboxMisc.Name = "gboxMisc";
            this.gboxMisc.Size = new Size(681, 54);
            this.gboxMisc.TabIndex = 3;
            this.gboxMisc.TabStop = false;
            this.gboxMisc.Text = "Misc Options";
            // 
            // chkVerboseLogging
            // 
            this.chkVerboseLogging.AutoSize = true;
            this.chkVerboseLogging.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkVerboseLogging.Location = new Point(6, 22);
            this.chkVerboseLogging.Name = "chkVerboseLogging";
            this.chkVerboseLogging.Size = new Size(152, 19);
            this.chkVerboseLogging.TabIndex = 0;
            this.chkVerboseLogging.Text = "Enable Verbose Logging";
            this.chkVerboseLogging.UseVisualStyleBackColor = true;
            // 
            // FormSettingsAdvanced
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(701, 500);
            this.Controls.Add(this.gboxMisc);
            this.Controls.Add(this.gboxPopoutOptions);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.gboxAlwaysShow);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Name = "FormSettingsAdvanced";
            this.Text = "Evaluator - Advanced Settings";
            this.Load += new EventHandler(this.FormSettingsAdvanced_Load);
            this.gboxAlwaysShow.ResumeLayout(false);
            this.gboxAlwaysShow.PerformLayout();
            this.gboxPopoutOptions.ResumeLayout(false);
            this.gboxPopoutOptions.PerformLayout();
            this.gboxMisc.ResumeLayout(false);
            this.gboxMisc.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
