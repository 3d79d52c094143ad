using System;
using System.Windows.Forms;

namespace Evaluator
{
    partial class FormSettingsTheme
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gboxOption;
        private System.Windows.Forms.RadioButton rbAdvanced;
        private System.Windows.Forms.RadioButton rbBasic;
        private System.Windows.Forms.RadioButton rbDefault;
        private System.Windows.Forms.GroupBox gboxBasic;
        private Button btnSave;
        private ColorDialog colorDialog1;
        private Button btnReset;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.gboxOption = new System.Windows.Forms.GroupBox();
            this.rbAdvanced = new System.Windows.Forms.RadioButton();
            this.rbBasic = new System.Windows.Forms.RadioButton();
            this.rbDefault = new System.Windows.Forms.RadioButton();
            this.gboxBasic = new System.Windows.Forms.GroupBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.btnReset = new System.Windows.Forms.Button();
            this.gboxOption.SuspendLayout();
            this.SuspendLayout();
            // 
            // gboxOption
            // 
            this.gboxOption.Controls.Add(this.rbAdvanced);
            this.gboxOption.Controls.Add(this.rbBasic);
            this.gboxOption.Controls.Add(this.rbDefault);
            this.gboxOption.Location = new System.Drawing.Point(12, 12);
            this.gboxOption.Name = "gboxOption";
            this.gboxOption.Size = new System.Drawing.Size(511, 98);
            this.gboxOption.TabIndex = 0;
            this.gboxOption.TabStop = false;
            this.gboxOption.Text = "Theme Option";
            // 
            // rbAdvanced
            // 
            this.rbAdvanced.AutoSize = true;
            this.rbAdvanced.Location = new System.Drawing.Point(6, 72);
            this.rbAdvanced.Name = "rbAdvanced";
            this.rbAdvanced.Size = new System.Drawing.Size(134, 19);
            this.rbAdvanced.TabIndex = 2;
            this.rbAdvanced.TabStop = true;
            this.rbAdvanced.Text = "Advanced Themeing";
            this.rbAdvanced.UseVisualStyleBackColor = true;
            // 
            // rbBasic
            // 
            this.rbBasic.AutoSize = true;
            this.rbBasic.Location = new System.Drawing.Point(6, 47);
            this.rbBasic.Name = "rbBasic";
            this.rbBasic.Size = new System.Drawing.Size(108, 19);
            this.rbBasic.TabIndex = 1;
            this.rbBasic.TabStop = true;
            this.rbBasic.Text = "Basic Themeing";
            this.rbBasic.UseVisualStyleBackColor = true;
            // 
            // rbDefault
            // 
            this.rbDefault.AutoSize = true;
            this.rbDefault.Location = new System.Drawing.Point(6, 22);
            this.rbDefault.Name = "rbDefault";
            this.rbDefault.Size = new System.Drawing.Size(129, 19);
            this.rbDefault.TabIndex = 0;
            this.rbDefault.TabStop = true;
            this.rbDefault.Text = "Use Default Colours";
            this.rbDefault.UseVisualStyleBackColor = true;
            this.rbDefault.CheckedChanged += new System.EventHandler(rb_CheckedChanged);
            // 
            // gboxBasic
            // 
            this.gboxBasic.Location = new System.Drawing.Point(12, 116);
            this.gboxBasic.Name = "gboxBasic";
            this.gboxBasic.Size = new System.Drawing.Size(511, 301);
            this.gboxBasic.TabIndex = 1;
            this.gboxBasic.TabStop = false;
            this.gboxBasic.Text = "Basic Themeing";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(402, 423);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(121, 31);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Apply and Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // colorDialog1
            // 
            this.colorDialog1.AnyColor = true;
            this.colorDialog1.FullOpen = true;
            this.colorDialog1.SolidColorOnly = true;
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(308, 423);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(88, 31);
            this.btnReset.TabIndex = 0;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(btnReset_Click);
            // 
            // FormSettingsTheme
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(536, 466);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.gboxBasic);
            this.Controls.Add(this.gboxOption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "FormSettingsTheme";
            this.Text = "FormSettingsTheme";
            this.Load += new System.EventHandler(this.FormSettingsTheme_Load);
            this.gboxOption.ResumeLayout(false);
            this.gboxOption.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
