/*
 * A settings dialog for the four Stellar Overlay notification colours (title, text, border,
 * background) and the switch that turns custom colours on. Load copies the values from
 * EvaluatorSettings into string fields and paints a swatch label for each. Double-clicking a
 * swatch or pressing Reset changes both those fields and the settings at once. Save cleans the
 * strings, stores them and sends the overlay plugin either "updateColours" or "UseDefaultColours"
 * through the core. Test sends the colours still being edited, without cleaning them, along with a
 * forced redraw and a sample notification.
 */
using Observatory.Framework;
using Observatory.Framework.Interfaces;
using GALDERO.Observatory;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using static GALDERO.Observatory.Utils;

namespace Evaluator
{
    public class FormSettingsStellarOverlay : Form
    {
        //reference to the Evaluator
        EvaluatorSettings settings;
        /// <summary>
        /// Source of the default colours that Reset applies.
        /// </summary>
        Evaluator evaluator;
        /// <summary>
        /// Host interface used to send plugin messages and notifications and to theme the colour
        /// picker.
        /// </summary>
        IObservatoryCore core;

        //used for sanitizing custom colours
        private string strTitleColour;
        /// <summary>
        /// These strings hold the colours being edited. Save and Test read them instead of the
        /// settings, so each colour change must update them as well.
        /// </summary>
        private string strTextColour;
        private string strBorderColour;
        private string strBackgroundColour;

        /// <summary>
        /// Disposed in Dispose only when non-null.
        /// </summary>
        private IContainer components;
        private Button btnSave;
        private GroupBox groupBox4;
        private CheckBox chkStOvCustomColours;
        private Label lblBackgroundColour;
        private Label lblBorderColour;
        private Label lblTextColour;
        private Label lblTitleColour;
        private Label lblBackground;
        private Label lblBorder;
        private Label lblText;
        private Label lblTitle;
        private Button btnCustomColours;
        private Label label8;
        private Button btnResetColours;

        /// <summary>
        /// Leaves settings, evaluator and core unset. Load and the button handlers dereference
        /// them, so a working form needs the three-argument constructor.
        /// </summary>
        public FormSettingsStellarOverlay()
        {
            InitializeComponent();
        }

        public FormSettingsStellarOverlay(Evaluator theWorker, EvaluatorSettings theSettings, IObservatoryCore theCore)
        {
            // The controls must exist before the references are stored, because Load uses both.
            InitializeComponent();
            evaluator = theWorker;
            settings = theSettings;
            core = theCore;
        }

        /// <summary>
        /// Checked is set before the CheckedChanged handler is attached, so this assignment does
        /// not fire the handler. The parameterless method is called directly to match visibility to
        /// the stored flag. The labels' designer Magenta colour is then replaced with the stored
        /// colours.
        /// </summary>
        private void FormSettingsStellarOverlay_Load(object sender, EventArgs e)
        {
            //stellar overlay
            chkStOvCustomColours.Checked = settings.UseCustomNotificationColours;
            ChkStOvCustomColours_CheckedChanged();
            strTitleColour = settings.TitleColorHex;
            strTextColour = settings.ColorHex;
            strBorderColour = settings.BorderColorHex;
            strBackgroundColour = settings.BackgroundColorHex;
            lblTitleColour.BackColor = Utils.StringToColor(strTitleColour);
            lblTextColour.BackColor = Utils.StringToColor(strTextColour);
            lblBorderColour.BackColor = Utils.StringToColor(strBorderColour);
            lblBackgroundColour.BackColor = Utils.StringToColor(strBackgroundColour);
            chkStOvCustomColours.CheckedChanged += new EventHandler(ChkStOvCustomColours_CheckedChanged);
            lblTitleColour.MouseDoubleClick += new MouseEventHandler(lblColour_DoubleClick);
            lblTextColour.MouseDoubleClick += new MouseEventHandler(lblColour_DoubleClick);
            lblBorderColour.MouseDoubleClick += new MouseEventHandler(lblColour_DoubleClick);
            lblBackgroundColour.MouseDoubleClick += new MouseEventHandler(lblColour_DoubleClick);
        }

