using REX.Common;
using ReinforcementDrawing;

namespace REX.DReinfDrawing.Resources.Dialogs
{
    /// <summary>
    /// Mapping page: hosts the control that maps the host's rebar bar types to the sizes and
    /// steels of the bar database.
    /// </summary>
    public class SubControlMapping : REXExtensionControl
    {
        private System.Windows.Forms.Control _mappingControl;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelMapping;

        public SubControlMapping(REXExtension Ext)
            : base(Ext)
        {
            InitializeComponent();
        }

        internal RebarDrawingExtension2 GetExtension()
        {
            return (RebarDrawingExtension2)this.ThisExtension;
        }

        internal void SetDialog(System.Windows.Forms.Control mappingControl)
        {
            _mappingControl = mappingControl;
            mappingControl.Dock = System.Windows.Forms.DockStyle.Fill;
            panelMapping.Controls.Clear();
            panelMapping.Controls.Add(mappingControl);
        }

        /// <summary>
        /// Shows the sizes of the bar database chosen on the General page.
        /// </summary>
        internal void UpdateDialog()
        {
            if (_mappingControl == null)
                return;

            GetExtension().GetElementSelection().SetBarDatabase(GetExtension().GetDataStore().elementSettings.GetBarDatabase());
            GetExtension().GetElementSelection().Refresh();
        }

        /// <summary>
        /// Writes the sizes and steels chosen in the control into the reinforcement settings.
        /// </summary>
        internal void SetData()
        {
            if (_mappingControl == null)
                return;

            GetExtension().GetElementSelection().ApplyMapping();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubControlMapping));
            this.panelMapping = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelMapping
            // 
            resources.ApplyResources(this.panelMapping, "panelMapping");
            this.panelMapping.Name = "panelMapping";
            // 
            // SubControlMapping
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMapping);
            this.Name = "SubControlMapping";
            this.ResumeLayout(false);
        }
    }
}
