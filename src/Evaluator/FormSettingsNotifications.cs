/*
 * Lets the user edit the four notification options and the position of the persistent
 * notifications. InitializeComponent builds a label and three check boxes per row from OptionNames
 * and RenderingNames. The Load event copies the settings into the controls, and Save copies them
 * back and closes. Rows are matched to the Options array by index, so the two must keep the same
 * order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALDERO.Observatory;
#pragma warning disable CA1416

namespace Evaluator
{
    /// <summary>
    /// Edits the four notifications of the settings (Popup, Voice and Plugin for each) and the
    /// position of the persistent ones. Save writes the controls back and closes the form.
    /// </summary>
    public class FormSettingsNotifications : Form
    {
        /// <summary>
        /// Row titles; their order must match Options, and their count, together with
        /// RenderingNames, sizes chkOptions.
        /// </summary>
        private static readonly string[] OptionNames = { "Bodies worth mapping", "Efficient route", "DSS persistent", "Always persistent" };
        private static readonly string[] RenderingNames = { "Popup", "Voice", "Plugin" };

        private EvaluatorSettings settings;
        private System.ComponentModel.IContainer components;
        private Button btnSave;
        private GroupBox gboxNotificationOptions;
        private CheckBox[,] chkOptions;
        private Label lblPositionX;
        private Label lblPositionY;
        private TextBox txtPositionX;
        private TextBox txtPositionY;

        public FormSettingsNotifications(EvaluatorSettings theSettings)
        {
            InitializeComponent();
            settings = theSettings;
        }

        /// <summary>
        /// A new array on each call, in OptionNames order.
        /// </summary>
        private NotificationOptions[] Options => new[] { settings.Notifications.BodiesWorthMapping, settings.Notifications.EfficientRoute, settings.Notifications.DSSPersistent, settings.Notifications.AlwaysPersistent };

        /// <summary>
        /// The Load event fires after the constructor has assigned settings, although
        /// InitializeComponent runs before that assignment.
        /// </summary>
        private void FormSettingsNotifications_Load(object sender, EventArgs e)
        {
            NotificationOptions[] options = Options;
            for (int row = 0; row < options.Length; row++)
            {
                // Column 0 is Popup, 1 Voice and 2 Plugin, as in RenderingNames and btnSave_Click.
                chkOptions[row, 0].Checked = options[row].Popup;
                chkOptions[row, 1].Checked = options[row].Voice;
                chkOptions[row, 2].Checked = options[row].Plugin;
            }
            txtPositionX.Text = settings.Notifications.PersistentPositionX.ToString();
            txtPositionY.Text = settings.Notifications.PersistentPositionY.ToString();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            NotificationOptions[] options = Options;
            for (int row = 0; row < options.Length; row++)
            {
                options[row].Popup = chkOptions[row, 0].Checked;
                options[row].Voice = chkOptions[row, 1].Checked;
                options[row].Plugin = chkOptions[row, 2].Checked;
            }
            // The text goes through Utils.SanitizeTextToInt with bounds 0 and 100 and the value 80
            // here, and 25 for Y.
            settings.Notifications.PersistentPositionX = Utils.SanitizeTextToInt(txtPositionX, 0, 100, 80, false);
            settings.Notifications.PersistentPositionY = Utils.SanitizeTextToInt(txtPositionY, 0, 100, 25, false);

            // Only Save writes the settings; closing the form any other way leaves them as they
            // were.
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
        /// Each check box goes at (180 + 100 × column, 47 + 25 × row) with tab index row × 3 +
        /// column. Row 2's Voice box sits at (280, 97) with tab index 7, and 12 and 13 are left for
        /// the position boxes.
        /// </summary>
        private void InitializeComponent()
        {
            btnSave = new Button();
            gboxNotificationOptions = new GroupBox();
            chkOptions = new CheckBox[OptionNames.Length, RenderingNames.Length];
            lblPositionX = new Label();
            lblPositionY = new Label();
            txtPositionX = new TextBox();
            txtPositionY = new TextBox();
            gboxNotificationOptions.SuspendLayout();
            SuspendLayout();
            // 
            // btnSave
            // 
            btnSave.Location = new Point(392, 194);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(121, 27);
            btnSave.TabIndex = 1;
            btnSave.Text = "Save";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += new EventHandler(btnSave_Click);
            // 
            // gboxNotificationOptions: a row per notification, a column per way of showing it
            // 
            for (int row = 0; row < OptionNames.Length; row++)
            {
                var lblOption = new Label();
                lblOption.AutoSize = true;
                lblOption.Font = new Font("Segoe UI", 9F);
                lblOption.Location = new Point(6, 49 + row * 25);
                lblOption.Name = "lblOption" + row;
                lblOption.Text = OptionNames[row];
                gboxNotificationOptions.Controls.Add(lblOption);
                for (int column = 0; column < RenderingNames.Length; column++)
                {
                    var chkOption = new CheckBox();
                    chkOption.AutoSize = true;
                    chkOption.Font = new Font("Segoe UI", 9F);
                    chkOption.Location = new Point(180 + column * 100, 47 + row * 25);
                    chkOption.Name = "chkOption" + row + RenderingNames[column];
                    chkOption.TabIndex = row * RenderingNames.Length + column;
                    chkOption.Text = RenderingNames[column];
                    chkOption.UseVisualStyleBackColor = true;
                    chkOptions[row, column] = chkOption;
                    gboxNotificationOptions.Controls.Add(chkOption);
                }
            }
            gboxNotificationOptions.Controls.Add(lblPositionX);
            gboxNotificationOptions.Controls.Add(txtPositionX);
            gboxNotificationOptions.Controls.Add(lblPositionY);
            gboxNotificationOptions.Controls.Add(txtPositionY);
            gboxNotificationOptions.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            gboxNotificationOptions.Location = new Point(12, 12);
            gboxNotificationOptions.Name = "gboxNotificationOptions";
            gboxNotificationOptions.Size = new Size(501, 176);
            gboxNotificationOptions.TabIndex = 2;
            gboxNotificationOptions.TabStop = false;
            gboxNotificationOptions.Text = "Notification Options";
            // 
            // lblPositionX
            // 
            lblPositionX.AutoSize = true;
            lblPositionX.Font = new Font("Segoe UI", 9F);
            lblPositionX.Location = new Point(6, 25);
            lblPositionX.Name = "lblPositionX";
            lblPositionX.Text = "Persistent position X (%)";
            // 
            // txtPositionX
            // 
            txtPositionX.Location = new Point(180, 22);
            txtPositionX.Name = "txtPositionX";
            txtPositionX.Size = new Size(60, 23);
            txtPositionX.TabIndex = 12;
            // 
            // lblPositionY
            // 
            lblPositionY.AutoSize = true;
            lblPositionY.Font = new Font("Segoe UI", 9F);
            lblPositionY.Location = new Point(260, 25);
            lblPositionY.Name = "lblPositionY";
            lblPositionY.Text = "Y (%)";
            // 
            // txtPositionY
            // 
            txtPositionY.Location = new Point(310, 22);
            txtPositionY.Name = "txtPositionY";
            txtPositionY.Size = new Size(60, 23);
            txtPositionY.TabIndex = 13;
            // 
            // FormSettingsNotifications
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(525, 230);
            Controls.Add(gboxNotificationOptions);
            Controls.Add(btnSave);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            Name = "FormSettingsNotifications";
            Text = "Notification Settings";
            Load += new EventHandler(FormSettingsNotifications_Load);
            gboxNotificationOptions.ResumeLayout(false);
            gboxNotificationOptions.PerformLayout();
            ResumeLayout(false);
        }
    }
}
#pragma warning restore CA1416