        private void ChkStOvCustomColours_CheckedChanged(object sender, EventArgs e)
        {
            ChkStOvCustomColours_CheckedChanged();
        }

        /// <summary>
        /// Shows or hides every colour control together, keyed to the checkbox. The Test button is
        /// enabled and shown only when it is ticked. Reset is shown or hidden but never disabled.
        /// </summary>
        private void ChkStOvCustomColours_CheckedChanged()
        {
            lblBackgroundColour.Enabled = chkStOvCustomColours.Checked;
            lblTitleColour.Enabled = chkStOvCustomColours.Checked;
            lblTextColour.Enabled = chkStOvCustomColours.Checked;
            lblBorderColour.Enabled = chkStOvCustomColours.Checked;
            btnCustomColours.Enabled = chkStOvCustomColours.Checked;
            lblBackgroundColour.Visible = chkStOvCustomColours.Checked;
            lblTitleColour.Visible = chkStOvCustomColours.Checked;
            lblTextColour.Visible = chkStOvCustomColours.Checked;
            lblBorderColour.Visible = chkStOvCustomColours.Checked;
            btnCustomColours.Visible = chkStOvCustomColours.Checked;
            btnResetColours.Visible = chkStOvCustomColours.Checked;
            lblTitle.Visible = chkStOvCustomColours.Checked;
            lblText.Visible = chkStOvCustomColours.Checked;
            lblBorder.Visible = chkStOvCustomColours.Checked;
            lblBackground.Visible = chkStOvCustomColours.Checked;
        }

        /// <summary>
        /// Save runs first, so the message carries the cleaned values now in settings rather than
        /// the raw strings. The form closes whichever message is sent.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            Save();
            Dictionary<string, object> message;
            message = new Dictionary<string, object>
                {
                    { "titleColor", settings.TitleColorHex },
                    { "bodyColor",settings.ColorHex},
                    { "backgroundColor", settings.BackgroundColorHex},
                    { "borderColor", settings.BorderColorHex}
                };
            // When custom colours are off, no colour values go out, only a command with no
            // payload.
            if (settings.UseCustomNotificationColours == true)
            {
                //if using the custom colours send that message
                core.SendPluginMessage(settings.worker, PluginID.StellarOverlay,
                new PluginMessage("updateColours", message));
            }
            else
            {
                //otherwise send a message to use the plugin defaults
                core.SendPluginMessage(settings.worker, PluginID.StellarOverlay,
                new PluginMessage("UseDefaultColours"));
            }
            //lastly close the form
            this.Close();
        }


        /// <summary>
        /// Saves the colors of a Notification
        /// </summary>
        public void Save()
        {
            //Sanitize the color strings (make sure they are valid HTML colors) and save in settings
            settings.TitleColorHex = SanitizeStringToARGBString(strTitleColour);
            // Each colour goes through SanitizeStringToARGBString on its way into settings. The
            // checkbox state is stored only here, so closing without saving leaves the flag as it
            // was.
            settings.ColorHex = SanitizeStringToARGBString(strTextColour);
            settings.BorderColorHex = SanitizeStringToARGBString(strBorderColour);
            settings.BackgroundColorHex = SanitizeStringToARGBString(strBackgroundColour);
            settings.UseCustomNotificationColours = chkStOvCustomColours.Checked;
        }

