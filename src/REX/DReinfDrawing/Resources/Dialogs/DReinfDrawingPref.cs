using System;
using System.Windows.Forms;
using Autodesk.REX.Common;
using REX;
using REX.Common;

namespace REX.DReinfDrawing.Resources.Dialogs
{
	#region Class DReinfDrawingPref

    public partial class DReinfDrawingPref : REXExtensionForm
	{
		#region Constructor
		
		/// <summary>
		/// The extension is passed to the base form, which holds it as ThisExtension for all
		/// handlers below.
		/// </summary>
		public DReinfDrawingPref(REXExtension Ext) : base(Ext)
		{
			InitializeComponent();
		}

        #endregion

        #region Instances Helper Functions

        internal Extension GetExt()
        {
            // A direct cast, which throws if the form was created with a different extension type.
            return (Extension)ThisExtension;
        }

        #endregion

        #region Dialog Helper Functions

        public void SetDialog()
        {
            // The loaded environment is not used later in this method.
            REXEnvironment ESAenv = new REXEnvironment(REXConst.ENG_DedicatedVersionName);
            ESAenv.LoadSettings();

            ExtensionData extData = (ExtensionData)ThisExtension.GetData();

            checkBoxAddElement.Checked = extData.Settings.OutSettings.AddElem;
            textBoxAxisHorizontal.Text = extData.Settings.OutSettings.AxisHorizontal;
            textBoxAxisVertical.Text = extData.Settings.OutSettings.AxisVertical;

            // The source code is shown only when running under Robot; other hosts get an empty
            // box.
            if (ThisContext.Product.Type == REXInterfaceType.ROBOT)
            {
                this.textBoxSourceCode.Text = extData.Settings.RSTinput.ReinfCode;
            }
            else
            {
                this.textBoxSourceCode.Text = "";
            }

            this.textBoxSourceRebars.Text = extData.Settings.RSTinput.BarDbName;

            // Destination values come straight from the settings and the boxes are never read
            // back, so edits made there are not saved.
            this.textBoxDestRebars.Text = extData.Settings.DM_BarMapping;
            this.textBoxDestCode.Text = extData.Settings.DM_ReinfCode;
        }

        private void OK_Button_Click(System.Object sender, System.EventArgs e)
        {
            this.enbDisButtons();
        }

        private void ButtonCancel_Click(System.Object sender, System.EventArgs e)
        {
        }

        private void enbDisButtons()
        {
            Extension ext = GetExt();
            ExtensionData extData = ext.GetExtData();

            // Rebar mapping is turned off under Robot, where the source data already comes from
            // the Robot selection.
            bool isRobot = ext.ThisContext.Product.Type == REXInterfaceType.ROBOT;

            if (isRobot)
            {
                this.btnLongMapping.Enabled = false;
            }
            else
            {
                this.btnLongMapping.Enabled = true;
            }
        }

        private void DReinfDrawingPref_Shown(System.Object sender, System.EventArgs e)
        {
            ExtensionData extData = (ExtensionData)ThisExtension.GetData();
            this.enbDisButtons();
        }

        private void btnSourceCodeMapping_Click(System.Object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Only the three drawing parameters are written back to the settings. The close happens
        /// after the extension has been told to update its dialogs.
        /// </summary>
        private void ButtonOK_Click(System.Object sender, System.EventArgs e)
        {
            ExtensionData extData = (ExtensionData)ThisExtension.GetData();

            extData.Settings.OutSettings.AddElem = checkBoxAddElement.Checked;
            extData.Settings.OutSettings.AxisHorizontal = textBoxAxisHorizontal.Text;
            extData.Settings.OutSettings.AxisVertical = textBoxAxisVertical.Text;

            ThisExtension.OnUpdateDialogs();

            this.Close();
        }

        private void Help_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            REXCommand command = new REXCommand(REXCommandType.Help);
            ThisExtension.Command(ref command);
        }

        private void About_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            REXCommand command = new REXCommand(REXCommandType.About);
            ThisExtension.Command(ref command);
        }

        private void btnLongMapping_Click(object sender, EventArgs e)
        {
            // The mapping dialog gets the live RSTinput object, so any change it makes there
            // applies to the extension settings without needing OK on this form.
            DMmappingProperties frm = new DMmappingProperties(GetExt(), GetExt().GetExtData().Settings.RSTinput, GetExt().GetExtData().Settings.DM_BarMapping);
            frm.SetDialog(true);
            frm.ShowModal();
        }

        #endregion
    }

	#endregion
}
