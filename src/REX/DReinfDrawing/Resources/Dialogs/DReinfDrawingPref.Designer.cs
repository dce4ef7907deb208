namespace REX.DReinfDrawing.Resources.Dialogs
{
    partial class DReinfDrawingPref
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DReinfDrawingPref));
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.About = new System.Windows.Forms.LinkLabel();
            this.Help = new System.Windows.Forms.LinkLabel();
            this.groupDrawingParameters = new System.Windows.Forms.GroupBox();
            this.labelX = new System.Windows.Forms.Label();
            this.textBoxAxisHorizontal = new System.Windows.Forms.TextBox();
            this.labelY = new System.Windows.Forms.Label();
            this.textBoxAxisVertical = new System.Windows.Forms.TextBox();
            this.checkBoxAddElement = new System.Windows.Forms.CheckBox();
            this.grpRegional = new System.Windows.Forms.GroupBox();
            this.labelDestCode = new System.Windows.Forms.Label();
            this.labelDestRebars = new System.Windows.Forms.Label();
            this.textBoxDestCode = new System.Windows.Forms.TextBox();
            this.textBoxDestRebars = new System.Windows.Forms.TextBox();
            this.groupBoxSource = new System.Windows.Forms.GroupBox();
            this.labelSourceCode = new System.Windows.Forms.Label();
            this.textBoxSourceCode = new System.Windows.Forms.TextBox();
            this.textBoxSourceRebars = new System.Windows.Forms.TextBox();
            this.labelSourceRebars = new System.Windows.Forms.Label();
            this.btnLongMapping = new System.Windows.Forms.Button();
            this.labelMappingASD = new System.Windows.Forms.Label();
            this.groupBoxDataMapping = new System.Windows.Forms.GroupBox();
            this.groupDrawingParameters.SuspendLayout();
            this.grpRegional.SuspendLayout();
            this.groupBoxSource.SuspendLayout();
            this.groupBoxDataMapping.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // ButtonOK
            // 
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // About
            // 
            resources.ApplyResources(this.About, "About");
            this.About.Name = "About";
            this.About.TabStop = true;
            this.About.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.About_LinkClicked);
            // 
            // Help
            // 
            resources.ApplyResources(this.Help, "Help");
            this.Help.Name = "Help";
            this.Help.TabStop = true;
            this.Help.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Help_LinkClicked);
            // 
            // groupDrawingParameters
            // 
            resources.ApplyResources(this.groupDrawingParameters, "groupDrawingParameters");
            this.groupDrawingParameters.Controls.Add(this.labelX);
            this.groupDrawingParameters.Controls.Add(this.textBoxAxisHorizontal);
            this.groupDrawingParameters.Controls.Add(this.labelY);
            this.groupDrawingParameters.Controls.Add(this.textBoxAxisVertical);
            this.groupDrawingParameters.Controls.Add(this.checkBoxAddElement);
            this.groupDrawingParameters.Name = "groupDrawingParameters";
            this.groupDrawingParameters.TabStop = false;
            // 
            // labelX
            // 
            resources.ApplyResources(this.labelX, "labelX");
            this.labelX.Name = "labelX";
            // 
            // textBoxAxisHorizontal
            // 
            resources.ApplyResources(this.textBoxAxisHorizontal, "textBoxAxisHorizontal");
            this.textBoxAxisHorizontal.Name = "textBoxAxisHorizontal";
            // 
            // labelY
            // 
            resources.ApplyResources(this.labelY, "labelY");
            this.labelY.Name = "labelY";
            // 
            // textBoxAxisVertical
            // 
            resources.ApplyResources(this.textBoxAxisVertical, "textBoxAxisVertical");
            this.textBoxAxisVertical.Name = "textBoxAxisVertical";
            // 
            // checkBoxAddElement
            // 
            resources.ApplyResources(this.checkBoxAddElement, "checkBoxAddElement");
            this.checkBoxAddElement.Name = "checkBoxAddElement";
            this.checkBoxAddElement.UseVisualStyleBackColor = true;
            // 
            // grpRegional
            // 
            this.grpRegional.Controls.Add(this.labelDestCode);
            this.grpRegional.Controls.Add(this.labelDestRebars);
            this.grpRegional.Controls.Add(this.textBoxDestCode);
            this.grpRegional.Controls.Add(this.textBoxDestRebars);
            resources.ApplyResources(this.grpRegional, "grpRegional");
            this.grpRegional.Name = "grpRegional";
            this.grpRegional.TabStop = false;
            // 
            // labelDestCode
            // 
            resources.ApplyResources(this.labelDestCode, "labelDestCode");
            this.labelDestCode.Name = "labelDestCode";
            // 
            // labelDestRebars
            // 
            resources.ApplyResources(this.labelDestRebars, "labelDestRebars");
            this.labelDestRebars.Name = "labelDestRebars";
            // 
            // textBoxDestCode
            // 
            resources.ApplyResources(this.textBoxDestCode, "textBoxDestCode");
            this.textBoxDestCode.Name = "textBoxDestCode";
            // 
            // textBoxDestRebars
            // 
            resources.ApplyResources(this.textBoxDestRebars, "textBoxDestRebars");
            this.textBoxDestRebars.Name = "textBoxDestRebars";
            // 
            // groupBoxSource
            // 
            this.groupBoxSource.Controls.Add(this.labelSourceCode);
            this.groupBoxSource.Controls.Add(this.textBoxSourceCode);
            this.groupBoxSource.Controls.Add(this.textBoxSourceRebars);
            this.groupBoxSource.Controls.Add(this.labelSourceRebars);
            resources.ApplyResources(this.groupBoxSource, "groupBoxSource");
            this.groupBoxSource.Name = "groupBoxSource";
            this.groupBoxSource.TabStop = false;
            // 
            // labelSourceCode
            // 
            resources.ApplyResources(this.labelSourceCode, "labelSourceCode");
            this.labelSourceCode.Name = "labelSourceCode";
            // 
            // textBoxSourceCode
            // 
            resources.ApplyResources(this.textBoxSourceCode, "textBoxSourceCode");
            this.textBoxSourceCode.Name = "textBoxSourceCode";
            // 
            // textBoxSourceRebars
            // 
            resources.ApplyResources(this.textBoxSourceRebars, "textBoxSourceRebars");
            this.textBoxSourceRebars.Name = "textBoxSourceRebars";
            // 
            // labelSourceRebars
            // 
            resources.ApplyResources(this.labelSourceRebars, "labelSourceRebars");
            this.labelSourceRebars.Name = "labelSourceRebars";
            // 
            // btnLongMapping
            // 
            resources.ApplyResources(this.btnLongMapping, "btnLongMapping");
            this.btnLongMapping.Name = "btnLongMapping";
            this.btnLongMapping.UseVisualStyleBackColor = true;
            this.btnLongMapping.Click += new System.EventHandler(this.btnLongMapping_Click);
            // 
            // labelMappingASD
            // 
            resources.ApplyResources(this.labelMappingASD, "labelMappingASD");
            this.labelMappingASD.Name = "labelMappingASD";
            // 
            // groupBoxDataMapping
            // 
            this.groupBoxDataMapping.Controls.Add(this.labelMappingASD);
            this.groupBoxDataMapping.Controls.Add(this.btnLongMapping);
            this.groupBoxDataMapping.Controls.Add(this.groupBoxSource);
            this.groupBoxDataMapping.Controls.Add(this.grpRegional);
            resources.ApplyResources(this.groupBoxDataMapping, "groupBoxDataMapping");
            this.groupBoxDataMapping.Name = "groupBoxDataMapping";
            this.groupBoxDataMapping.TabStop = false;
            // 
            // DReinfDrawingPref
            // 
            this.AcceptButton = this.ButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.Controls.Add(this.groupBoxDataMapping);
            this.Controls.Add(this.groupDrawingParameters);
            this.Controls.Add(this.About);
            this.Controls.Add(this.Help);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.ButtonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DReinfDrawingPref";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.DReinfDrawingPref_Shown);
            this.groupDrawingParameters.ResumeLayout(false);
            this.groupDrawingParameters.PerformLayout();
            this.grpRegional.ResumeLayout(false);
            this.grpRegional.PerformLayout();
            this.groupBoxSource.ResumeLayout(false);
            this.groupBoxSource.PerformLayout();
            this.groupBoxDataMapping.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button ButtonCancel;
        private System.Windows.Forms.Button ButtonOK;
        private System.Windows.Forms.LinkLabel About;
        private System.Windows.Forms.LinkLabel Help;
        private System.Windows.Forms.GroupBox groupDrawingParameters;
        private System.Windows.Forms.Label labelX;
        private System.Windows.Forms.TextBox textBoxAxisHorizontal;
        private System.Windows.Forms.Label labelY;
        private System.Windows.Forms.TextBox textBoxAxisVertical;
        private System.Windows.Forms.CheckBox checkBoxAddElement;
        private System.Windows.Forms.GroupBox grpRegional;
        private System.Windows.Forms.Label labelDestCode;
        private System.Windows.Forms.Label labelDestRebars;
        private System.Windows.Forms.TextBox textBoxDestCode;
        private System.Windows.Forms.TextBox textBoxDestRebars;
        private System.Windows.Forms.GroupBox groupBoxSource;
        private System.Windows.Forms.Label labelSourceCode;
        private System.Windows.Forms.TextBox textBoxSourceCode;
        private System.Windows.Forms.TextBox textBoxSourceRebars;
        private System.Windows.Forms.Label labelSourceRebars;
        private System.Windows.Forms.Button btnLongMapping;
        private System.Windows.Forms.Label labelMappingASD;
        private System.Windows.Forms.GroupBox groupBoxDataMapping;
    }
}
