/*
 * Shows a naming page handed in from outside inside a panel that InitializeComponent builds from
 * the class's resources, so SetDialog can be called again to swap pages.
 */
using REX.Common;
using REX.Elements.Resources.Dialogs;

namespace REX.DReinfDrawing.Resources.Dialogs
{
    /// <summary>
    /// Naming page (BIM host only): hosts the framework's naming page with the selection's
    /// element types.
    /// </summary>
    public class SubControlNaming : REXExtensionControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelNaming;

        public SubControlNaming(REXExtension Ext)
            : base(Ext)
        {
            InitializeComponent();
        }

        internal void SetDialog(NamingPage page)
        {
            page.Dock = System.Windows.Forms.DockStyle.Fill;
            // Clearing first makes a repeated call replace the earlier page instead of adding a
            // second one, and Fill docking makes the page take the whole panel.
            panelNaming.Controls.Clear();
            panelNaming.Controls.Add(page);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubControlNaming));
            this.panelNaming = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelNaming
            // 
            resources.ApplyResources(this.panelNaming, "panelNaming");
            this.panelNaming.Name = "panelNaming";
            // 
            // SubControlNaming
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelNaming);
            this.Name = "SubControlNaming";
            this.ResumeLayout(false);
        }
    }
}
