/*
 * A settings panel for a REX extension. It has project and country lists, a file box with a select
 * button, element name, position and quantity fields, a module list and three option checkboxes.
 * All of them are laid out from resources. No event handlers are wired, and the only logic is a
 * typed accessor for the owning extension.
 */
namespace REX.DReinfDrawing.Resources.Dialogs
{
	using REX.Common;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using REX.DReinfDrawing;
	using REX.DReinfDrawing.Resources;

	public class SubControl : REXExtensionControl
    {
		private IContainer components;

		private Label labelElType;

		private Label labelRegSet;

		private Label labelProject;

		private ComboBox comboBoxProjekt;

		private GroupBox GroupACadDrawing;

		private GroupBox GroupParameters;

		private Panel PanelParametersMain;

		private Panel PanelType;

		private Label labelElementName;

		private TextBox textBoxElementName;

		private Label labelPosition;

		private TextBox textBoxPosition;

		private Label label1;

		private NumericUpDown numericUpDownElementQuantity;

		private ComboBox comboBoxModule;

		private Label labelFile;

		private TextBox textBoxFile;

		private Button ButtonSelect;

		private ComboBox comboBoxCountry;

		private OpenFileDialog openFileDialog1;

		private Panel panel1;

		private CheckBox checkBoxFormOnly;

		private CheckBox checkBoxAutoDWGImport;

		private CheckBox checkBoxUserPositioning;

		private GroupBox groupBox1;

