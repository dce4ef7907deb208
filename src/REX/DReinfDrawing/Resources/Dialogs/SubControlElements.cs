using System.Collections.Generic;
using REX.Common;
using REX.API;
using REX.Elements.Resources.Dialogs;
using App.Selection;
using Rebar.Elements;
using Rebar.Selection;
using ReinforcementDrawing;

namespace REX.DReinfDrawing.Resources.Dialogs
{
    /// <summary>
    /// Elements page: shows the framework's elements page for the selection and hands each
    /// module its element groups.
    /// </summary>
    public class SubControlElements : REXExtensionControl
    {
        private ElementsPage _page;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelElements;

        public SubControlElements(REXExtension Ext, SubControlGeneral general)
            : base(Ext)
        {
            InitializeComponent();
        }

        internal RebarDrawingExtension2 GetExtension()
        {
            return (RebarDrawingExtension2)this.ThisExtension;
        }

        /// <summary>
        /// Puts the elements page on this page and fills it with the elements of every module.
        /// </summary>
        internal void AttachPage(ElementsPage page)
        {
            _page = page;
            DrawingSettings selections = GetExtension().GetDataStore().elementSettings.GetSelections();

            page.ElementsCollection.Clear();
            for (int i = 0; i < selections.GetCount(); i++)
            {
                SelectionState module = selections.GetItem(i);
                for (int j = 0; j < module.GetElementCount(); j++)
                    page.ElementsCollection.Add(module.GetElementTag(j).SelectedElement);
            }

            page.Dock = System.Windows.Forms.DockStyle.Fill;
            panelElements.Controls.Clear();
            panelElements.Controls.Add(page);
        }

        /// <summary>
        /// Groups each module's elements: an element joins the first group whose first element is
        /// equivalent to it, otherwise it starts a group named after it. With grouping switched
        /// off on the elements page every element is a group of its own.
        /// </summary>
        internal void AssignElementGroups()
        {
            DrawingSettings selections = GetExtension().GetDataStore().elementSettings.GetSelections();
            bool grouping = _page == null || _page.GroupingEnabled;

            for (int i = 0; i < selections.GetCount(); i++)
            {
                SelectionState module = selections.GetItem(i);
                List<GroupEntry> groups = new List<GroupEntry>();

                for (int j = 0; j < module.GetElementCount(); j++)
                {
                    IElement element = module.GetElementTag(j).SelectedElement;
                    GroupEntry group = null;
                    if (grouping)
                        group = groups.Find(delegate(GroupEntry g) { return selections.AreElementsEquivalent(g.Elements[0], element); });

                    if (group == null)
                    {
                        group = new GroupEntry(element.ElementType, element.Name);
                        groups.Add(group);
                    }
                    group.TryAddElement(element);
                }
                module.SelectedItems = groups;
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubControlElements));
            this.panelElements = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelElements
            // 
            resources.ApplyResources(this.panelElements, "panelElements");
            this.panelElements.Name = "panelElements";
            // 
            // SubControlElements
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelElements);
            this.Name = "SubControlElements";
            this.ResumeLayout(false);
        }
    }
}
