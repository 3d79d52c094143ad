/*
 * Shows a fixed-size dialog for picking a colour theme and turning custom colours on or off. Its
 * handlers write the choices straight into the shared settings object. Nothing is stored by the
 * form itself: Apply and Save both run the plugin's callback, and Save then closes the dialog. The
 * Edit button is enabled only while custom colours are on, and it opens a modal editor that
 * receives the same settings, logger, callback and core.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Observatory.Framework.Interfaces;
using Observatory.Framework;

namespace GALDERO.Observatory
{
    public class FormSettingsTheme : Form
    {
        /// <summary>
        /// Shared with the plugin and the editor dialog; the handlers change it in place as soon as
        /// the user changes a control.
        /// </summary>
        private BaseThemeSettings settings;
        private Logger logger;
        private string pluginName;
        private UsesDelegates dele;
        private IObservatoryCore core;

        public FormSettingsTheme()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Fields are set before Initialise runs, because Initialise reads pluginName and settings
        /// and also needs the controls that InitializeComponent creates.
        /// </summary>
        public FormSettingsTheme(string thePlugin, BaseThemeSettings theSettings, Logger theLogger, UsesDelegates theDele, IObservatoryCore thecore)
        {
            pluginName = thePlugin;
            settings = theSettings;
            logger = theLogger;
            dele = theDele;
            InitializeComponent();
            core = thecore;
            Initialise();
        }

        private void Initialise()
        {
            Text = pluginName + Resource.FormSettingsHeaderKeyW;
            foreach (var key in settings.ThemeFullName)
            {
                cboxTheme.Items.Add(key);
            }
            // ThemeIndex must lie within the number of names just added, or the combo box throws.
            // The handlers are attached only after the starting values are set, so filling the
            // controls does not write back into settings.
            cboxTheme.SelectedIndex = settings.ThemeIndex;
            chkUseCustomColours.Checked = settings.ThemeMode == 1;
            btnCustom.Enabled = chkUseCustomColours.Checked;
            cboxTheme.SelectedIndexChanged += cboxTheme_SelectedIndexChanged;
            chkUseCustomColours.CheckedChanged += ChkUseCustomColours_CheckedChanged;
        }

        private void ChkUseCustomColours_CheckedChanged(object sender, EventArgs e)
        {
            // Checked gives mode 1 and unchecked gives 0, so a loaded ThemeMode of 2 becomes 0
            // after two toggles.
            settings.ThemeMode = chkUseCustomColours.Checked ? 1 : 0;
            btnCustom.Enabled = chkUseCustomColours.Checked;
        }

        private void FormSettingsTheme_Load(object sender, EventArgs e)
        {
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // The dialog stays open after the callback, so the user can keep changing the theme.
            dele.CallDelegate();
        }
        /// <summary>
        /// With a null core the form is left without theming.
        /// </summary>
        public void ApplyThemeing(IObservatoryCore core)
        {
            if (core != null) core.RegisterControl(this);
        }

    
    private void cboxTheme_SelectedIndexChanged(object sender, EventArgs e)
        {
            settings.ThemeIndex = cboxTheme.SelectedIndex;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            dele.CallDelegate();
            Close();
        }

        private void btnCustom_Click(object sender, EventArgs e)
        {
            FormSettingsThemeEdit f = new FormSettingsThemeEdit(settings, logger, dele, core, pluginName);
            f.Icon = this.Icon;
            f.ApplyThemeing(core);
            f.StartPosition = FormStartPosition.CenterParent;
            // ShowDialog blocks until the editor closes. A form shown modally is not disposed when
            // it closes, so it is disposed here.
            f.ShowDialog();
            f.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            cboxTheme = new ComboBox();
            label1 = new Label();
            chkUseCustomColours = new CheckBox();
            btnSave = new Button();
            btnCustom = new Button();
            btnApply = new Button();
            SuspendLayout();
            // 
            // cboxTheme
            // 
            cboxTheme.DropDownStyle = ComboBoxStyle.DropDownList;
            cboxTheme.FormattingEnabled = true;
            cboxTheme.Location = new Point(72, 12);
            cboxTheme.Name = "cboxTheme";
            cboxTheme.Size = new Size(201, 23);
            cboxTheme.TabIndex = 0;
            // 

            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 15);
            label1.Name = "label1";
            label1.Size = new Size(46, 15);
            label1.TabIndex = 1;
            label1.Text = "Themes";
            // 
            // chkUseCustomColours
            // 
            chkUseCustomColours.AutoSize = true;
            chkUseCustomColours.Location = new Point(72, 45);
            chkUseCustomColours.Name = "chkUseCustomColours";
            chkUseCustomColours.Size = new Size(134, 19);
            chkUseCustomColours.TabIndex = 2;
            chkUseCustomColours.Text = "Use Custom Colours";
            chkUseCustomColours.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            btnSave.Location = new Point(324, 88);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(78, 31);
            btnSave.TabIndex = 3;
            btnSave.Text = "Save Theme";
            btnSave.UseVisualStyleBackColor = true;

            // 
            // btnCustom
            // 
            btnCustom.Location = new Point(212, 41);
            btnCustom.Name = "btnCustom";
            btnCustom.Size = new Size(61, 23);
            btnCustom.TabIndex = 4;
            btnCustom.Text = "Edit";
            btnCustom.UseVisualStyleBackColor = true;
            //
            //            btnApply
            //
            btnApply.Location = new Point(240, 88);
            btnApply.Name = "btnApply";
            btnApply.Size = new Size(78, 31);
            btnApply.TabIndex = 5;
            btnApply.Text = "Apply";
            btnApply.UseVisualStyleBackColor = true;

            // 
            // FormSettingsTheme
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(414, 131);
            Controls.Add(btnApply);
            Controls.Add(btnCustom);
            Controls.Add(btnSave);
            Controls.Add(chkUseCustomColours);
            Controls.Add(label1);
            Controls.Add(cboxTheme);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormSettingsTheme";
            Text = "FormSettingsTheme";
            Load += FormSettingsTheme_Load;
            btnApply.Click += new System.EventHandler(this.btnApply_Click);
            btnSave.Click += new System.EventHandler(this.btnSave_Click);
            btnCustom.Click += new System.EventHandler(this.btnCustom_Click);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private IContainer components;
        private GroupBox groupBox1;
        private ComboBox cboxTheme;
        private Label label1;
        private CheckBox chkUseCustomColours;
        private Button btnSave;
        private Button btnCustom;
        private Button btnApply;
    }
}
