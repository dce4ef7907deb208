// Stand-in for the extension engine's progress window (header, text, steps and a cancel button).
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.REX.Framework;

namespace REX.Common
{
    /// <summary>
    /// Builds a plain 400 by 130 form on the first Show, and each property setter redraws it while
    /// it exists. The redraw keeps the position between 0 and Steps, and Steps is at least 1. Step
    /// moves the position on by one. The cancel button shows when Buttons is above zero and raises
    /// ProgressEventHandler with Break set.
    /// </summary>
    public class REXProgressWindow : IREXProgress2
    {
        private Form form;
        private Label headerLabel;
        private Label textLabel;
        private ProgressBar bar;
        private Button cancelButton;
        private string header = "";
        private string text = "";
        private int steps;
        private int position;
        private long buttons;

        public event REXProgressEventHandler ProgressEventHandler;

        public string Header
        {
            get { return header; }
            set { header = value ?? ""; Refresh(); }
        }

        public string Text
        {
            get { return text; }
            set { text = value ?? ""; Refresh(); }
        }

        public int Steps
        {
            get { return steps; }
            set { steps = value; Refresh(); }
        }

        public int Position
        {
            get { return position; }
            set { position = value; Refresh(); }
        }

        /// <summary>
        /// Number of buttons; with one the window has a cancel button.
        /// </summary>
        public long Buttons
        {
            get { return buttons; }
            set { buttons = value; Refresh(); }
        }

        public void Show(int steps)
        {
            Steps = steps;
            Position = 0;
            Show((object)null);
        }

        public void Show(object owner)
        {
            if (form == null || form.IsDisposed)
                Build();
            Refresh();
            if (!form.Visible)
            {
                IWin32Window parent = owner as IWin32Window;
                if (parent is Form && ((Form)parent).Visible)
                    form.Show(parent);
                else
                    form.Show();
            }
            Application.DoEvents();
        }

        public void Hide()
        {
            if (form != null && !form.IsDisposed)
                form.Hide();
        }

        public void Step(string text)
        {
            position++;
            Text = text;
            Application.DoEvents();
        }

        private void Build()
        {
            form = new Form();
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.ControlBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ClientSize = new Size(400, 130);
            headerLabel = new Label { Location = new Point(10, 10), Size = new Size(380, 20), Font = new Font(form.Font, FontStyle.Bold) };
            textLabel = new Label { Location = new Point(10, 35), Size = new Size(380, 20) };
            bar = new ProgressBar { Location = new Point(10, 60), Size = new Size(380, 20) };
            cancelButton = new Button { Location = new Point(310, 92), Size = new Size(80, 26), Text = "Cancel" };
            cancelButton.Click += OnCancel;
            form.Controls.AddRange(new Control[] { headerLabel, textLabel, bar, cancelButton });
        }

        private void OnCancel(object sender, EventArgs e)
        {
            REXProgressEventHandler handler = ProgressEventHandler;
            if (handler != null)
                handler(this, new REXProgressEventArgs { Break = true });
        }

        private void Refresh()
        {
            if (form == null || form.IsDisposed)
                return;
            form.Text = header;
            headerLabel.Text = header;
            textLabel.Text = text;
            bar.Maximum = Math.Max(steps, 1);
            bar.Value = Math.Max(0, Math.Min(position, bar.Maximum));
            cancelButton.Visible = buttons > 0;
        }
    }
}
