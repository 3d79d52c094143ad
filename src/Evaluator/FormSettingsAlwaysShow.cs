using GALDERO.Observatory;

namespace Evaluator;

/// <summary>
/// Settings for the Always Show objects on the System Map
/// </summary>
public partial class FormSettingsAlwaysShow : Form
{
    /// <summary>
    /// The instance of EvaluatorSettings that handles this Form
    /// </summary>
    private EvaluatorSettings settings;

    /// <summary>
    /// The FormSettingsAlwaysShow default constructor. Creates a new instance of EvaluatorSettings.
    /// </summary>
    public FormSettingsAlwaysShow()
    {
        InitializeComponent();
        settings = new EvaluatorSettings();
    }

    /// <summary>
    /// The overloaded constructor for FormSettingsAlwaysShow that takes an EvaluatorSettings instance.
    /// </summary>
    /// <param name="theSettings"></param>
    public FormSettingsAlwaysShow(EvaluatorSettings theSettings)
    {
        InitializeComponent();
        settings = theSettings;
    }

    /// <summary>
    /// The form's load event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FormSettingsAlwaysShow_Load(object sender, EventArgs e)
    {
            chkShowMainStar.Checked = settings.AlwaysShowMain;
            chkShowELWs.Checked = settings.AlwaysShowELW;
            chkShowWaterWorlds.Checked = settings.AlwaysShowWW;
            chkShowAmmoniaWorlds.Checked = settings.AlwaysShowAW;
            chkShowTerraformables.Checked = settings.AlwaysShowTerraformables;
            chkShowAtmosphericLandables.Checked = settings.AlwaysShowAtmospherics;
            chkShowAtmosphericsWithBios.Checked = settings.AlwaysShowAtmosphericsBios;
            chkShowNonAtmosphericsWithBios.Checked = settings.AlwaysShowNonAtmosphericsBios;
            chkShowBIHighValue.Checked = settings.AlwaysShowBIHighValue;
            chkShowBIPersonalCodex.Checked = settings.AlwaysShowBIPersonalCodex;
            chkShowBIGalacticCodex.Checked = settings.AlwaysShowBIGalacticCodex;
            chkShowBIMarked.Checked = settings.AlwaysShowBIMarked;
        btnHelpAlwaysShow.Click += new EventHandler(BtnHelpAlwaysShow_Click);
    }

