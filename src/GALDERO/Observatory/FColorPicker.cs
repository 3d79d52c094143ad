/*
 * Lets the user build an ARGB colour from four 0–255 sliders, each mirrored by a text box, and
 * previews it on a translucent label laid over a tiled checkerboard. Slider and text-box handlers
 * find their partner control by swapping the "trkBar"/"txt" name prefix. They share the
 * doingUpdate flag so that one control's change is not echoed back by the other. Every change ends
 * in updateColorLabel, which rebuilds Color from the sliders. The constructors that take a colour
 * must call setUpCMenu and then Initialise, because only Initialise attaches the change handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Observatory.Framework.Interfaces;

namespace GALDERO.Observatory
{
    public class FColorPicker : Form
    {
        /// <summary>
        /// Current colour, read by the caller after the dialog closes. It is rebuilt from the four
        /// slider values on every update, so the sliders are the source of truth.
        /// </summary>
        public Color Color;
        /// <summary>
        /// Re-entrancy guard: while true, the slider and text handlers ignore the change events
        /// raised by their own programmatic updates.
        /// </summary>
        bool doingUpdate = false;
        ContextMenuStrip cMenu;
        private IContainer components;
        private TrackBarCustom trkBarR;
        private TrackBarCustom trkBarG;
        private TrackBarCustom trkBarB;
        private TrackBarCustom trkBarA;
        private Label labelR;
        private Label labelG;
        private Label labelB;
        private Label labelA;
        private TextBox txtR;
        private TextBox txtG;
        private TextBox txtB;
        private TextBox txtA;
        private Button button1;
        private Button button2;
        private PictureBox pictureBox1;
        private TransparentLabel lblColor;

        public FColorPicker()
        {
            InitializeComponent();
            // Only sets the field. The sliders, text boxes and context menu are not set up by this
            // constructor.
            Color = System.Drawing.Color.FromArgb(255, 255, 255);
        }

        public FColorPicker(Color color)
        {
            InitializeComponent();
            Color = color;
            setUpCMenu();
            Initialise();
        }

        public FColorPicker(string colorstring)
        {
            InitializeComponent();
            // A hex string such as "#FF00FF00" loses its '#' and parses as opaque green. A
            // six-digit string like "00FF00" gives alpha 0, which is fully transparent.
            Color = StringToColor(colorstring);
            setUpCMenu();
            Initialise();
        }

        private void setUpCMenu()
        {
            cMenu = new ContextMenuStrip();
            cMenu.Items.Add("Copy Current Color to Clipboard");
            cMenu.Items.Add("Paste Color from Clipboard");

            pictureBox1.MouseClick += LblColor_MouseClick;
            lblColor.MouseClick += LblColor_MouseClick;

            cMenu.ItemClicked += CMenu_ItemClicked;
        }

        private void Initialise()
        {
            Bitmap backImage;
            // Set before the slider values are assigned so that any handler already attached
            // leaves them alone.
            doingUpdate = true;

            trkBarR.Value = Color.R;
            trkBarR.ForeColor = Color.Red;
            txtR.Text = $"{Color.R}";

            trkBarG.Value = Color.G;
            trkBarG.ForeColor = Color.Green;
            txtG.Text = $"{Color.G}";

            trkBarB.Value = Color.B;
            trkBarB.ForeColor = Color.Blue;
            txtB.Text = $"{Color.B}";

            trkBarA.Value = Color.A;
            trkBarA.ForeColor = Color.DarkGray;
            txtA.Text = $"{Color.A}";
            // Reads the sliders back into Color, so Color always matches what the controls show.
            updateColorLabel();

            trkBarR.ValueChanged += TrkBar_ValueChanged;
            trkBarG.ValueChanged += TrkBar_ValueChanged;
            trkBarB.ValueChanged += TrkBar_ValueChanged;
            trkBarA.ValueChanged += TrkBar_ValueChanged;

            txtR.TextChanged += Txt_TextChanged;
            txtG.TextChanged += Txt_TextChanged;
            txtB.TextChanged += Txt_TextChanged;
            txtA.TextChanged += Txt_TextChanged;

            // A 16×16 tile with two darker 8×8 squares on its diagonal; tiling it across the
            // picture box gives the checkerboard.
            backImage = new Bitmap(16, 16);
            using (Graphics gfx = Graphics.FromImage(backImage))
            using (Brush light = new SolidBrush(System.Drawing.Color.FromArgb(191, 191, 191)), dark = new SolidBrush(System.Drawing.Color.FromArgb(143, 143, 143)))
            {
                gfx.FillRectangle(light, 0, 0, 16, 16);  // Background colour
                gfx.FillRectangle(dark, 0, 0, 8, 8);  // top left
                gfx.FillRectangle(dark, 8, 8, 8, 8);  // bottom right
            }

            pictureBox1.Image?.Dispose();
            pictureBox1.Image = backImage;
            PictureBoxExtension.TileImage(pictureBox1);
            backImage.Dispose();

            // Keeps the checkerboard behind lblColor so the translucent preview is drawn over it.
            pictureBox1.SendToBack();

            doingUpdate = false;
        }

        private void CMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Any clipboard or parse exception is swallowed, and the click then has no effect.
            try
            {
                if (e.ClickedItem.Text == "Copy Current Color to Clipboard")
                {
                    Clipboard.SetText(ColorAsARGB);
                }
                else if (e.ClickedItem.Text == "Paste Color from Clipboard")
                {
                    string theText = Clipboard.GetText();
                    // Only exactly eight characters, the AARRGGBB form that ColorAsARGB produces,
                    // are accepted. Text with a '#' prefix or six digits is ignored. This parses
                    // with Utils.StringToColor, not the local StringToColor.
                    if (theText.Length == 8)
                    {
                        Color = Utils.StringToColor(theText);
                        Initialise();
                    }
                }
            }
            catch (Exception) { }
        }

        private void LblColor_MouseClick(object sender, MouseEventArgs e)
        {
            // The menu opens at the cursor's screen position, whichever of the two controls was
            // clicked.
            if (e.Button == MouseButtons.Right)
                cMenu.Show(Cursor.Position.X, Cursor.Position.Y);
        }

        public string ColorAsARGB
        {
            get
            {
                // Alpha first, two uppercase hex digits per channel: A=128, R=255, G=0, B=16 gives
                // "80FF0010".
                return $"{Color.A:X2}{Color.R:X2}{Color.G:X2}{Color.B:X2}";
            }
        }

        private void Txt_TextChanged(object sender, EventArgs e)
        {
            if (!doingUpdate)
            {
                doingUpdate = true;
                TextBox TheTB = (TextBox)sender;

                Utils.SanitizeTextToInt(TheTB, 0, 255, 0, true);
                if (TheTB.Text.Length == 2 && TheTB.SelectionStart == 1 && TheTB.Text.EndsWith("0"))
                {
                    TheTB.Text = TheTB.Text.TrimEnd('0');
                    TheTB.SelectionStart = 1;
                }

                int val;
                // Partner lookup by name, for example "txtG" becomes "trkBarG". Renaming a control
                // breaks the link, and the null check then skips the slider update.
                Control theTrkbar = this.FindControl(TheTB.Name.Replace("txt", "trkBar"));
                // Non-numeric text leaves the slider unchanged, yet the preview is still refreshed
                // from the sliders below.
                if (theTrkbar != null && int.TryParse(TheTB.Text, out val))
                    ((TrackBar)theTrkbar).Value = val;
                updateColorLabel();
                doingUpdate = false;
            }
        }

        private void TrkBar_ValueChanged(object sender, EventArgs e)
        {
            if (!doingUpdate)
            {
                doingUpdate = true;
                TrackBarCustom theTB = (TrackBarCustom)sender;

                // The reverse mapping: "trkBarA" becomes "txtA".
                Control theTextBox = this.FindControl(theTB.Name.Replace("trkBar", "txt"));
                if (theTextBox != null)
                    theTextBox.Text = $"{theTB.Value}";
                updateColorLabel();
                doingUpdate = false;
            }
        }

        void updateColorLabel()
        {
            // Built from the sliders alone, so text that never reached a slider has no effect on
            // Color.
            Color = System.Drawing.Color.FromArgb(trkBarA.Value, trkBarR.Value, trkBarG.Value, trkBarB.Value);
            // The alpha value, from 0 to 255, is passed straight to the label's Opacity.
            lblColor.Opacity = trkBarA.Value;
            lblColor.TransparentBackColor = Color;
        }

        private void FColorPicker_Load(object sender, EventArgs e)
        {

        }

        public void ApplyThemeing(IObservatoryCore core)
        {
            // Registers the whole form with the host for theming, then removes the preview and
            // sliders from it. Their channel colours are reapplied afterwards so the theme does
            // not leave them changed.
            core.RegisterControl(this);
            core.UnregisterControl(lblColor);
            core.UnregisterControl(trkBarR);
            core.UnregisterControl(trkBarG);
            core.UnregisterControl(trkBarB);
            core.UnregisterControl(trkBarA);
            trkBarR.ForeColor = System.Drawing.Color.Red;
            trkBarG.ForeColor = System.Drawing.Color.Green;
            trkBarB.ForeColor = System.Drawing.Color.Blue;
            trkBarA.ForeColor = System.Drawing.Color.DarkGray;
        }

        private Color StringToColor(string theText)
        {
            int rgbvalue;
            // A leading '#' is optional; every leading '#' is removed.
            theText = theText.TrimStart('#');
            try
            {
                // HexNumber parsing treats eight digits as a 32-bit pattern, so the alpha byte
                // lands in the top byte of the value passed to FromArgb.
                rgbvalue = int.Parse(theText, System.Globalization.NumberStyles.HexNumber);
            } catch
            {
                // On a parse failure, a fixed fallback colour is used instead of an exception.
                rgbvalue = 16711935;
            }
            return System.Drawing.Color.FromArgb(rgbvalue);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Signals the caller to read Color; Close then ends the modal dialog.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class, so the null-conditional call keeps
            // disposal from failing.
            if (disposing)
                components?.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            labelR = new Label();
            labelG = new Label();
            labelB = new Label();
            labelA = new Label();
            lblColor = new TransparentLabel();
            trkBarR = new TrackBarCustom();
            trkBarG = new TrackBarCustom();
            trkBarB = new TrackBarCustom();
            trkBarA = new TrackBarCustom();
            txtR = new TextBox();
            txtG = new TextBox();
            txtB = new TextBox();
            txtA = new TextBox();
            button1 = new Button();
            button2 = new Button();
            pictureBox1 = new PictureBox();
            ((ISupportInitialize)trkBarR).BeginInit();
            ((ISupportInitialize)trkBarG).BeginInit();
            ((ISupportInitialize)trkBarB).BeginInit();
            ((ISupportInitialize)trkBarA).BeginInit();
            ((ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // labelR
            // 
            labelR.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            labelR.Location = new System.Drawing.Point(11, 54);
            labelR.Name = "labelR";
            labelR.Size = new System.Drawing.Size(24, 23);
            labelR.TabIndex = 5;
            labelR.Text = "R:";
            labelR.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelG
            // 
            labelG.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            labelG.Location = new System.Drawing.Point(11, 83);
            labelG.Name = "labelG";
            labelG.Size = new System.Drawing.Size(24, 23);
            labelG.TabIndex = 6;
            labelG.Text = "G:";
            labelG.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelB
            // 
            labelB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            labelB.Location = new System.Drawing.Point(11, 112);
            labelB.Name = "labelB";
            labelB.Size = new System.Drawing.Size(24, 23);
            labelB.TabIndex = 7;
            labelB.Text = "B:";
            labelB.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelA
            // 
            labelA.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            labelA.Location = new System.Drawing.Point(11, 141);
            labelA.Name = "labelA";
            labelA.Size = new System.Drawing.Size(24, 23);
            labelA.TabIndex = 8;
            labelA.Text = "A:";
            labelA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblColor
            // 
            lblColor.Location = new System.Drawing.Point(44, 9);
            lblColor.Name = "lblColor";
            lblColor.Opacity = 50;
            lblColor.Size = new System.Drawing.Size(201, 45);
            lblColor.TabIndex = 16;
            lblColor.BackColor = System.Drawing.Color.Transparent;
            lblColor.TransparentBackColor = System.Drawing.Color.Blue;
            lblColor.BorderStyle = BorderStyle.FixedSingle;
            lblColor.Enabled = false;
            // 
            // trkBarR
            // 
            trkBarR.AutoSize = false;
            trkBarR.LargeChange = 8;
            trkBarR.Location = new System.Drawing.Point(44, 54);
            trkBarR.Maximum = 255;
            trkBarR.Name = "trkBarR";
            trkBarR.Size = new System.Drawing.Size(201, 23);
            trkBarR.TabIndex = 17;
            trkBarR.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // trkBarG
            // 
            trkBarG.AutoSize = false;
            trkBarG.LargeChange = 8;
            trkBarG.Location = new System.Drawing.Point(44, 83);
            trkBarG.Maximum = 255;
            trkBarG.Name = "trkBarG";
            trkBarG.Size = new System.Drawing.Size(201, 23);
            trkBarG.TabIndex = 18;
            trkBarG.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // trkBarB
            // 
            trkBarB.AutoSize = false;
            trkBarB.LargeChange = 8;
            trkBarB.Location = new System.Drawing.Point(44, 112);
            trkBarB.Maximum = 255;
            trkBarB.Name = "trkBarB";
            trkBarB.Size = new System.Drawing.Size(201, 23);
            trkBarB.TabIndex = 19;
            trkBarB.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // trkBarA
            // 
            trkBarA.AutoSize = false;
            trkBarA.LargeChange = 8;
            trkBarA.Location = new System.Drawing.Point(44, 141);
            trkBarA.Maximum = 255;
            trkBarA.Name = "trkBarA";
            trkBarA.Size = new System.Drawing.Size(201, 23);
            trkBarA.TabIndex = 20;
            trkBarA.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // txtR
            // 
            txtR.Location = new System.Drawing.Point(251, 54);
            txtR.Name = "txtR";
            txtR.Size = new System.Drawing.Size(56, 23);
            txtR.TabIndex = 9;
            // 
            // txtG
            // 
            txtG.Location = new System.Drawing.Point(251, 83);
            txtG.Name = "txtG";
            txtG.Size = new System.Drawing.Size(56, 23);
            txtG.TabIndex = 10;
            // 
            // txtB
            // 
            txtB.Location = new System.Drawing.Point(251, 112);
            txtB.Name = "txtB";
            txtB.Size = new System.Drawing.Size(56, 23);
            txtB.TabIndex = 11;
            // 
            // txtA
            // 
            txtA.Location = new System.Drawing.Point(251, 141);
            txtA.Name = "txtA";
            txtA.Size = new System.Drawing.Size(56, 23);
            txtA.TabIndex = 12;
            // 
            // button1
            // 
            button1.Location = new System.Drawing.Point(154, 174);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(72, 26);
            button1.TabIndex = 13;
            button1.Text = "OK";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new System.EventHandler(button1_Click);
            // 
            // button2
            // 
            button2.Location = new System.Drawing.Point(76, 174);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(72, 26);
            button2.TabIndex = 14;
            button2.Text = "Cancel";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new System.EventHandler(button2_Click);
            // 
            // pictureBox1
            // 
            pictureBox1.Location = new System.Drawing.Point(44, 9);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(201, 45);
            pictureBox1.TabIndex = 15;
            pictureBox1.TabStop = false;
            // 
            // FColorPicker
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            ClientSize = new System.Drawing.Size(349, 212);
            Controls.Add(trkBarA);
            Controls.Add(trkBarB);
            Controls.Add(trkBarG);
            Controls.Add(trkBarR);
            Controls.Add(lblColor);
            Controls.Add(pictureBox1);
            Controls.Add(button2);
            Controls.Add(button1);
            Controls.Add(txtA);
            Controls.Add(txtB);
            Controls.Add(txtG);
            Controls.Add(txtR);
            Controls.Add(labelA);
            Controls.Add(labelB);
            Controls.Add(labelG);
            Controls.Add(labelR);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FColorPicker";
            Text = "Colour Picker";
            Load += FColorPicker_Load;
            ((ISupportInitialize)trkBarR).EndInit();
            ((ISupportInitialize)trkBarG).EndInit();
            ((ISupportInitialize)trkBarB).EndInit();
            ((ISupportInitialize)trkBarA).EndInit();
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
    }

}
