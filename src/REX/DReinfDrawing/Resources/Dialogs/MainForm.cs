/*
 * A dialog window for a REX extension. Apply, Close, closing the window, Help and About each build
 * a REXCommand of the matching type and pass it by reference to ThisExtension.Command, so the
 * extension decides what each action does. Apply and Close also set the form's DialogResult before
 * they send the command. When the window is closing, the extension's reply decides whether the
 * close goes ahead. The central panel starts empty and gets no content here.
 */
namespace REX.DReinfDrawing.Resources.Dialogs
{
	using Autodesk.REX.Framework;
	using REX.Common;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using REX.DReinfDrawing;
	using REX.DReinfDrawing.Resources;

	public class MainForm : REXExtensionForm
    {
		private IContainer components;

		private Panel MainPanel;

		private Panel Buttons;

		private LinkLabel LinkAbout;

		public Button ButtonClose;

		private LinkLabel LinkHelp;

		private Button ButtonApply;

		public MainForm()
		{
		}

		/// <summary>
		/// Only this constructor builds the controls; the parameterless one leaves every control
		/// field null.
		/// </summary>
		public MainForm(REXExtension Ext) : base(Ext)
		{
			this.InitializeComponent();
		}

		private void ButtonApply_Click(object sender, EventArgs e)
		{
			base.DialogResult = System.Windows.Forms.DialogResult.OK;
			REXCommand command = new REXCommand(REXCommandType.OK);
			base.ThisExtension.Command(ref command);
		}

		private void ButtonClose_Click(object sender, EventArgs e)
		{
			base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			REXCommand command = new REXCommand(REXCommandType.Cancel);
			// A CommandObject of false marks a Cancel sent from the Close button, and true marks
			// one sent while the window closes, so the extension can tell the two apart.
			command.CommandObject = false;
			base.ThisExtension.Command(ref command);
		}

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			REXCommand command = new REXCommand(REXCommandType.Cancel);
			command.CommandObject = true;
			// The reply is cast to bool, so a null or non-bool reply throws here; true lets the
			// close proceed and false keeps the window open.
			if ((bool)base.ThisExtension.Command(ref command))
			{
				e.Cancel = false;
				return;
			}
			e.Cancel = true;
		}

		private void LinkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			REXCommand command = new REXCommand(REXCommandType.Help);
			base.ThisExtension.Command(ref command);
		}

		private void LinkAbout_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			REXCommand command = new REXCommand(REXCommandType.About);
			base.ThisExtension.Command(ref command);
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
		}

		internal void UpdateView()
		{
		}

		private void MainPanel_Paint(object sender, PaintEventArgs e)
		{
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
		/// Sizes, positions and texts come from resources keyed by each control's name. Apply is
		/// the AcceptButton and Close is the CancelButton, so Enter and Escape map to them.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
			this.MainPanel = new Panel();
			this.Buttons = new Panel();
			this.LinkAbout = new LinkLabel();
			this.ButtonClose = new Button();
			this.LinkHelp = new LinkLabel();
			this.ButtonApply = new Button();
			this.Buttons.SuspendLayout();
			base.SuspendLayout();
			resources.ApplyResources(this.MainPanel, "MainPanel");
			this.MainPanel.Name = "MainPanel";
			this.MainPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.MainPanel_Paint);
			this.Buttons.Controls.Add(this.LinkAbout);
			this.Buttons.Controls.Add(this.ButtonClose);
			this.Buttons.Controls.Add(this.LinkHelp);
			this.Buttons.Controls.Add(this.ButtonApply);
			resources.ApplyResources(this.Buttons, "Buttons");
			this.Buttons.Name = "Buttons";
			resources.ApplyResources(this.LinkAbout, "About");
			this.LinkAbout.Name = "About";
			((Label)this.LinkAbout).TabStop = true;
			this.LinkAbout.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkAbout_LinkClicked);
			resources.ApplyResources(this.ButtonClose, "ButtonClose");
			this.ButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonClose.Name = "ButtonClose";
			this.ButtonClose.UseVisualStyleBackColor = true;
			this.ButtonClose.Click += new System.EventHandler(this.ButtonClose_Click);
			resources.ApplyResources(this.LinkHelp, "Help");
			this.LinkHelp.Name = "Help";
			((Label)this.LinkHelp).TabStop = true;
			this.LinkHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkHelp_LinkClicked);
			resources.ApplyResources(this.ButtonApply, "ButtonApply");
			this.ButtonApply.Name = "ButtonApply";
			this.ButtonApply.UseVisualStyleBackColor = true;
			this.ButtonApply.Click += new System.EventHandler(this.ButtonApply_Click);
			base.AcceptButton = this.ButtonApply;
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.ButtonClose;
			base.Controls.Add(this.MainPanel);
			base.Controls.Add(this.Buttons);
			base.Name = "MainForm";
			this.Load += new EventHandler(this.MainForm_Load);
			this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
			this.Buttons.ResumeLayout(false);
			this.Buttons.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