    /// <summary>
    /// Event Handler for the "?" button next to Show EDSM Details that displays a MessageBox with instructions
    /// on how to popout the details window.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BtnHelpPopoutDisplay_Click(object sender, EventArgs e)
    {
        MessageBox.Show(
            "To display EDSM and EDSM2 information in a popout window, check the box in left column DectFSS->Display EDSM Details.\n" +
                        "And, uncheck the box in right column DectFSS->EDSM Details Save this window open?"
            , "Popout EDSM/EDSM2 Instructions"
            , MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Event Handler for the "?" button next to 'Always Show' to display a MessageBox with a detailed explanation.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BtnHelpAlwaysShow_Click(object sender, EventArgs e)
    {
        MessageBox.Show("In addition to what has been selected in the main window, planets meeting the set criteria will be shown. For example, " +
                                "if you continue to select \"TF\" in the main window and also select \"High BIOs\", the map will show all TFs as well as planets with high bio " +
                                "(value ≥ 1,000,000 cr) potential."
            , "Always Show Objects with Certain Value(s)"
            , MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Sanitize a textbox with an integer value
    /// </summary>
    /// <param name="tb">The Textbox to sanitize</param>
    /// <param name="lowerbound">Lowest allowable value</param>
    /// <param name="upperbound">Highest allowable value</param>
    /// <param name="errorvalue">Value to use if the textbox isn't an integer within the bounds</param>
    /// <returns>Integer value to save in settings</returns>
    private int SanitizeTextToInt(TextBox tb, int lowerbound, int upperbound, int errorvalue)
    {
        int newvalue = errorvalue;

        if (int.TryParse(tb.Text, out newvalue))
        {
            if (newvalue < lowerbound || newvalue > upperbound)
            {
                tb.Text = $"{errorvalue}";
                newvalue = errorvalue;
            }
        }
        else
        {

            tb.Text = $"{errorvalue}";
            newvalue = errorvalue;
        }

        return newvalue;

    }

    /// <summary>
    /// Save the chosen settings and close the form
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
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
        Evaluator.EvalLogger.LogLevel = settings.VerboseLogging ? LogLevel.Verbose : LogLevel.Debug;
        
            Close();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing"></param>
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
        gboxAlwaysShow = new GroupBox();
        chkShowAmmoniaWorlds = new CheckBox();
        chkShowMainStar = new CheckBox();
        btnSave = new Button();
        chkShowTerraformables = new CheckBox();
        chkShowWaterWorlds = new CheckBox();
        chkShowELWs = new CheckBox();
        chkShowAtmosphericLandables = new CheckBox();
        chkShowNonAtmosphericsWithBios = new CheckBox();
        chkShowAtmosphericsWithBios = new CheckBox();
        chkShowBIHighValue = new CheckBox();
        chkShowBIPersonalCodex = new CheckBox();
        chkShowBIGalacticCodex = new CheckBox();
        btnHelpAlwaysShow = new Button();
        chkShowBIMarked = new CheckBox();
        gboxAlwaysShow.SuspendLayout();
        SuspendLayout();
        // 
        // gboxAlwaysShow
        // 
        gboxAlwaysShow.Controls.Add(chkShowELWs);
        gboxAlwaysShow.Controls.Add(chkShowMainStar);
        gboxAlwaysShow.Controls.Add(chkShowAmmoniaWorlds);
        gboxAlwaysShow.Controls.Add(chkShowWaterWorlds);
        gboxAlwaysShow.Controls.Add(chkShowTerraformables);
        gboxAlwaysShow.Controls.Add(chkShowAtmosphericLandables);
        gboxAlwaysShow.Controls.Add(chkShowAtmosphericsWithBios);
        gboxAlwaysShow.Controls.Add(chkShowNonAtmosphericsWithBios);
        gboxAlwaysShow.Controls.Add(chkShowBIHighValue);
        gboxAlwaysShow.Controls.Add(chkShowBIPersonalCodex);
        gboxAlwaysShow.Controls.Add(chkShowBIGalacticCodex);
        gboxAlwaysShow.Controls.Add(chkShowBIMarked);
        gboxAlwaysShow.Controls.Add(btnHelpAlwaysShow);
        gboxAlwaysShow.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
        gboxAlwaysShow.Location = new Point(8, 12);
        gboxAlwaysShow.Name = "gboxAlwaysShow";
        gboxAlwaysShow.Size = new Size(681, 221);
        gboxAlwaysShow.TabIndex = 0;
        gboxAlwaysShow.TabStop = false;
        gboxAlwaysShow.Text = "Always Show Planets with Value(s)";
        // 
        // chkShowMainStar
        // 
        chkShowMainStar.AutoSize = true;
        chkShowMainStar.Font = new Font("Segoe UI", 9F);
        chkShowMainStar.Location = new Point(6, 22);
        chkShowMainStar.Name = "chkShowMainStar";
        chkShowMainStar.Size = new Size(76, 19);
        chkShowMainStar.TabIndex = 0;
        chkShowMainStar.Text = "Main Star";
        chkShowMainStar.UseVisualStyleBackColor = true;
        // 
        // chkShowELWs
        // 
        chkShowELWs.AutoSize = true;
        chkShowELWs.Font = new Font("Segoe UI", 9F);
        chkShowELWs.Location = new Point(6, 47);
        chkShowELWs.Name = "chkShowELWs";
        chkShowELWs.Size = new Size(114, 19);
        chkShowELWs.TabIndex = 1;
        chkShowELWs.Text = "Earthlike Worlds";
        chkShowELWs.UseVisualStyleBackColor = true;
        // 
        // chkShowWaterWorlds
        // 
        chkShowWaterWorlds.AutoSize = true;
        chkShowWaterWorlds.Font = new Font("Segoe UI", 9F);
        chkShowWaterWorlds.Location = new Point(6, 72);
        chkShowWaterWorlds.Name = "chkShowWaterWorlds";
        chkShowWaterWorlds.Size = new Size(95, 19);
        chkShowWaterWorlds.TabIndex = 2;
        chkShowWaterWorlds.Text = "Water Worlds";
        chkShowWaterWorlds.UseVisualStyleBackColor = true;
        // 
        // chkShowTerraformables
        // 
        chkShowTerraformables.AutoSize = true;
        chkShowTerraformables.Font = new Font("Segoe UI", 9F);
        chkShowTerraformables.Location = new Point(6, 97);
        chkShowTerraformables.Name = "chkShowTerraformables";
        chkShowTerraformables.Size = new Size(104, 19);
        chkShowTerraformables.TabIndex = 3;
        chkShowTerraformables.Text = "Terraformables";
        chkShowTerraformables.UseVisualStyleBackColor = true;
        // 
        // chkShowAmmoniaWorlds
        // 
        chkShowAmmoniaWorlds.AutoSize = true;
        chkShowAmmoniaWorlds.Font = new Font("Segoe UI", 9F);
        chkShowAmmoniaWorlds.Location = new Point(6, 122);
        chkShowAmmoniaWorlds.Name = "chkShowAmmoniaWorlds";
        chkShowAmmoniaWorlds.Size = new Size(117, 19);
        chkShowAmmoniaWorlds.TabIndex = 12;
        chkShowAmmoniaWorlds.Text = "Ammonia Worlds";
        chkShowAmmoniaWorlds.UseVisualStyleBackColor = true;
        // 
        // chkShowAtmosphericLandables
        // 
        chkShowAtmosphericLandables.AutoSize = true;
        chkShowAtmosphericLandables.Font = new Font("Segoe UI", 9F);
        chkShowAtmosphericLandables.Location = new Point(6, 147);
        chkShowAtmosphericLandables.Name = "chkShowAtmosphericLandables";
        chkShowAtmosphericLandables.Size = new Size(147, 19);
        chkShowAtmosphericLandables.TabIndex = 4;
        chkShowAtmosphericLandables.Text = "Atmospheric Landables";
        chkShowAtmosphericLandables.UseVisualStyleBackColor = true;
        // 
        // chkShowAtmosphericsWithBios
        // 
        chkShowAtmosphericsWithBios.AutoSize = true;
        chkShowAtmosphericsWithBios.Font = new Font("Segoe UI", 9F);
        chkShowAtmosphericsWithBios.Location = new Point(6, 172);
        chkShowAtmosphericsWithBios.Name = "chkShowAtmosphericsWithBios";
        chkShowAtmosphericsWithBios.Size = new Size(150, 19);
        chkShowAtmosphericsWithBios.TabIndex = 5;
        chkShowAtmosphericsWithBios.Text = "Atmos with Biologicals";
        chkShowAtmosphericsWithBios.UseVisualStyleBackColor = true;
        // 
        // chkShowNonAtmosphericsWithBios
        // 
        chkShowNonAtmosphericsWithBios.AutoSize = true;
        chkShowNonAtmosphericsWithBios.Font = new Font("Segoe UI", 9F);
        chkShowNonAtmosphericsWithBios.Location = new Point(6, 197);
        chkShowNonAtmosphericsWithBios.Name = "chkShowNonAtmosphericsWithBios";
        chkShowNonAtmosphericsWithBios.Size = new Size(176, 19);
        chkShowNonAtmosphericsWithBios.TabIndex = 6;
        chkShowNonAtmosphericsWithBios.Text = "Non-Atmos with Biologicals";
        chkShowNonAtmosphericsWithBios.UseVisualStyleBackColor = true;
        // 
        // chkShowBIHighValue
        // 
        chkShowBIHighValue.AutoSize = true;
        chkShowBIHighValue.Font = new Font("Segoe UI", 9F);
        chkShowBIHighValue.Location = new Point(331, 22);
        chkShowBIHighValue.Name = "chkShowBIHighValue";
        chkShowBIHighValue.Size = new Size(239, 19);
        chkShowBIHighValue.TabIndex = 7;
        chkShowBIHighValue.Text = "Bio Value >= 1,000,000 cr (High BIOs)";
        chkShowBIHighValue.UseVisualStyleBackColor = true;
        // 
        // chkShowBIPersonalCodex
        // 
        chkShowBIPersonalCodex.AutoSize = true;
        chkShowBIPersonalCodex.Font = new Font("Segoe UI", 9F);
        chkShowBIPersonalCodex.Location = new Point(331, 47);
        chkShowBIPersonalCodex.Name = "chkShowBIPersonalCodex";
        chkShowBIPersonalCodex.Size = new Size(215, 19);
        chkShowBIPersonalCodex.TabIndex = 8;
        chkShowBIPersonalCodex.Text = "Not in Personal Codex (New BIOs)";
        chkShowBIPersonalCodex.UseVisualStyleBackColor = true;
        // 
        // chkShowBIGalacticCodex
        // 
        chkShowBIGalacticCodex.AutoSize = true;
        chkShowBIGalacticCodex.Font = new Font("Segoe UI", 9F);
        chkShowBIGalacticCodex.Location = new Point(331, 72);
        chkShowBIGalacticCodex.Name = "chkShowBIGalacticCodex";
        chkShowBIGalacticCodex.Size = new Size(212, 19);
        chkShowBIGalacticCodex.TabIndex = 9;
        chkShowBIGalacticCodex.Text = "Not in Galactic Codex (First BIOs)";
        chkShowBIGalacticCodex.UseVisualStyleBackColor = true;
        // 
        // chkShowBIMarked
        // 
        chkShowBIMarked.AutoSize = true;
        chkShowBIMarked.Font = new Font("Segoe UI", 9F);
        chkShowBIMarked.Location = new Point(331, 97);
        chkShowBIMarked.Name = "chkShowBIMarked";
        chkShowBIMarked.Size = new Size(195, 19);
        chkShowBIMarked.TabIndex = 10;
        chkShowBIMarked.Text = "Marked (Edit Details to Change)";
        chkShowBIMarked.UseVisualStyleBackColor = true;
        // 
        // btnHelpAlwaysShow
        // 
        btnHelpAlwaysShow.Font = new Font("Segoe UI", 9F);
        btnHelpAlwaysShow.Location = new Point(644, 192);
        btnHelpAlwaysShow.Name = "btnHelpAlwaysShow";
        btnHelpAlwaysShow.Size = new Size(31, 23);
        btnHelpAlwaysShow.TabIndex = 11;
        btnHelpAlwaysShow.Text = "A?";
        btnHelpAlwaysShow.UseVisualStyleBackColor = true;
        // 
        // btnSave
        // 
        btnSave.Location = new Point(568, 239);
        btnSave.Name = "btnSave";
        btnSave.Size = new Size(121, 27);
        btnSave.TabIndex = 1;
        btnSave.Text = "Close";
        btnSave.UseVisualStyleBackColor = true;
        btnSave.Click += new EventHandler(btnSave_Click);
        // 
        // FormSettingsAlwaysShow
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(701, 269);
        Controls.Add(btnSave);
        Controls.Add(gboxAlwaysShow);
        FormBorderStyle = FormBorderStyle.Fixed3D;
        Name = "FormSettingsAlwaysShow";
        Text = "System Display - Always Show Advanced";
        Load += new EventHandler(FormSettingsAlwaysShow_Load);
        gboxAlwaysShow.ResumeLayout(false);
        gboxAlwaysShow.PerformLayout();
        ResumeLayout(false);
    }

    #endregion

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Groupbox "Always Show"
    /// </summary>
    private GroupBox gboxAlwaysShow;

    /// <summary>
    /// Main Star Checkbox chosen?
    /// </summary>
    private CheckBox chkShowMainStar;

    /// <summary>
    /// Earthlike Worlds checked on
    /// </summary>
    private CheckBox chkShowELWs;

    /// <summary>
    /// Water Worlds checked on
    /// </summary>
    private CheckBox chkShowWaterWorlds;

    /// <summary>
    /// Terraformables checked on?
    /// </summary>
    private CheckBox chkShowTerraformables;

    /// <summary>
    /// Non-atmos with bios checked?
    /// </summary>
    private CheckBox chkShowNonAtmosphericsWithBios;

    /// <summary>
    /// Atmos with Bios checked on?
    /// </summary>
    private CheckBox chkShowAtmosphericsWithBios;

    /// <summary>
    /// Atmoshpheric Landables checked on?
    /// </summary>
    private CheckBox chkShowAtmosphericLandables;

    /// <summary>
    /// Bio Signal with High Value (>= 1mil)?
    /// </summary>
    private CheckBox chkShowBIHighValue;

    /// <summary>
    /// Bio Signal Not in Galactic Codex (First Bio)?
    /// </summary>
    private CheckBox chkShowBIGalacticCodex;

    /// <summary>
    /// Bio Signal Not in Personal Codex (New Bio)?
    /// </summary>
    private CheckBox chkShowBIPersonalCodex;

    /// <summary>
    /// Bio Signal Planet is Marked?
    /// </summary>
    private CheckBox chkShowBIMarked;

    /// <summary>
    /// Save Settings and Close button
    /// </summary>
    private Button btnSave;

    /// <summary>
    /// ? button labeled "A?" to click for information about Always Show.
    /// </summary>
    private Button btnHelpAlwaysShow;

    /// <summary>
    /// Ammonia World checkbox
    /// </summary>
    private CheckBox chkShowAmmoniaWorlds;
}
