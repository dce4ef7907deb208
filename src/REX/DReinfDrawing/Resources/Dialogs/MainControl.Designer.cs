namespace REX.DReinfDrawing.Resources.Dialogs
{
	public class MainControl : REX.Common.REXExtensionMainControl
	{
		private System.ComponentModel.IContainer components = null;

		public MainControl(REX.Common.REXExtension Ext) : base(Ext)
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainControl));
			this.ToolStripContainer = new System.Windows.Forms.ToolStripContainer();
			this.Status = new System.Windows.Forms.StatusStrip();
			this.StatusHeaderLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.StatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.StatusProgress = new System.Windows.Forms.ToolStripProgressBar();
			this.HSplit = new System.Windows.Forms.SplitContainer();
			this.VSplit = new System.Windows.Forms.SplitContainer();
			this.Toolbox = new REX.Controls.Forms.CREXToolbox.HostToolbox(false);
			this.ToolStripContainerInner = new System.Windows.Forms.ToolStripContainer();
			this.DialogContainer = new System.Windows.Forms.Panel();
			this.NoteContainer = new System.Windows.Forms.Panel();
			this.WebBrowser = new System.Windows.Forms.WebBrowser();
			this.ViewContainer = new System.Windows.Forms.Panel();
			this.TabControl = new System.Windows.Forms.TabControl();
			this.TabDialog = new System.Windows.Forms.TabPage();
			this.TabView = new System.Windows.Forms.TabPage();
			this.TabNote = new System.Windows.Forms.TabPage();
			this.ToolBarInner = new System.Windows.Forms.ToolStrip();
			this.Menu = new System.Windows.Forms.MenuStrip();
			this.MenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemSave = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemCalculations = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemCalc = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemHelpIndex = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolBar = new System.Windows.Forms.ToolStrip();
			this.ToolStripButtonOpen = new System.Windows.Forms.ToolStripButton();
			this.ToolStripButtonSave = new System.Windows.Forms.ToolStripButton();
			this.ToolStripSeparatorBC = new System.Windows.Forms.ToolStripSeparator();
			this.ToolStripButtonCalc = new System.Windows.Forms.ToolStripButton();
			this.ToolStripSeparatorAC = new System.Windows.Forms.ToolStripSeparator();
			this.ToolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.ToolMenu = new System.Windows.Forms.ToolStrip();
			this.ToolStripButtonFile = new System.Windows.Forms.ToolStripDropDownButton();
			this.ToolStripMenuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemSave = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparatorBPrint = new System.Windows.Forms.ToolStripSeparator();
			this.ToolStripMenuItemPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparatorAPrint = new System.Windows.Forms.ToolStripSeparator();
			this.ToolStripMenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripButtonCalcDropDown = new System.Windows.Forms.ToolStripDropDownButton();
			this.ToolStripMenuItemCalc = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripButtonHelpDropDown = new System.Windows.Forms.ToolStripDropDownButton();
			this.ToolStripMenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
			this.ToolStripMenuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.plikToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.obliczeniaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pomocToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.ButtonOpen = new System.Windows.Forms.ToolStripButton();
			this.ButtonSave = new System.Windows.Forms.ToolStripButton();
			this.ListImageListLarge = new System.Windows.Forms.ImageList(this.components);
			this.ListImageListSmall = new System.Windows.Forms.ImageList(this.components);
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.ToolStripContainer.BottomToolStripPanel.SuspendLayout();
			this.ToolStripContainer.ContentPanel.SuspendLayout();
			this.ToolStripContainer.TopToolStripPanel.SuspendLayout();
			this.ToolStripContainer.SuspendLayout();
			this.Status.SuspendLayout();
			this.HSplit.Panel1.SuspendLayout();
			this.HSplit.SuspendLayout();
			this.VSplit.Panel1.SuspendLayout();
			this.VSplit.Panel2.SuspendLayout();
			this.VSplit.SuspendLayout();
			this.ToolStripContainerInner.ContentPanel.SuspendLayout();
			this.ToolStripContainerInner.TopToolStripPanel.SuspendLayout();
			this.ToolStripContainerInner.SuspendLayout();
			this.TabControl.SuspendLayout();
			this.NoteContainer.SuspendLayout();
			this.Menu.SuspendLayout();
			this.ToolBar.SuspendLayout();
			this.ToolMenu.SuspendLayout();
			this.SuspendLayout();
			this.ToolStripContainer.BottomToolStripPanel.Controls.Add(this.Status);
			this.ToolStripContainer.ContentPanel.Controls.Add(this.HSplit);
			resources.ApplyResources(this.ToolStripContainer.ContentPanel, "ToolStripContainer.ContentPanel");
			resources.ApplyResources(this.ToolStripContainer, "ToolStripContainer");
			this.ToolStripContainer.Name = "ToolStripContainer";
			this.ToolStripContainer.TopToolStripPanel.Controls.Add(this.Menu);
			this.ToolStripContainer.TopToolStripPanel.Controls.Add(this.ToolBar);
			this.ToolStripContainer.TopToolStripPanel.Controls.Add(this.ToolMenu);
			this.Status.AllowItemReorder = true;
			resources.ApplyResources(this.Status, "Status");
			this.Status.Items.AddRange(new System.Windows.Forms.ToolStripItem[]{
				this.StatusHeaderLabel,
				this.StatusLabel,
				this.StatusProgress
			});
			this.Status.Name = "Status";
			this.Status.SizingGrip = false;
			this.StatusHeaderLabel.Name = "StatusHeaderLabel";
			resources.ApplyResources(this.StatusHeaderLabel, "StatusHeaderLabel");
			this.StatusLabel.Name = "StatusLabel";
			resources.ApplyResources(this.StatusLabel, "StatusLabel");
			this.StatusLabel.Spring = true;
			this.StatusProgress.Name = "StatusProgress";
			resources.ApplyResources(this.StatusProgress, "StatusProgress");
			resources.ApplyResources(this.HSplit, "HSplit");
			this.HSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.HSplit.Name = "HSplit";
			this.HSplit.Panel1.Controls.Add(this.VSplit);
			this.HSplit.TabStop = false;
			resources.ApplyResources(this.VSplit, "VSplit");
			this.VSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.VSplit.Name = "VSplit";
			this.VSplit.Panel1.Controls.Add(this.Toolbox);
			this.VSplit.Panel2.Controls.Add(this.ToolStripContainerInner);
			this.VSplit.TabStop = false;
			this.VSplit.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.VSplit_SplitterMoved);
			this.Toolbox.BorderColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.Toolbox, "Toolbox");
			this.Toolbox.ItemHoverColorBottom = System.Drawing.Color.LightBlue;
			this.Toolbox.ItemSelectColorBottom = System.Drawing.Color.Honeydew;
			this.Toolbox.ItemSelectHoverColorBottom = System.Drawing.Color.PaleTurquoise;
			this.Toolbox.Name = "Toolbox";
			this.Toolbox.SelectedCategory = "";
			this.Toolbox.ShowItemMenu = false;
			this.Toolbox.ShowTabMenu = false;
			this.Toolbox.TabSelectColorBottom = System.Drawing.Color.Lavender;
			this.Toolbox.SelectItem += new System.EventHandler<REX.Controls.Forms.CREXToolbox.ItemSelectionEventArgs>(this.Toolbox_ItemSelected);
			this.ToolStripContainerInner.ContentPanel.Controls.Add(this.DialogContainer);
			this.ToolStripContainerInner.ContentPanel.Controls.Add(this.ViewContainer);
			this.ToolStripContainerInner.ContentPanel.Controls.Add(this.TabControl);
			this.ToolStripContainerInner.ContentPanel.Controls.Add(this.NoteContainer);
			resources.ApplyResources(this.ToolStripContainerInner.ContentPanel, "ToolStripContainerInner.ContentPanel");
			resources.ApplyResources(this.ToolStripContainerInner, "ToolStripContainerInner");
			this.ToolStripContainerInner.Name = "ToolStripContainerInner";
			this.ToolStripContainerInner.TopToolStripPanel.Controls.Add(this.ToolBarInner);
			resources.ApplyResources(this.DialogContainer, "DialogContainer");
			this.DialogContainer.Name = "DialogContainer";
			resources.ApplyResources(this.ViewContainer, "ViewContainer");
			this.ViewContainer.Name = "ViewContainer";
			this.TabControl.Controls.Add(this.TabDialog);
			this.TabControl.Controls.Add(this.TabView);
			this.TabControl.Controls.Add(this.TabNote);
			resources.ApplyResources(this.TabControl, "TabControl");
			this.TabControl.Multiline = true;
			this.TabControl.Name = "TabControl";
			this.TabControl.SelectedIndex = 0;
			resources.ApplyResources(this.TabDialog, "TabDialog");
			this.TabDialog.Name = "TabDialog";
			this.TabDialog.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.TabView, "TabView");
			this.TabView.Name = "TabView";
			this.TabView.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.TabNote, "TabNote");
			this.TabNote.Name = "TabNote";
			this.TabNote.UseVisualStyleBackColor = true;
			this.NoteContainer.Controls.Add(this.WebBrowser);
			resources.ApplyResources(this.NoteContainer, "NoteContainer");
			this.NoteContainer.Name = "NoteContainer";
			resources.ApplyResources(this.WebBrowser, "WebBrowser");
			this.WebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.WebBrowser.Name = "WebBrowser";
			resources.ApplyResources(this.ToolBarInner, "ToolBarInner");
			this.ToolBarInner.Name = "ToolBarInner";
			resources.ApplyResources(this.Menu, "Menu");
			this.Menu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
			this.Menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]{
				this.MenuItemFile,
				this.MenuItemCalculations,
				this.MenuItemHelp
			});
			this.Menu.Name = "Menu";
			this.MenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]{
				this.MenuItemOpen,
				this.MenuItemSave,
				this.MenuItemSaveAs,
				this.toolStripSeparator7,
				this.MenuItemPrint,
				this.toolStripSeparator8,
				this.MenuItemClose
			});
			this.MenuItemFile.Name = "MenuItemFile";
			resources.ApplyResources(this.MenuItemFile, "MenuItemFile");
			this.MenuItemOpen.Image = global::REX.DReinfDrawing.Properties.Resources.GetOpenIcon();
			this.MenuItemOpen.Name = "MenuItemOpen";
			resources.ApplyResources(this.MenuItemOpen, "MenuItemOpen");
			this.MenuItemOpen.Click += new System.EventHandler(this.MenuItemOpen_Click);
			this.MenuItemSave.Image = global::REX.DReinfDrawing.Properties.Resources.GetSaveIcon();
			this.MenuItemSave.Name = "MenuItemSave";
			resources.ApplyResources(this.MenuItemSave, "MenuItemSave");
			this.MenuItemSave.Click += new System.EventHandler(this.MenuItemSave_Click);
			this.MenuItemSaveAs.Image = global::REX.DReinfDrawing.Properties.Resources.GetSaveAsIcon();
			this.MenuItemSaveAs.Name = "MenuItemSaveAs";
			resources.ApplyResources(this.MenuItemSaveAs, "MenuItemSaveAs");
			this.MenuItemSaveAs.Click += new System.EventHandler(this.MenuItemSaveAs_Click);
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
			this.MenuItemPrint.Image = global::REX.DReinfDrawing.Properties.Resources.GetPrintIcon();
			this.MenuItemPrint.Name = "MenuItemPrint";
			resources.ApplyResources(this.MenuItemPrint, "MenuItemPrint");
			this.MenuItemPrint.Click += new System.EventHandler(this.MenuItemPrint_Click);
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
			this.MenuItemClose.Image = global::REX.DReinfDrawing.Properties.Resources.GetCloseIcon();
			this.MenuItemClose.Name = "MenuItemClose";
			resources.ApplyResources(this.MenuItemClose, "MenuItemClose");
			this.MenuItemClose.Click += new System.EventHandler(this.MenuItemClose_Click);
			this.MenuItemCalculations.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]{
				this.MenuItemCalc
			});
			this.MenuItemCalculations.Name = "MenuItemCalculations";
			resources.ApplyResources(this.MenuItemCalculations, "MenuItemCalculations");
			this.MenuItemCalc.Image = global::REX.DReinfDrawing.Properties.Resources.GetCalculateIcon();
			this.MenuItemCalc.Name = "MenuItemCalc";
			resources.ApplyResources(this.MenuItemCalc, "MenuItemCalc");
			this.MenuItemCalc.Click += new System.EventHandler(this.MenuItemCalc_Click);
			this.MenuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]{
				this.MenuItemHelpIndex,
				this.toolStripSeparator9,
				this.MenuItemAbout
			});
			this.MenuItemHelp.Name = "MenuItemHelp";
			resources.ApplyResources(this.MenuItemHelp, "MenuItemHelp");
			this.MenuItemHelpIndex.Name = "MenuItemHelpIndex";
			resources.ApplyResources(this.MenuItemHelpIndex, "MenuItemHelpIndex");
			this.MenuItemHelpIndex.Click += new System.EventHandler(this.MenuItemHelpIndex_Click);
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
			this.MenuItemAbout.Name = "MenuItemAbout";
			resources.ApplyResources(this.MenuItemAbout, "MenuItemAbout");
			this.MenuItemAbout.Click += new System.EventHandler(this.MenuItemAbout_Click);
			resources.ApplyResources(this.ToolBar, "ToolBar");
			this.ToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[]{
				this.ToolStripButtonOpen,
				this.ToolStripButtonSave,
				this.ToolStripSeparatorBC,
				this.ToolStripButtonCalc,
				this.ToolStripSeparatorAC,
				this.ToolStripButtonHelp
			});
			this.ToolBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.ToolBar.Name = "ToolBar";
			this.ToolStripButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolStripButtonOpen.Image = global::REX.DReinfDrawing.Properties.Resources.GetOpenIcon();
			resources.ApplyResources(this.ToolStripButtonOpen, "ToolStripButtonOpen");
			this.ToolStripButtonOpen.Name = "ToolStripButtonOpen";
			this.ToolStripButtonOpen.Click += new System.EventHandler(this.ToolStripButtonOpen_Click);
			this.ToolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolStripButtonSave.Image = global::REX.DReinfDrawing.Properties.Resources.GetSaveIcon();
			resources.ApplyResources(this.ToolStripButtonSave, "ToolStripButtonSave");
			this.ToolStripButtonSave.Name = "ToolStripButtonSave";
			this.ToolStripButtonSave.Click += new System.EventHandler(this.ToolStripButtonSave_Click);
			this.ToolStripSeparatorBC.Name = "ToolStripSeparatorBC";
			resources.ApplyResources(this.ToolStripSeparatorBC, "ToolStripSeparatorBC");
			this.ToolStripButtonCalc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolStripButtonCalc.Image = global::REX.DReinfDrawing.Properties.Resources.GetCalculateIcon();
			resources.ApplyResources(this.ToolStripButtonCalc, "ToolStripButtonCalc");
			this.ToolStripButtonCalc.Name = "ToolStripButtonCalc";
			this.ToolStripButtonCalc.Click += new System.EventHandler(this.ToolStripButtonCalc_Click);
			this.ToolStripSeparatorAC.Name = "ToolStripSeparatorAC";
			resources.ApplyResources(this.ToolStripSeparatorAC, "ToolStripSeparatorAC");
			this.ToolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolStripButtonHelp.Image = global::REX.DReinfDrawing.Properties.Resources.GetHelpIcon();
			resources.ApplyResources(this.ToolStripButtonHelp, "ToolStripButtonHelp");
			this.ToolStripButtonHelp.Name = "ToolStripButtonHelp";
			this.ToolStripButtonHelp.Click += new System.EventHandler(this.ToolStripButtonHelp_Click);
			resources.ApplyResources(this.ToolMenu, "ToolMenu");
			this.ToolMenu.CanOverflow = false;
			this.ToolMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]{
				this.ToolStripButtonFile,
				this.ToolStripButtonCalcDropDown,
				this.ToolStripButtonHelpDropDown
			});
			this.ToolMenu.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.ToolMenu.Name = "ToolMenu";
			this.ToolMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ToolMenu_ItemClicked);
			this.ToolStripButtonFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ToolStripButtonFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]{
				this.ToolStripMenuItemOpen,
				this.ToolStripMenuItemSave,
				this.ToolStripMenuItemSaveAs,
				this.ToolStripSeparatorBPrint,
				this.ToolStripMenuItemPrint,
				this.ToolStripSeparatorAPrint,
				this.ToolStripMenuItemClose
			});
			resources.ApplyResources(this.ToolStripButtonFile, "ToolStripButtonFile");
			this.ToolStripButtonFile.Name = "ToolStripButtonFile";
			this.ToolStripMenuItemOpen.Image = global::REX.DReinfDrawing.Properties.Resources.GetOpenIcon();
			this.ToolStripMenuItemOpen.Name = "ToolStripMenuItemOpen";
			resources.ApplyResources(this.ToolStripMenuItemOpen, "ToolStripMenuItemOpen");
			this.ToolStripMenuItemOpen.Click += new System.EventHandler(this.ToolStripMenuItemOpen_Click);
			this.ToolStripMenuItemSave.Image = global::REX.DReinfDrawing.Properties.Resources.GetSaveIcon();
			this.ToolStripMenuItemSave.Name = "ToolStripMenuItemSave";
			resources.ApplyResources(this.ToolStripMenuItemSave, "ToolStripMenuItemSave");
			this.ToolStripMenuItemSave.Click += new System.EventHandler(this.ToolStripMenuItemSave_Click);
			this.ToolStripMenuItemSaveAs.Image = global::REX.DReinfDrawing.Properties.Resources.GetSaveAsIcon();
			this.ToolStripMenuItemSaveAs.Name = "ToolStripMenuItemSaveAs";
			resources.ApplyResources(this.ToolStripMenuItemSaveAs, "ToolStripMenuItemSaveAs");
			this.ToolStripMenuItemSaveAs.Click += new System.EventHandler(this.ToolStripMenuItemSaveAs_Click);
			this.ToolStripSeparatorBPrint.Name = "ToolStripSeparatorBPrint";
			resources.ApplyResources(this.ToolStripSeparatorBPrint, "ToolStripSeparatorBPrint");
			this.ToolStripMenuItemPrint.Image = global::REX.DReinfDrawing.Properties.Resources.GetPrintIcon();
			this.ToolStripMenuItemPrint.Name = "ToolStripMenuItemPrint";
			resources.ApplyResources(this.ToolStripMenuItemPrint, "ToolStripMenuItemPrint");
			this.ToolStripMenuItemPrint.Click += new System.EventHandler(this.ToolStripMenuItemPrint_Click);
			this.ToolStripSeparatorAPrint.Name = "ToolStripSeparatorAPrint";
			resources.ApplyResources(this.ToolStripSeparatorAPrint, "ToolStripSeparatorAPrint");
			this.ToolStripMenuItemClose.Image = global::REX.DReinfDrawing.Properties.Resources.GetCloseIcon();
			this.ToolStripMenuItemClose.Name = "ToolStripMenuItemClose";
			resources.ApplyResources(this.ToolStripMenuItemClose, "ToolStripMenuItemClose");
			this.ToolStripMenuItemClose.Click += new System.EventHandler(this.ToolStripMenuItemClose_Click);
			this.ToolStripButtonCalcDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ToolStripButtonCalcDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]{
				this.ToolStripMenuItemCalc
			});
			resources.ApplyResources(this.ToolStripButtonCalcDropDown, "ToolStripButtonCalcDropDown");
			this.ToolStripButtonCalcDropDown.Name = "ToolStripButtonCalcDropDown";
			this.ToolStripMenuItemCalc.Image = global::REX.DReinfDrawing.Properties.Resources.GetCalculateIcon();
			this.ToolStripMenuItemCalc.Name = "ToolStripMenuItemCalc";
			resources.ApplyResources(this.ToolStripMenuItemCalc, "ToolStripMenuItemCalc");
			this.ToolStripMenuItemCalc.Click += new System.EventHandler(this.ToolStripMenuItemCalc_Click);
			this.ToolStripButtonHelpDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ToolStripButtonHelpDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]{
				this.ToolStripMenuItemHelp,
				this.toolStripSeparator13,
				this.ToolStripMenuItemAbout
			});
			resources.ApplyResources(this.ToolStripButtonHelpDropDown, "ToolStripButtonHelpDropDown");
			this.ToolStripButtonHelpDropDown.Name = "ToolStripButtonHelpDropDown";
			this.ToolStripMenuItemHelp.Image = global::REX.DReinfDrawing.Properties.Resources.GetHelpIcon();
			this.ToolStripMenuItemHelp.Name = "ToolStripMenuItemHelp";
			resources.ApplyResources(this.ToolStripMenuItemHelp, "ToolStripMenuItemHelp");
			this.ToolStripMenuItemHelp.Click += new System.EventHandler(this.ToolStripMenuItemHelp_Click);
			this.toolStripSeparator13.Name = "toolStripSeparator13";
			resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
			this.ToolStripMenuItemAbout.Image = global::REX.DReinfDrawing.Properties.Resources.GetInfoIcon();
			this.ToolStripMenuItemAbout.Name = "ToolStripMenuItemAbout";
			resources.ApplyResources(this.ToolStripMenuItemAbout, "ToolStripMenuItemAbout");
			this.ToolStripMenuItemAbout.Click += new System.EventHandler(this.ToolStripMenuItemAbout_Click);
			this.ListImageListLarge.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("ListImageListLarge.ImageStream"));
			this.ListImageListLarge.TransparentColor = System.Drawing.Color.Magenta;
			this.ListImageListLarge.Images.SetKeyName(0, "zbr_podl.bmp");
			this.ListImageListLarge.Images.SetKeyName(1, "geom.bmp");
			this.ListImageListLarge.Images.SetKeyName(2, "R_0_D.BMP");
			this.ListImageListSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			resources.ApplyResources(this.ListImageListSmall, "ListImageListSmall");
			this.ListImageListSmall.TransparentColor = System.Drawing.Color.Magenta;
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
			this.plikToolStripMenuItem.Name = "plikToolStripMenuItem";
			resources.ApplyResources(this.plikToolStripMenuItem, "plikToolStripMenuItem");
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			this.obliczeniaToolStripMenuItem.Name = "obliczeniaToolStripMenuItem";
			resources.ApplyResources(this.obliczeniaToolStripMenuItem, "obliczeniaToolStripMenuItem");
			this.pomocToolStripMenuItem.Name = "pomocToolStripMenuItem";
			resources.ApplyResources(this.pomocToolStripMenuItem, "pomocToolStripMenuItem");
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			this.ButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.ButtonOpen, "ButtonOpen");
			this.ButtonOpen.Name = "ButtonOpen";
			this.ButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.ButtonSave, "ButtonSave");
			this.ButtonSave.Name = "ButtonSave";
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ToolStripContainer);
			this.Name = "MainControl";
			this.ToolStripContainer.BottomToolStripPanel.ResumeLayout(false);
			this.ToolStripContainer.BottomToolStripPanel.PerformLayout();
			this.ToolStripContainer.ContentPanel.ResumeLayout(false);
			this.ToolStripContainer.TopToolStripPanel.ResumeLayout(false);
			this.ToolStripContainer.TopToolStripPanel.PerformLayout();
			this.ToolStripContainer.ResumeLayout(false);
			this.ToolStripContainer.PerformLayout();
			this.Status.ResumeLayout(false);
			this.Status.PerformLayout();
			this.HSplit.Panel1.ResumeLayout(false);
			this.HSplit.ResumeLayout(false);
			this.VSplit.Panel1.ResumeLayout(false);
			this.VSplit.Panel2.ResumeLayout(false);
			this.VSplit.ResumeLayout(false);
			this.ToolStripContainerInner.ContentPanel.ResumeLayout(false);
			this.ToolStripContainerInner.TopToolStripPanel.ResumeLayout(false);
			this.ToolStripContainerInner.TopToolStripPanel.PerformLayout();
			this.ToolStripContainerInner.ResumeLayout(false);
			this.ToolStripContainerInner.PerformLayout();
			this.TabControl.ResumeLayout(false);
			this.NoteContainer.ResumeLayout(false);
			this.Menu.ResumeLayout(false);
			this.Menu.PerformLayout();
			this.ToolBar.ResumeLayout(false);
			this.ToolBar.PerformLayout();
			this.ToolMenu.ResumeLayout(false);
			this.ToolMenu.PerformLayout();
			this.ResumeLayout(false);
		}

		private void VSplit_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			this.ThisExtension.Layout.Update();
		}

		private void ToolMenu_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			this.ExecuteCommand(e.ClickedItem.Name);
		}

		private void ExecuteCommand(string itemName)
		{
			Autodesk.REX.Framework.REXCommand command = null;
			switch (itemName)
			{
				case "MenuItemOpen":
				case "ToolStripButtonOpen":
				case "ToolStripMenuItemOpen":
					this.ThisExtension.System.LoadFromFile(true);
					return;
				case "MenuItemSave":
				case "ToolStripButtonSave":
				case "ToolStripMenuItemSave":
					this.ThisExtension.System.SaveToFile(false, true);
					return;
				case "MenuItemSaveAs":
				case "ToolStripMenuItemSaveAs":
					this.ThisExtension.System.SaveToFile(true);
					return;
				case "MenuItemCalc":
				case "ToolStripButtonCalc":
				case "ToolStripMenuItemCalc":
					command = new Autodesk.REX.Framework.REXCommand(Autodesk.REX.Framework.REXCommandType.Calculate);
					break;
				case "MenuItemHelpIndex":
				case "ToolStripButtonHelp":
				case "ToolStripMenuItemHelp":
					command = new Autodesk.REX.Framework.REXCommand(Autodesk.REX.Framework.REXCommandType.Help);
					break;
				case "MenuItemClose":
				case "ToolStripMenuItemClose":
					command = new Autodesk.REX.Framework.REXCommand(Autodesk.REX.Framework.REXCommandType.Close);
					break;
				case "MenuItemAbout":
				case "ToolStripMenuItemAbout":
					command = new Autodesk.REX.Framework.REXCommand(Autodesk.REX.Framework.REXCommandType.About);
					break;
			}
			if (command != null)
			{
				this.ThisExtension.Command(ref command);
			}
		}

		private void MenuItemSave_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripMenuItem)sender).Name);
		}

		private void MenuItemSaveAs_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripMenuItem)sender).Name);
		}

		private void MenuItemPrint_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripMenuItem)sender).Name);
		}

		private void MenuItemClose_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripMenuItem)sender).Name);
		}

		private void MenuItemCalc_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripMenuItem)sender).Name);
		}

		private void MenuItemHelpIndex_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripMenuItem)sender).Name);
		}

		private void MenuItemAbout_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripMenuItem)sender).Name);
		}

		private void MenuItemOpen_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripMenuItem)sender).Name);
		}

		private void ToolStripMenuItemOpen_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripMenuItem)sender).Name);
		}

		private void ToolStripMenuItemSave_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripMenuItem)sender).Name);
		}

		private void ToolStripMenuItemSaveAs_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripMenuItem)sender).Name);
		}

		private void ToolStripMenuItemPrint_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripMenuItem)sender).Name);
		}

		private void ToolStripMenuItemClose_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripMenuItem)sender).Name);
		}

		private void ToolStripMenuItemCalc_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripMenuItem)sender).Name);
		}

		private void ToolStripMenuItemHelp_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripMenuItem)sender).Name);
		}

		private void ToolStripMenuItemAbout_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripMenuItem)sender).Name);
		}

		private void ToolStripButtonOpen_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripButton)sender).Name);
		}

		private void ToolStripButtonSave_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripButton)sender).Name);
		}

		private void ToolStripButtonCalc_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripButton)sender).Name);
		}

		private void ToolStripButtonHelp_Click(object sender, System.EventArgs e)
		{
			this.ExecuteCommand(((System.Windows.Forms.ToolStripButton)sender).Name);
		}

		private void Toolbox_ItemSelected(object sender, REX.Controls.Forms.CREXToolbox.ItemSelectionEventArgs e)
		{
			base.Toolbox_SelectItem(sender, e);
		}

		private System.Windows.Forms.ToolStripContainer ToolStripContainer;
		private System.Windows.Forms.StatusStrip Status;
		private System.Windows.Forms.SplitContainer HSplit;
		private System.Windows.Forms.SplitContainer VSplit;
		private REX.Controls.Forms.CREXToolbox.HostToolbox Toolbox;
		private System.Windows.Forms.ToolStripContainer ToolStripContainerInner;
		private System.Windows.Forms.Panel DialogContainer;
		private System.Windows.Forms.Panel ViewContainer;
		private System.Windows.Forms.TabControl TabControl;
		private System.Windows.Forms.TabPage TabDialog;
		private System.Windows.Forms.TabPage TabView;
		private System.Windows.Forms.TabPage TabNote;
		private System.Windows.Forms.Panel NoteContainer;
		private System.Windows.Forms.WebBrowser WebBrowser;
		private System.Windows.Forms.MenuStrip Menu;
		private System.Windows.Forms.ToolStripMenuItem plikToolStripMenuItem;
		private System.Windows.Forms.ToolStrip ToolBarInner;
		private System.Windows.Forms.ToolStripButton ButtonOpen;
		private System.Windows.Forms.ToolStripButton ButtonSave;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ImageList ListImageListLarge;
		private System.Windows.Forms.ImageList ListImageListSmall;
		private System.Windows.Forms.ToolStripMenuItem MenuItemFile;
		private System.Windows.Forms.ToolStripMenuItem MenuItemOpen;
		private System.Windows.Forms.ToolStripMenuItem MenuItemSave;
		private System.Windows.Forms.ToolStripMenuItem MenuItemSaveAs;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripMenuItem MenuItemPrint;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripMenuItem MenuItemClose;
		private System.Windows.Forms.ToolStripMenuItem obliczeniaToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem MenuItemCalculations;
		private System.Windows.Forms.ToolStripMenuItem MenuItemCalc;
		private System.Windows.Forms.ToolStripMenuItem pomocToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem MenuItemHelp;
		private System.Windows.Forms.ToolStripMenuItem MenuItemHelpIndex;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
		private System.Windows.Forms.ToolStripMenuItem MenuItemAbout;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripStatusLabel StatusHeaderLabel;
		private System.Windows.Forms.ToolStripStatusLabel StatusLabel;
		private System.Windows.Forms.ToolStripProgressBar StatusProgress;
		private System.Windows.Forms.ToolStrip ToolBar;
		private System.Windows.Forms.ToolStripButton ToolStripButtonOpen;
		private System.Windows.Forms.ToolStripButton ToolStripButtonSave;
		private System.Windows.Forms.ToolStripSeparator ToolStripSeparatorBC;
		private System.Windows.Forms.ToolStripButton ToolStripButtonCalc;
		private System.Windows.Forms.ToolStripSeparator ToolStripSeparatorAC;
		private System.Windows.Forms.ToolStripButton ToolStripButtonHelp;
		private System.Windows.Forms.ToolStrip ToolMenu;
		private System.Windows.Forms.ToolStripDropDownButton ToolStripButtonCalcDropDown;
		private System.Windows.Forms.ToolStripDropDownButton ToolStripButtonHelpDropDown;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemOpen;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemSave;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemSaveAs;
		private System.Windows.Forms.ToolStripSeparator ToolStripSeparatorBPrint;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemPrint;
		private System.Windows.Forms.ToolStripSeparator ToolStripSeparatorAPrint;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemClose;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemCalc;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemHelp;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemAbout;
		private System.Windows.Forms.ToolStripDropDownButton ToolStripButtonFile;
	}
}