        /// <summary>
        /// Opens a dialog to choose a Color and saves it in the settings
        /// </summary>
        private void lblColour_DoubleClick(Object sender, System.EventArgs e)
        {
            string theColourString;
            // The sender is cast directly. This handler is attached only to the four swatch labels
            // in Load.
            Label controlName = (Label)sender;

            // The swatch is identified by its designer Name string, so renaming a label in
            // InitializeComponent without changing these literals sends it to the fallback branch.
            if (controlName.Name == "lblTitleColour")
            {
                theColourString = settings.TitleColorHex;
            }
            else if (controlName.Name == "lblTextColour")
            {
                theColourString = settings.ColorHex;
            }
            else if (controlName.Name == "lblBorderColour")
            {
                theColourString = settings.BorderColorHex;
            }
            else if (controlName.Name == "lblBackgroundColour")
            {
                theColourString = settings.BackgroundColorHex;
            }
            else
            {
                //something went wrong so just go with a default colour (has to be transparent!)
                theColourString = "#80808080";
            }

            // The picker starts from the value currently held in settings and is disposed when the
            // block exits.
            using (FColorPicker cDlg = new FColorPicker(theColourString))
            {
                cDlg.StartPosition = FormStartPosition.CenterParent;

                cDlg.ApplyThemeing(core);

                //Displayed the Dialog as expected
                if (cDlg.ShowDialog() == DialogResult.OK)
                {
                    // On OK the chosen colour is written to settings straight away, before Save.
                    // If no name matched, only the swatch's BackColor changes.
                    if (controlName.Name == "lblTitleColour")
                    {
                        settings.TitleColorHex = cDlg.ColorAsARGB;
                        strTitleColour = cDlg.ColorAsARGB;
                    }
                    else if (controlName.Name == "lblTextColour")
                    {
                        settings.ColorHex = cDlg.ColorAsARGB;
                        strTextColour = cDlg.ColorAsARGB;
                    }
                    else if (controlName.Name == "lblBorderColour")
                    {
                        settings.BorderColorHex = cDlg.ColorAsARGB;
                        strBorderColour = cDlg.ColorAsARGB;
                    }
                    else if (controlName.Name == "lblBackgroundColour")
                    {
                        settings.BackgroundColorHex = cDlg.ColorAsARGB;
                        strBackgroundColour = cDlg.ColorAsARGB;
                    }
                    (sender as Label).BackColor = cDlg.Color;
                }
            }
        }

        /// <summary>
        /// Test leaves settings untouched and sends the unsanitised strings, so it can preview
        /// values that Save would later change.
        /// </summary>
        private void btnCustomColours_Click(object sender, EventArgs e)
        {
            //send specific notification colours
            Dictionary<string, object> message;
            // "force" is true here, which btnSave_Click never sends.
            message = new Dictionary<string, object>
                {
                    { "titleColor", strTitleColour },
                    { "bodyColor",strTextColour},
                    { "backgroundColor", strBackgroundColour},
                    { "borderColor", strBorderColour},
                    { "force", true}
                };
            // The colour update is sent before the clear and the sample notification, so the
            // overlay has the new colours when the sample arrives.
            core.SendPluginMessage(settings.worker,
                PluginID.StellarOverlay, new PluginMessage("updateColours", message));

            //clear the notification
            message = new Dictionary<string, object>
                {
                    { "linger", 15000L },
                };
            // 15000L makes the "linger" value a long, not an int.
            core.SendPluginMessage(settings.worker,
                PluginID.StellarOverlay, new PluginMessage("clear", message));

            // A NativeVisual notification titled "Custom Colours" that shows the colours just
            // sent.
            NotificationArgs args = new()
            {
                Sender = "Evaluator",
                Detail = "This notification shows the custom colours in use.",
                Title = "Custom Colours",
                Rendering = NotificationRendering.NativeVisual
            };
            core.SendNotification(args);
        }

