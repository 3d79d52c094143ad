/*
 * A Windows Forms dialog that edits the popout options held in an EvaluatorSettings object. The
 * constructor builds the controls and then stores the settings. On load, each setting is copied
 * into a check box or the opacity text box. Saving copies the controls back into the same settings
 * object, with opacity limited by SanitizeTextToInt, and then closes the form. Only btnSave_Click
 * writes to the settings, so closing the form any other way leaves them unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
#pragma warning disable CA1416

namespace Evaluator
{
    public class FormSettingsPopout : Form
    {
        /// <summary>
        /// Either the caller's object from the second constructor or a new instance from the
        /// parameterless one; Load reads from it and btnSave_Click writes into it.
        /// </summary>
        private EvaluatorSettings settings;
        private System.ComponentModel.IContainer components;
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
        private Button btnHelpPopoutDisplay;
        private Label label1;
        private TextBox txtPopoutOpacity;

        public FormSettingsPopout()
        {
            InitializeComponent();
            settings = new EvaluatorSettings();
        }

        public FormSettingsPopout(EvaluatorSettings theSettings)
        {
            InitializeComponent();
            settings = theSettings;
        }

        private void FormSettingsPopout_Load(object sender, EventArgs e)
        {
            // Popout
            chkPopoutAlwaysShow.CheckedChanged += ChkPopoutAlwaysShow_CheckedChanged;

            chkPopoutAlwaysShow.Checked = settings.PopoutAlwaysShow;
            chkPopoutNoFocus.Checked = settings.PopoutShowNoFocus;
            chkPopoutLeftPanel.Checked = settings.PopoutShowLeftPanel;
            chkPopoutRightPanel.Checked = settings.PopoutShowRightPanel;
            chkPopoutDSSMode.Checked = settings.PopoutShowDSSMode;
            chkPopoutRolePanel.Checked = settings.PopoutShowRolePanel;
            chkPopoutSysMap.Checked = settings.PopoutShowSysMap;
            chkPopoutFSSMode.Checked = settings.PopoutShowFSSMode;
            txtPopoutOpacity.Text = settings.PopoutOpacity.ToString();
            btnHelpPopoutDisplay.Click += BtnHelpPopoutDisplay_Click;
        }

        private void BtnHelpPopoutDisplay_Click(object sender, EventArgs e)
        {
            MessageBox.Show(SharedResources.PopoutSettings, SharedResources.PopoutSettingsTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void BtnHelpAlwaysShow_Click(object sender, EventArgs e)
        {
            MessageBox.Show(SharedResources.PopoutShowAlwaysDescrip, SharedResources.PopoutShowAlwaysTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void ChkPopoutAlwaysShow_CheckedChanged(object sender, EventArgs e)
        {
            List<CheckBox> children = new List<CheckBox>
                {
                    chkPopoutNoFocus,
                    chkPopoutLeftPanel,
                    chkPopoutRightPanel,
                    chkPopoutDSSMode,
                    chkPopoutRolePanel,
                    chkPopoutSysMap,
                    chkPopoutFSSMode
                };

            foreach (CheckBox checkBox in children)
            {
                // Disabling only greys the boxes out. Their Checked values stay as they are, and
                // btnSave_Click still saves them.
                checkBox.Enabled = !chkPopoutAlwaysShow.Checked;
            }

        }

        /// <summary>
        /// Returns the parsed value when it lies within lowerbound..upperbound inclusive. Otherwise
        /// it writes errorvalue into the text box and returns errorvalue. For example, with bounds
        /// 10 and 100 and error value 80, the text "55" gives 55, "10" gives 10, and "150" or "abc"
        /// give 80 and the box then shows 80.
        /// </summary>
        private int SanitizeTextToInt(TextBox tb, int lowerbound, int upperbound, int errorvalue)
        {
            int output = errorvalue;
            // TryParse always overwrites output and sets it to 0 on failure, so the else branch
            // has to restore errorvalue.
            if (int.TryParse(tb.Text, out output))
            {
                if (output > upperbound || output < lowerbound)
                {
                    output = errorvalue;
                    tb.Text = $"{output}";
                    return output;
                }
            }
            else
            {
                // To catch text that can't be parsed (i.e. letters)
                output = errorvalue;
                tb.Text = $"{output}";
            }

            return output;

        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            settings.PopoutAlwaysShow = chkPopoutAlwaysShow.Checked;
            settings.PopoutShowNoFocus = chkPopoutNoFocus.Checked;
            settings.PopoutShowLeftPanel = chkPopoutLeftPanel.Checked;
            settings.PopoutShowRightPanel = chkPopoutRightPanel.Checked;
            settings.PopoutShowDSSMode = chkPopoutDSSMode.Checked;
            settings.PopoutShowRolePanel = chkPopoutRolePanel.Checked;
            settings.PopoutShowSysMap = chkPopoutSysMap.Checked;
            settings.PopoutShowFSSMode = chkPopoutFSSMode.Checked;
            // Opacity is stored as a percentage from 10 to 100. Any other entry is saved as 80.
            settings.PopoutOpacity = SanitizeTextToInt(txtPopoutOpacity, 10, 100, 80);

            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls and attaches the Load handler, so FormSettingsPopout_Load runs
        /// when the form is first shown, after the constructor has assigned settings.
        /// </summary>
        private void InitializeComponent()
        {
            btnSave = new Button();
            gboxPopoutOptions = new GroupBox();
            label1 = new Label();
            txtPopoutOpacity = new TextBox();
            btnHelpPopoutDisplay = new Button();
            chkPopoutDSSMode = new CheckBox();
            chkPopoutFSSMode = new CheckBox();
            chkPopoutSysMap = new CheckBox();
            chkPopoutRolePanel = new CheckBox();
            chkPopoutRightPanel = new CheckBox();
            chkPopoutLeftPanel = new CheckBox();
            chkPopoutNoFocus = new CheckBox();
            chkPopoutAlwaysShow = new CheckBox();
            gboxPopoutOptions.SuspendLayout();
            SuspendLayout();
            // 
            // btnSave
            // 
            btnSave.Location = new Point(572, 179);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(121, 27);
            btnSave.TabIndex = 1;
            btnSave.Text = "Save";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += new EventHandler(btnSave_Click);
            // 
            // gboxPopoutOptions
            // 
            gboxPopoutOptions.Controls.Add(label1);
            gboxPopoutOptions.Controls.Add(txtPopoutOpacity);
            gboxPopoutOptions.Controls.Add(btnHelpPopoutDisplay);
            gboxPopoutOptions.Controls.Add(chkPopoutFSSMode);
            gboxPopoutOptions.Controls.Add(chkPopoutSysMap);
            gboxPopoutOptions.Controls.Add(chkPopoutRolePanel);
            gboxPopoutOptions.Controls.Add(chkPopoutDSSMode);
            gboxPopoutOptions.Controls.Add(chkPopoutRightPanel);
            gboxPopoutOptions.Controls.Add(chkPopoutLeftPanel);
            gboxPopoutOptions.Controls.Add(chkPopoutNoFocus);
            gboxPopoutOptions.Controls.Add(chkPopoutAlwaysShow);
            gboxPopoutOptions.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            gboxPopoutOptions.Location = new Point(12, 12);
            gboxPopoutOptions.Name = "gboxPopoutOptions";
            gboxPopoutOptions.Size = new Size(681, 161);
            gboxPopoutOptions.TabIndex = 2;
            gboxPopoutOptions.TabStop = false;
            gboxPopoutOptions.Text = "Popout Options";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label1.Location = new Point(6, 25);
            label1.Name = "label1";
            label1.Size = new Size(118, 15);
            label1.TabIndex = 14;
            label1.Text = "Popout opacity (%)";
            // 
            // txtPopoutOpacity
            // 
            txtPopoutOpacity.Location = new Point(167, 22);
            txtPopoutOpacity.Name = "txtPopoutOpacity";
            txtPopoutOpacity.Size = new Size(75, 23);
            txtPopoutOpacity.TabIndex = 13;
            // 
            // btnHelpPopoutDisplay
            // 
            btnHelpPopoutDisplay.Font = new Font("Segoe UI", 9F);
            btnHelpPopoutDisplay.Location = new Point(644, 130);
            btnHelpPopoutDisplay.Name = "btnHelpPopoutDisplay";
            btnHelpPopoutDisplay.Size = new Size(31, 23);
            btnHelpPopoutDisplay.TabIndex = 12;
            btnHelpPopoutDisplay.Text = "?";
            btnHelpPopoutDisplay.UseVisualStyleBackColor = true;
            // 
            // chkPopoutFSSMode
            // 
            chkPopoutFSSMode.AutoSize = true;
            chkPopoutFSSMode.Font = new Font("Segoe UI", 9F);
            chkPopoutFSSMode.Location = new Point(331, 126);
            chkPopoutFSSMode.Name = "chkPopoutFSSMode";
            chkPopoutFSSMode.Size = new Size(165, 19);
            chkPopoutFSSMode.TabIndex = 7;
            chkPopoutFSSMode.Text = "Show in FSS mode";
            chkPopoutFSSMode.UseVisualStyleBackColor = true;
            // 
            // chkPopoutSysMap
            // 
            chkPopoutSysMap.AutoSize = true;
            chkPopoutSysMap.Font = new Font("Segoe UI", 9F);
            chkPopoutSysMap.Location = new Point(6, 126);
            chkPopoutSysMap.Name = "chkPopoutSysMap";
            chkPopoutSysMap.Size = new Size(182, 19);
            chkPopoutSysMap.TabIndex = 6;
            chkPopoutSysMap.Text = "Show in system map";
            chkPopoutSysMap.UseVisualStyleBackColor = true;
            // 
            // chkPopoutRolePanel
            // 
            chkPopoutRolePanel.AutoSize = true;
            chkPopoutRolePanel.Font = new Font("Segoe UI", 9F);
            chkPopoutRolePanel.Location = new Point(6, 101);
            chkPopoutRolePanel.Name = "chkPopoutRolePanel";
            chkPopoutRolePanel.Size = new Size(223, 19);
            chkPopoutRolePanel.TabIndex = 5;
            chkPopoutRolePanel.Text = "Show with role panel";
            chkPopoutRolePanel.UseVisualStyleBackColor = true;
            // 
            // chkPopoutDSSMode
            // 
            chkPopoutDSSMode.AutoSize = true;
            chkPopoutDSSMode.Font = new Font("Segoe UI", 9F);
            chkPopoutDSSMode.Location = new Point(331, 101);
            chkPopoutDSSMode.Name = "chkPopoutDSSMode";
            chkPopoutDSSMode.Size = new Size(137, 19);
            chkPopoutDSSMode.TabIndex = 4;
            chkPopoutDSSMode.Text = "Show in DSS mode";
            chkPopoutDSSMode.UseVisualStyleBackColor = true;
            // 
            // chkPopoutRightPanel
            // 
            chkPopoutRightPanel.AutoSize = true;
            chkPopoutRightPanel.Font = new Font("Segoe UI", 9F);
            chkPopoutRightPanel.Location = new Point(331, 76);
            chkPopoutRightPanel.Name = "chkPopoutRightPanel";
            chkPopoutRightPanel.Size = new Size(177, 19);
            chkPopoutRightPanel.TabIndex = 3;
            chkPopoutRightPanel.Text = "Show with right panel";
            chkPopoutRightPanel.UseVisualStyleBackColor = true;
            // 
            // chkPopoutLeftPanel
            // 
            chkPopoutLeftPanel.AutoSize = true;
            chkPopoutLeftPanel.Font = new Font("Segoe UI", 9F);
            chkPopoutLeftPanel.Location = new Point(6, 76);
            chkPopoutLeftPanel.Name = "chkPopoutLeftPanel";
            chkPopoutLeftPanel.Size = new Size(169, 19);
            chkPopoutLeftPanel.TabIndex = 2;
            chkPopoutLeftPanel.Text = "Show with left panel";
            chkPopoutLeftPanel.UseVisualStyleBackColor = true;
            // 
            // chkPopoutNoFocus
            // 
            chkPopoutNoFocus.AutoSize = true;
            chkPopoutNoFocus.Font = new Font("Segoe UI", 9F);
            chkPopoutNoFocus.Location = new Point(331, 51);
            chkPopoutNoFocus.Name = "chkPopoutNoFocus";
            chkPopoutNoFocus.Size = new Size(191, 19);
            chkPopoutNoFocus.TabIndex = 1;
            chkPopoutNoFocus.Text = "Show with no focus";
            chkPopoutNoFocus.UseVisualStyleBackColor = true;
            // 
            // chkPopoutAlwaysShow
            // 
            chkPopoutAlwaysShow.AutoSize = true;
            chkPopoutAlwaysShow.Font = new Font("Segoe UI", 9F);
            chkPopoutAlwaysShow.Location = new Point(6, 51);
            chkPopoutAlwaysShow.Name = "chkPopoutAlwaysShow";
            chkPopoutAlwaysShow.Size = new Size(236, 19);
            chkPopoutAlwaysShow.TabIndex = 0;
            chkPopoutAlwaysShow.Text = "Always show popout";
            chkPopoutAlwaysShow.UseVisualStyleBackColor = true;
            // 
            // FormSettingsPopout
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(701, 210);
            Controls.Add(gboxPopoutOptions);
            Controls.Add(btnSave);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            Name = "FormSettingsPopout";
            Text = "Popout Settings";
            Load += new EventHandler(FormSettingsPopout_Load);
            gboxPopoutOptions.ResumeLayout(false);
            gboxPopoutOptions.PerformLayout();
            ResumeLayout(false);
        }
    }
}
#pragma warning restore CA1416
