// Stand-in for the extension engine's application classes: the application that runs an extension, and the foundation application a host or the engine starts.
using System;
using System.Windows.Forms;
using Autodesk.REX.Framework;
using REX.API;

namespace REX.Common
{
    public class REXApplication : IREXApplication2
    {
        private REXExtensionForm shownForm;
        private bool closing;

        public REXApplication()
        {
            Context2 = new REXContext();
        }

        /// <summary>
        /// The context the application was created with; the host reads the result from it.
        /// </summary>
        public REXContext Context2;

        public virtual REXExtension GetExtension()
        {
            return null;
        }

        public virtual string GetText(string Name)
        {
            return GetExtension().OnGetText(Name);
        }

        public virtual string GetVersion(REXVersionType Version)
        {
            return "";
        }

        /// <summary>
        /// The form while it is shown, else null.
        /// </summary>
        internal REXExtensionForm ShownForm
        {
            get { return shownForm; }
        }

        internal bool Closing
        {
            get { return closing; }
        }

        /// <summary>
        /// Keeps the context and runs the extension's creation; the context's result tells the host how it went.
        /// </summary>
        public virtual bool Create(ref REXContext ctx)
        {
            Context2 = ctx;
            closing = false;
            if (string.IsNullOrEmpty(ctx.Extension.Name))
            {
                // An extension assembly is named "REX.<extension name>".
                string assembly = GetType().Assembly.GetName().Name;
                ctx.Extension.Name = assembly.StartsWith("REX.") ? assembly.Substring(4) : assembly;
            }
            bool created = GetExtension().Create();
            ctx.Extension.Result = created ? REXResultType.Success : REXResultType.Error;
            return created;
        }

        /// <summary>
        /// Shows the extension's form with its main control inside, non-modally; the layout items fill the main control's toolbox.
        /// </summary>
        public virtual void Show()
        {
            REXExtension extension = GetExtension();
            REXExtensionForm form = extension.GetForm();
            REXExtensionControl control = extension.GetControl();
            if (control != null && control.Parent == null)
            {
                Control[] panels = form.Controls.Find("MainPanel", true);
                Control host = panels.Length > 0 ? panels[0] : form;
                control.Dock = DockStyle.Fill;
                host.Controls.Add(control);
            }
            REXExtensionMainControl main = control as REXExtensionMainControl;
            if (main != null)
                main.FillToolbox(extension.Layout);
            extension.System.SetCaption();
            shownForm = form;
            closing = false;
            form.FormClosed += OnFormClosed;
            if (Context2.Control.Parent != null)
                form.Show(Context2.Control.Parent);
            else
                form.Show();
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            ((Form)sender).FormClosed -= OnFormClosed;
            closing = true;
            shownForm = null;
        }

        /// <summary>
        /// Ends the run: the form, when shown, closes without asking the extension again.
        /// </summary>
        public virtual void Close()
        {
            if (closing)
                return;
            closing = true;
            REXExtensionForm form = shownForm;
            if (form != null && !form.IsDisposed)
                form.Close();
            shownForm = null;
        }

        public virtual object Command(ref REXCommand command)
        {
            return GetExtension().Command(ref command);
        }
    }

    /// <summary>
    /// What the host or the engine starts: it creates the application (OnCreateApplication sets ApplicationRef) and passes the calls on to it.
    /// </summary>
    public class REXFoundationApplication : IREXApplication2
    {
        private REXApplication application;

        public REXApplication ApplicationRef
        {
            get
            {
                if (application == null)
                    OnCreateApplication();
                return application;
            }
            set { application = value; }
        }

        protected virtual void OnCreateApplication()
        {
        }

        public bool Create(ref REXContext ctx)
        {
            return ApplicationRef.Create(ref ctx);
        }

        public void Show()
        {
            ApplicationRef.Show();
        }

        public object Command(ref REXCommand command)
        {
            return ApplicationRef.Command(ref command);
        }
    }
}