        /// <summary>
        /// Copies the evaluator's four defaults into the edit fields and into settings at once,
        /// then repaints the swatches. UseCustomNotificationColours is not changed, and the overlay
        /// is not messaged until Save or Test.
        /// </summary>
        private void btnResetColours_Click(object sender, EventArgs e)
        {
            strTitleColour = evaluator.DefaultTitleColor;
            strTextColour = evaluator.DefaultTextColor;
            strBorderColour = evaluator.DefaultBorderColor;
            strBackgroundColour = evaluator.DefaultBackgroundColor;
            // The background is written to settings first and the title swatch is repainted before
            // the other three settings. The order has no effect, because every field ends up set
            // before the method returns.
            settings.BackgroundColorHex = strBackgroundColour;
            lblTitleColour.BackColor = Utils.StringToColor(strTitleColour);

            settings.TitleColorHex = strTitleColour;
            settings.ColorHex = strTextColour;
            settings.BorderColorHex = strBorderColour;

            lblTextColour.BackColor = Utils.StringToColor(strTextColour);
            lblBorderColour.BackColor = Utils.StringToColor(strBorderColour);
            lblBackgroundColour.BackColor = Utils.StringToColor(strBackgroundColour);

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not on the finalizer
            // path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base Form releases its own controls and window handle.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated stuff

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            btnSave = new Button();
            groupBox4 = new GroupBox();
            chkStOvCustomColours = new CheckBox();
            lblBackgroundColour = new Label();
            lblBorderColour = new Label();
            lblTextColour = new Label();
            lblTitleColour = new Label();
            lblBackground = new Label();
            lblBorder = new Label();
            lblText = new Label();
            lblTitle = new Label();
            btnCustomColours = new Button();
            label8 = new Label();
            btnResetColours = new Button();
            groupBox4.SuspendLayout();
            SuspendLayout();
            // 
            // btnSave
            // 
            btnSave.Location = new System.Drawing.Point(184, 209);
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(109, 29);
            btnSave.TabIndex = 5;
            btnSave.Text = "&Save";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += new EventHandler(btnSave_Click);
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(lblBackgroundColour);
            groupBox4.Controls.Add(lblBorderColour);
            groupBox4.Controls.Add(lblTextColour);
            groupBox4.Controls.Add(lblTitleColour);
            groupBox4.Controls.Add(lblBackground);
            groupBox4.Controls.Add(lblBorder);
            groupBox4.Controls.Add(lblText);
            groupBox4.Controls.Add(lblTitle);
            groupBox4.Controls.Add(btnCustomColours);
            groupBox4.Controls.Add(chkStOvCustomColours);
            groupBox4.Controls.Add(btnResetColours);
            groupBox4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            groupBox4.Location = new System.Drawing.Point(12, 43);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new System.Drawing.Size(281, 160);
            groupBox4.TabIndex = 6;
            groupBox4.TabStop = false;
            groupBox4.Text = "Notifications";
            // 
            // chkStOvCustomColours
            // 
            chkStOvCustomColours.AutoSize = true;
            chkStOvCustomColours.Font = new System.Drawing.Font("Segoe UI", 9F);
            chkStOvCustomColours.Location = new System.Drawing.Point(6, 22);
            chkStOvCustomColours.Name = "chkStOvCustomColours";
            chkStOvCustomColours.Size = new System.Drawing.Size(68, 19);
            chkStOvCustomColours.TabIndex = 122;
            chkStOvCustomColours.Text = "Custom:";
            chkStOvCustomColours.UseVisualStyleBackColor = true;
            // 
            // lblBackgroundColour
            // 
            lblBackgroundColour.BackColor = System.Drawing.Color.Magenta;
            lblBackgroundColour.BorderStyle = BorderStyle.FixedSingle;
            lblBackgroundColour.Location = new System.Drawing.Point(180, 130);
            lblBackgroundColour.Name = "lblBackgroundColour";
            lblBackgroundColour.Size = new System.Drawing.Size(29, 23);
            lblBackgroundColour.TabIndex = 121;
            // 
            // lblBorderColour
            // 
            lblBorderColour.BackColor = System.Drawing.Color.Magenta;
            lblBorderColour.BorderStyle = BorderStyle.FixedSingle;
            lblBorderColour.Location = new System.Drawing.Point(180, 101);
            lblBorderColour.Name = "lblBorderColour";
            lblBorderColour.Size = new System.Drawing.Size(29, 23);
            lblBorderColour.TabIndex = 120;
            // 
            // lblTextColour
            // 
            lblTextColour.BackColor = System.Drawing.Color.Magenta;
            lblTextColour.BorderStyle = BorderStyle.FixedSingle;
            lblTextColour.Location = new System.Drawing.Point(180, 72);
            lblTextColour.Name = "lblTextColour";
            lblTextColour.Size = new System.Drawing.Size(29, 23);
            lblTextColour.TabIndex = 119;
            // 
            // lblTitleColour
            // 
            lblTitleColour.BackColor = System.Drawing.Color.Magenta;
            lblTitleColour.BorderStyle = BorderStyle.FixedSingle;
            lblTitleColour.Location = new System.Drawing.Point(180, 43);
            lblTitleColour.Name = "lblTitleColour";
            lblTitleColour.Size = new System.Drawing.Size(29, 23);
            lblTitleColour.TabIndex = 118;
            // 
            // lblBackground
            // 
            lblBackground.AutoSize = true;
            lblBackground.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblBackground.Location = new System.Drawing.Point(6, 131);
            lblBackground.Name = "lblBackground";
            lblBackground.Size = new System.Drawing.Size(110, 15);
            lblBackground.TabIndex = 117;
            lblBackground.Text = "Background Colour:";
            // 
            // lblBorder
            // 
            lblBorder.AutoSize = true;
            lblBorder.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblBorder.Location = new System.Drawing.Point(6, 102);
            lblBorder.Name = "lblBorder";
            lblBorder.Size = new System.Drawing.Size(81, 15);
            lblBorder.TabIndex = 116;
            lblBorder.Text = "Border Colour:";
            // 
            // lblText
            // 
            lblText.AutoSize = true;
            lblText.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblText.Location = new System.Drawing.Point(6, 73);
            lblText.Name = "lblText";
            lblText.Size = new System.Drawing.Size(67, 15);
            lblText.TabIndex = 115;
            lblText.Text = "Text Colour:";
            // 
            // lblTitle
            // 
            lblTitle.AutoSize = true;
            lblTitle.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblTitle.Location = new System.Drawing.Point(6, 44);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new System.Drawing.Size(68, 15);
            lblTitle.TabIndex = 114;
            lblTitle.Text = "Title Colour:";
            // 
            // btnCustomColours
            // 
            btnCustomColours.Font = new System.Drawing.Font("Segoe UI", 9F);
            btnCustomColours.Location = new System.Drawing.Point(215, 130);
            btnCustomColours.Name = "btnCustomColours";
            btnCustomColours.Size = new System.Drawing.Size(55, 23);
            btnCustomColours.TabIndex = 7;
            btnCustomColours.Text = "Test";
            btnCustomColours.UseVisualStyleBackColor = true;
            btnCustomColours.Click += new EventHandler(btnCustomColours_Click);
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(12, 9);
            label8.Name = "label8";
            label8.Padding = new Padding(0, 8, 0, 8);
            label8.Size = new System.Drawing.Size(430, 31);
            label8.TabIndex = 7;
            label8.Text = "Custom notification colours (applicable to all windowed and overlay notifications)";
            // 
            // btnResetColours
            // 
            btnResetColours.Font = new System.Drawing.Font("Segoe UI", 9F);
            btnResetColours.Location = new System.Drawing.Point(215, 101);
            btnResetColours.Name = "btnResetColours";
            btnResetColours.Size = new System.Drawing.Size(55, 23);
            btnResetColours.TabIndex = 8;
            btnResetColours.Text = "Reset";
            btnResetColours.UseVisualStyleBackColor = true;
            btnResetColours.Click += new EventHandler(btnResetColours_Click);
            // 
            // FormSettingsStellarOverlay
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(445, 255);
            Controls.Add(label8);
            Controls.Add(groupBox4);
            Controls.Add(btnSave);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormSettingsStellarOverlay";
            Text = "Stellar Overlay Settings";
            Load += new EventHandler(FormSettingsStellarOverlay_Load);
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