		/// <summary>
		/// The controls exist only after InitializeComponent runs here.
		/// </summary>
		public SubControl(REXExtension Ext) : base(Ext)
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Each nested container suspends layout before setup and resumes it afterward. The
		/// quantity spinner's decimals are built from int arrays whose first element holds the
		/// value, giving a range of 1 to 1000 with a default of 1.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SubControl));
			this.labelElType = new Label();
			this.labelRegSet = new Label();
			this.labelProject = new Label();
			this.comboBoxProjekt = new ComboBox();
			this.GroupACadDrawing = new GroupBox();
			this.comboBoxCountry = new ComboBox();
			this.labelFile = new Label();
			this.textBoxFile = new TextBox();
			this.ButtonSelect = new Button();
			this.GroupParameters = new GroupBox();
			this.PanelParametersMain = new Panel();
			this.label1 = new Label();
			this.numericUpDownElementQuantity = new NumericUpDown();
			this.labelPosition = new Label();
			this.textBoxPosition = new TextBox();
			this.labelElementName = new Label();
			this.textBoxElementName = new TextBox();
			this.PanelType = new Panel();
			this.comboBoxModule = new ComboBox();
			this.openFileDialog1 = new OpenFileDialog();
			this.panel1 = new Panel();
			this.checkBoxFormOnly = new CheckBox();
			this.checkBoxAutoDWGImport = new CheckBox();
			this.checkBoxUserPositioning = new CheckBox();
			this.groupBox1 = new GroupBox();
			this.GroupACadDrawing.SuspendLayout();
			this.GroupParameters.SuspendLayout();
			this.PanelParametersMain.SuspendLayout();
			((ISupportInitialize)this.numericUpDownElementQuantity).BeginInit();
			this.PanelType.SuspendLayout();
			this.panel1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			base.SuspendLayout();
			resources.ApplyResources(this.labelElType, "labelElType");
			this.labelElType.Name = "labelElType";
			resources.ApplyResources(this.labelRegSet, "labelRegSet");
			this.labelRegSet.Name = "labelRegSet";
			resources.ApplyResources(this.labelProject, "labelProject");
			this.labelProject.Name = "labelProject";
			resources.ApplyResources(this.comboBoxProjekt, "comboBoxProjekt");
			this.comboBoxProjekt.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxProjekt.FormattingEnabled = true;
			this.comboBoxProjekt.Name = "comboBoxProjekt";
			resources.ApplyResources(this.GroupACadDrawing, "GroupACadDrawing");
			this.GroupACadDrawing.Controls.Add(this.comboBoxCountry);
			this.GroupACadDrawing.Controls.Add(this.labelFile);
			this.GroupACadDrawing.Controls.Add(this.textBoxFile);
			this.GroupACadDrawing.Controls.Add(this.ButtonSelect);
			this.GroupACadDrawing.Controls.Add(this.labelProject);
			this.GroupACadDrawing.Controls.Add(this.comboBoxProjekt);
			this.GroupACadDrawing.Controls.Add(this.labelRegSet);
			this.GroupACadDrawing.Name = "GroupACadDrawing";
			this.GroupACadDrawing.TabStop = false;
			resources.ApplyResources(this.comboBoxCountry, "comboBoxCountry");
			this.comboBoxCountry.FormattingEnabled = true;
			this.comboBoxCountry.Name = "comboBoxCountry";
			resources.ApplyResources(this.labelFile, "labelFile");
			this.labelFile.Name = "labelFile";
			resources.ApplyResources(this.textBoxFile, "textBoxFile");
			this.textBoxFile.Name = "textBoxFile";
			resources.ApplyResources(this.ButtonSelect, "ButtonSelect");
			this.ButtonSelect.Name = "ButtonSelect";
			this.ButtonSelect.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.GroupParameters, "GroupParameters");
			this.GroupParameters.Controls.Add(this.PanelParametersMain);
			this.GroupParameters.Name = "GroupParameters";
			this.GroupParameters.TabStop = false;
			this.PanelParametersMain.Controls.Add(this.label1);
			this.PanelParametersMain.Controls.Add(this.numericUpDownElementQuantity);
			this.PanelParametersMain.Controls.Add(this.labelPosition);
			this.PanelParametersMain.Controls.Add(this.textBoxPosition);
			this.PanelParametersMain.Controls.Add(this.labelElementName);
			this.PanelParametersMain.Controls.Add(this.textBoxElementName);
			resources.ApplyResources(this.PanelParametersMain, "PanelParametersMain");
			this.PanelParametersMain.Name = "PanelParametersMain";
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			resources.ApplyResources(this.numericUpDownElementQuantity, "numericUpDownElementQuantity");
			this.numericUpDownElementQuantity.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			this.numericUpDownElementQuantity.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDownElementQuantity.Name = "numericUpDownElementQuantity";
			this.numericUpDownElementQuantity.Value = new decimal(new int[] { 1, 0, 0, 0 });
			resources.ApplyResources(this.labelPosition, "labelPosition");
			this.labelPosition.Name = "labelPosition";
			resources.ApplyResources(this.textBoxPosition, "textBoxPosition");
			this.textBoxPosition.Name = "textBoxPosition";
			resources.ApplyResources(this.labelElementName, "labelElementName");
			this.labelElementName.Name = "labelElementName";
			resources.ApplyResources(this.textBoxElementName, "textBoxElementName");
			this.textBoxElementName.Name = "textBoxElementName";
			resources.ApplyResources(this.PanelType, "PanelType");
			this.PanelType.Controls.Add(this.labelElType);
			this.PanelType.Controls.Add(this.comboBoxModule);
			this.PanelType.Name = "PanelType";
			resources.ApplyResources(this.comboBoxModule, "comboBoxModule");
			this.comboBoxModule.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxModule.FormattingEnabled = true;
			this.comboBoxModule.Name = "comboBoxModule";
			this.openFileDialog1.FileName = "openFileDialog1";
			this.panel1.Controls.Add(this.checkBoxFormOnly);
			this.panel1.Controls.Add(this.checkBoxAutoDWGImport);
			this.panel1.Controls.Add(this.checkBoxUserPositioning);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			resources.ApplyResources(this.checkBoxFormOnly, "checkBoxFormOnly");
			this.checkBoxFormOnly.Name = "checkBoxFormOnly";
			this.checkBoxFormOnly.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.checkBoxAutoDWGImport, "checkBoxAutoDWGImport");
			this.checkBoxAutoDWGImport.Name = "checkBoxAutoDWGImport";
			this.checkBoxAutoDWGImport.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.checkBoxUserPositioning, "checkBoxUserPositioning");
			this.checkBoxUserPositioning.Name = "checkBoxUserPositioning";
			this.checkBoxUserPositioning.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.panel1);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.groupBox1);
			base.Controls.Add(this.GroupParameters);
			base.Controls.Add(this.GroupACadDrawing);
			base.Controls.Add(this.PanelType);
			base.Name = "SubControl";
			this.GroupACadDrawing.ResumeLayout(false);
			this.GroupACadDrawing.PerformLayout();
			this.GroupParameters.ResumeLayout(false);
			this.PanelParametersMain.ResumeLayout(false);
			this.PanelParametersMain.PerformLayout();
			((ISupportInitialize)this.numericUpDownElementQuantity).EndInit();
			this.PanelType.ResumeLayout(false);
			this.PanelType.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		/// <summary>
		/// The cast throws InvalidCastException if the host extension is of a different type.
		/// </summary>
		internal ReinforcementDrawing.RebarDrawingExtension2 GetThisExtension()
		{
			return (ReinforcementDrawing.RebarDrawingExtension2)base.ThisExtension;
		}
	}
}
