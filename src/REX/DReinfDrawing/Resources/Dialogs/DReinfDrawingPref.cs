/*
 * Preferences dialog for reinforcement drawing: SetDialog fills the controls from the extension's
 * data store and from the element selection's reinforcement settings and options, the Shown
 * handler sets which buttons are enabled, and OK writes the drawing values back and notifies the
 * extension. The form never calls SetDialog itself, so a caller must run it before showing the
 * form, or the controls keep their designer defaults.
 */
using System;
using System.Windows.Forms;
using Autodesk.REX.Framework;
using REX;
using REX.Common;
using App.Persistence;
using App.Rebar;
using ReinforcementDrawing;

namespace REX.DReinfDrawing.Resources.Dialogs
{
	#region Class DReinfDrawingPref

    public partial class DReinfDrawingPref : REXExtensionForm
	{
		#region Constructor
		
		public DReinfDrawingPref(REXExtension Ext) : base(Ext)
		{
			InitializeComponent();
		}

        #endregion

        #region Instances Helper Functions

        /// <summary>
        /// Every call on the extension in this form goes through this cast, so an extension of any
        /// other type throws InvalidCastException here.
        /// </summary>
        internal RebarDrawingExtension2 GetExt()
        {
            return (RebarDrawingExtension2)ThisExtension;
        }

        #endregion

        #region Dialog Helper Functions

        public void SetDialog()
        {
            REXEnvironment ESAenv = new REXEnvironment(REXVersion.DedicatedVersionName);
            ESAenv.LoadSettings();

            ExtensionDataStore extData = (ExtensionDataStore)ThisExtension.GetData();

            checkBoxAddElement.Checked = extData.elementSettings.DrawingData.AddElem;
            textBoxAxisHorizontal.Text = extData.elementSettings.DrawingData.AxisHorizontal;
            textBoxAxisVertical.Text = extData.elementSettings.DrawingData.AxisVertical;

            // The source code box shows the Robot reinforcement code only when the host product is
            // Robot; any other host gets an empty box.
            if (ThisContext.Product.Type == REXInterfaceType.ROBOT)
            {
                this.textBoxSourceCode.Text = GetExt().GetElementSelection().GetReinforcementSettings().ReinfCode;
            }
            else
            {
                this.textBoxSourceCode.Text = "";
            }

            // The source rebar database name comes from the Robot reinforcement settings, while
            // the destination names come from the selection options.
            this.textBoxSourceRebars.Text = GetExt().GetElementSelection().GetReinforcementSettings().BarDbName;

            this.textBoxDestRebars.Text = GetExt().GetElementSelection().GetOptions().BarDbName;
            this.textBoxDestCode.Text = GetExt().GetElementSelection().GetOptions().ReinfCode;
        }

        private void OK_Button_Click(System.Object sender, System.EventArgs e)
        {
            this.enbDisButtons();
        }

        private void ButtonCancel_Click(System.Object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// The mapping button is disabled under Robot and enabled for every other host.
        /// </summary>
        private void enbDisButtons()
        {
            RebarDrawingExtension2 ext = GetExt();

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

        /// <summary>
        /// The button state is set when the form first appears, using the extension's current
        /// product context.
        /// </summary>
        private void DReinfDrawingPref_Shown(System.Object sender, System.EventArgs e)
        {
            this.enbDisButtons();
        }

        private void btnSourceCodeMapping_Click(System.Object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Only the add-element flag and the two axis texts are stored; the code and rebar database
        /// boxes are display-only, so edits there are dropped.
        /// </summary>
        private void ButtonOK_Click(System.Object sender, System.EventArgs e)
        {
            ExtensionDataStore extData = (ExtensionDataStore)ThisExtension.GetData();

            extData.elementSettings.DrawingData.AddElem = checkBoxAddElement.Checked;
            extData.elementSettings.DrawingData.AxisHorizontal = textBoxAxisHorizontal.Text;
            extData.elementSettings.DrawingData.AxisVertical = textBoxAxisVertical.Text;

            // The extension is notified before the form closes, so other dialogs refresh with the
            // values just stored.
            ThisExtension.OnUpdateDialogs();

            this.Close();
        }

        /// <summary>
        /// Help and About do no work here; each passes a command of its type to the extension.
        /// </summary>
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
            // The mapping dialog gets the live reinforcement settings, so any change it makes there
            // applies to the extension settings without needing OK on this form.
            RebarMapper frm = new RebarMapper(GetExt(), GetExt().GetElementSelection().GetReinforcementSettings(), GetExt().GetElementSelection().GetOptions().BarDbName);
            frm.ApplySettings(true);
        }

        #endregion
    }

	#endregion
}
