// Stand-in for the extension engine's elements and naming pages (REX.Elements.Resources.Dialogs).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using REX.API;

namespace REX.Elements.Resources.Dialogs
{
    /// <summary>
    /// Tells whether two elements are equal, i.e. go into one group.
    /// </summary>
    public delegate bool ElementCompareDelegate(IElement first, IElement second);

    /// <summary>
    /// The elements a page shows, with the comparison that groups them.
    /// </summary>
    public class REXElementsCollection
    {
        private readonly List<IElement> elements = new List<IElement>();

        public ElementCompareDelegate Compare;

        internal event EventHandler Changed;

        public void Add(IElement element)
        {
            elements.Add(element);
            OnChanged();
        }

        public void Clear()
        {
            elements.Clear();
            OnChanged();
        }

        /// <summary>
        /// Groups of equal elements, in the order of their first element; without grouping or comparison each element is a group.
        /// </summary>
        public List<List<IElement>> GetGroups(bool grouping)
        {
            List<List<IElement>> groups = new List<List<IElement>>();
            foreach (IElement element in elements)
            {
                List<IElement> group = grouping && Compare != null ? groups.Find(g => Compare(g[0], element)) : null;
                if (group == null)
                {
                    group = new List<IElement>();
                    groups.Add(group);
                }
                group.Add(element);
            }
            return groups;
        }

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Lists the selected elements, grouped into equal ones when grouping is on.
    /// </summary>
    public class ElementsPage : UserControl
    {
        private readonly CheckBox groupingBox;
        private readonly TreeView tree;
        private bool groupingEnabled = true;

        public readonly REXElementsCollection ElementsCollection = new REXElementsCollection();

        public NamingPage NamingPage;

        public ElementsPage()
        {
            groupingBox = new CheckBox { Text = "Group equal elements", Dock = DockStyle.Top, Checked = true, Height = 24 };
            groupingBox.CheckedChanged += (s, e) => GroupingEnabled = groupingBox.Checked;
            tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
            Controls.Add(tree);
            Controls.Add(groupingBox);
            ElementsCollection.Changed += (s, e) => Fill();
        }

        public bool GroupingEnabled
        {
            get { return groupingEnabled; }
            set
            {
                groupingEnabled = value;
                if (groupingBox.Checked != value)
                    groupingBox.Checked = value;
                Fill();
            }
        }

        public bool ShowGroupingCheckBox
        {
            get { return groupingBox.Visible; }
            set { groupingBox.Visible = value; }
        }

        private static string Describe(IElement element)
        {
            return string.IsNullOrEmpty(element.Mark) ? element.Name : element.Name + " (" + element.Mark + ")";
        }

        private void Fill()
        {
            tree.BeginUpdate();
            tree.Nodes.Clear();
            foreach (List<IElement> group in ElementsCollection.GetGroups(groupingEnabled))
            {
                TreeNode node = tree.Nodes.Add(Describe(group[0]) + (group.Count > 1 ? " x " + group.Count : ""));
                foreach (IElement element in group)
                    node.Nodes.Add(Describe(element));
                node.Expand();
            }
            tree.EndUpdate();
        }
    }

    /// <summary>
    /// The name given to each element type of the selection.
    /// </summary>
    public class NamingPage : UserControl
    {
        private readonly DataGridView grid;
        private List<ElementType> elementTypes = new List<ElementType>();

        public NamingPage()
        {
            grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            grid.Columns.Add("Type", "Element type");
            grid.Columns.Add("Name", "Name");
            grid.Columns[0].ReadOnly = true;
            Controls.Add(grid);
        }

        public List<ElementType> ElementTypes
        {
            get { return elementTypes; }
            set
            {
                elementTypes = value ?? new List<ElementType>();
                grid.Rows.Clear();
                foreach (ElementType type in elementTypes)
                    grid.Rows.Add(type.ToString(), type.ToString());
            }
        }
    }
}
