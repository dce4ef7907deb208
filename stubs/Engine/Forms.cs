// Stand-in for the extension engine's window classes: the extension's form, its controls, the main control with its toolbox, and the layout items.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.REX.Framework;
using REX.Controls.Forms.CREXToolbox;

namespace REX.Common
{
    public class REXExtensionForm : Form
    {
        private readonly REXExtension extension;

        public REXExtensionForm()
        {
        }

        public REXExtensionForm(REXExtension Ext)
        {
            extension = Ext;
        }

        public REXExtension ThisExtension
        {
            get { return extension; }
        }

        public REXContext ThisContext
        {
            get { return extension.ThisContext; }
        }
    }

    public class REXExtensionControl : UserControl
    {
        private readonly REXExtension extension;

        public REXExtensionControl(REXExtension Ext)
        {
            extension = Ext;
        }

        public REXExtension ThisExtension
        {
            get { return extension; }
        }

        public REXInterfaceType ThisProduct
        {
            get { return extension.ThisProduct; }
        }
    }

    /// <summary>
    /// The main control: its child named "Toolbox" lists the layout items and its child named "DialogContainer" shows the picked item's control.
    /// </summary>
    public class REXExtensionMainControl : REXExtensionControl
    {
        private REXLayoutItem active;

        public REXExtensionMainControl(REXExtension Ext) : base(Ext)
        {
        }

        private Control FindChild(string name)
        {
            Control[] found = Controls.Find(name, true);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// Lists the visible layout items and shows the active one again, or the first.
        /// </summary>
        internal void FillToolbox(REXLayout layout)
        {
            HostToolbox toolbox = FindChild("Toolbox") as HostToolbox;
            if (toolbox == null)
                return;
            List<REXLayoutItem> items = layout.Items.FindAll(i => i.Visible);
            toolbox.SetItems(items);
            REXLayoutItem show = active != null && items.Contains(active) ? active : (items.Count > 0 ? items[0] : null);
            if (show != null)
                toolbox.Select(show);
            else
                ShowItem(null);
        }

        protected void Toolbox_SelectItem(object sender, ItemSelectionEventArgs e)
        {
            ShowItem(e.Item as REXLayoutItem);
        }

        private void ShowItem(REXLayoutItem item)
        {
            Control container = FindChild("DialogContainer");
            if (container == null)
                return;
            if (active != null && active != item)
                ThisExtension.OnActivateLayout(active, false);
            container.Controls.Clear();
            active = item;
            if (item == null || item.Dialog == null)
                return;
            item.Dialog.Dock = DockStyle.Fill;
            container.Controls.Add(item.Dialog);
            item.Dialog.Visible = true;
            ThisExtension.OnActivateLayout(item, true);
        }

        /// <summary>
        /// Lays the shown control out again in its container.
        /// </summary>
        internal void UpdateLayout()
        {
            Control container = FindChild("DialogContainer");
            if (container != null)
                container.PerformLayout();
        }
    }

    public class REXLayoutItem
    {
        public enum LayoutType
        {
            Dialog
        }

        public string Name;
        public string Text;
        public Control Dialog;
        public Image Icon;
        public bool Visible = true;

        public REXLayoutItem(LayoutType type, string name, string group, string text, int level, Control dialog, Control view, Image icon)
        {
            Name = name;
            Text = text;
            Dialog = dialog;
            Icon = icon;
        }
    }

    /// <summary>
    /// The extension's layout items, shown in the main control's toolbox.
    /// </summary>
    public class REXLayout : REXExtensionObject
    {
        public readonly List<REXLayoutItem> Items = new List<REXLayoutItem>();

        /// <summary>
        /// The window options the extension asks for, as bits.
        /// </summary>
        public long ConstOptions;

        public REXLayout(REXExtension Ext) : base(Ext)
        {
        }

        public void AddLayout(REXLayoutItem item)
        {
            Items.Add(item);
        }

        public REXLayoutItem GetItem(string name)
        {
            return Items.Find(i => i.Name == name);
        }

        /// <summary>
        /// Lists the items again in the toolbox, e.g. after one was hidden.
        /// </summary>
        public void Setup()
        {
            REXExtensionMainControl main = ThisExtension.GetControl() as REXExtensionMainControl;
            if (main != null)
                main.FillToolbox(this);
        }

        public void Update()
        {
            REXExtensionMainControl main = ThisExtension.GetControl() as REXExtensionMainControl;
            if (main != null)
                main.UpdateLayout();
        }
    }
}

namespace REX.Controls.Forms.CREXToolbox
{
    public class ItemSelectionEventArgs : EventArgs
    {
        public object Item;

        public ItemSelectionEventArgs(object item)
        {
            Item = item;
        }
    }

    /// <summary>
    /// A list of items with their icons under a category; picking one raises SelectItem.
    /// </summary>
    public class HostToolbox : UserControl
    {
        private readonly ListView list;
        private readonly ImageList images;
        private bool filling;

        public Color BorderColor { get; set; }
        public Color ItemHoverColorBottom { get; set; }
        public Color ItemSelectColorBottom { get; set; }
        public Color ItemSelectHoverColorBottom { get; set; }
        public Color TabSelectColorBottom { get; set; }
        public string SelectedCategory { get; set; }
        public bool ShowItemMenu { get; set; }
        public bool ShowTabMenu { get; set; }

        public event EventHandler<ItemSelectionEventArgs> SelectItem;

        public HostToolbox(bool showCategories)
        {
            images = new ImageList { ImageSize = new Size(16, 16) };
            list = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                HeaderStyle = ColumnHeaderStyle.None,
                FullRowSelect = true,
                HideSelection = false,
                MultiSelect = false,
                SmallImageList = images
            };
            list.Columns.Add("", 200);
            list.SelectedIndexChanged += OnSelectedIndexChanged;
            list.Resize += (s, e) => list.Columns[0].Width = Math.Max(list.ClientSize.Width - 4, 50);
            Controls.Add(list);
        }

        internal void SetItems(IList<global::REX.Common.REXLayoutItem> items)
        {
            filling = true;
            list.BeginUpdate();
            list.Items.Clear();
            images.Images.Clear();
            foreach (global::REX.Common.REXLayoutItem item in items)
            {
                int image = -1;
                if (item.Icon != null)
                {
                    images.Images.Add(item.Icon);
                    image = images.Images.Count - 1;
                }
                list.Items.Add(new ListViewItem(item.Text, image) { Tag = item, Name = item.Name });
            }
            list.EndUpdate();
            filling = false;
        }

        internal void Select(object item)
        {
            foreach (ListViewItem entry in list.Items)
            {
                if (entry.Tag == item)
                {
                    filling = true;
                    entry.Selected = true;
                    filling = false;
                    Raise(item);
                    return;
                }
            }
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (filling || list.SelectedItems.Count == 0)
                return;
            Raise(list.SelectedItems[0].Tag);
        }

        private void Raise(object item)
        {
            EventHandler<ItemSelectionEventArgs> handler = SelectItem;
            if (handler != null)
                handler(this, new ItemSelectionEventArgs(item));
        }
    }
}
