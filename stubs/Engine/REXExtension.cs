// Stand-in for the extension engine's extension base class: the creation steps, the commands and the services an extension reaches.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.REX.Framework;

namespace REX.Common
{
    /// <summary>
    /// Holds an extension's engine services, each created on first use, and drives its virtual
    /// steps. Create clears the failure flag and applies unit defaults to the data and results
    /// blocks. It then runs OnInitialize and the create, layout and dialog steps, stopping as soon
    /// as one fails or SetCreateFail was called. Command sends OK and Calculate through OnSetData,
    /// OnCanRun and OnRun, and Cancel and Close through OnCanClose and OnClose. It closes the
    /// application unless SetCanClose(false) was called or the form is already closing. Here every
    /// step and the form, control, data and results getters are empty or return true or null.
    /// </summary>
    public class REXExtension
    {
        private readonly REXApplication application;
        private bool createFail;
        private bool canClose = true;
        private REXSystem system;
        private REXLayout layout;
        private REXRCADAccess cadAccess;
        private REXRevitAccess revitAccess;
        private REXPreferences preferences;
        private REXEnvironment environment;

        /// <summary>
        /// Test switch: when not null, ShowMessageBox adds its text here instead of showing a message box.
        /// </summary>
        public static List<string> MessageLog;

        public REXExtension(REXApplication App)
        {
            application = App;
        }

        #region Engine services
        public REXApplication ThisApplication
        {
            get { return application; }
        }

        public REXContext ThisContext
        {
            get { return application.Context2; }
        }

        public REXContext ExtensionContext
        {
            get { return application.Context2; }
        }

        public REXContext Context
        {
            get { return application.Context2; }
        }

        public REXInterfaceType ThisProduct
        {
            get { return ThisContext.Product.Type; }
        }

        public REXSystem System
        {
            get { return system ?? (system = new REXSystem(this)); }
        }

        public REXLayout Layout
        {
            get { return layout ?? (layout = new REXLayout(this)); }
        }

        public IREXProgress Progress
        {
            get { return System.SystemBase.Tools.ProgressTask; }
        }

        /// <summary>
        /// The connection to the CAD detailing application.
        /// </summary>
        public REXRCADAccess ASD
        {
            get { return cadAccess ?? (cadAccess = new REXRCADAccess(this)); }
        }

        public REXRCADAccess RCAD
        {
            get { return ASD; }
        }

        public REXRevitAccess Revit
        {
            get { return revitAccess ?? (revitAccess = new REXRevitAccess(this)); }
        }

        public REXPreferences Preferences
        {
            get { return preferences ?? (preferences = new REXPreferences(this)); }
        }

        public REXEnvironment GetREXEnvironment()
        {
            return environment ?? (environment = new REXEnvironment(REXVersionControl.DedicatedVersionName));
        }

        public IWin32Window GetWindowForParent()
        {
            return (IWin32Window)application.ShownForm ?? ThisContext.Control.Parent;
        }

        public void ShowMessageBox(string text)
        {
            if (MessageLog != null)
            {
                MessageLog.Add(text);
                return;
            }
            MessageBox.Show(GetWindowForParent(), text, ThisApplication.GetText("REX_ModuleDescription"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void SetCreateFail()
        {
            createFail = true;
        }

        /// <summary>
        /// Whether OK may close the window after the run.
        /// </summary>
        public void SetCanClose(bool value)
        {
            canClose = value;
        }
        #endregion

        #region Creation
        /// <summary>
        /// Runs the creation steps in order and stops at the first that fails or calls SetCreateFail.
        /// </summary>
        public virtual bool Create()
        {
            createFail = false;
            // The defaults come first, so that the data OnInitialize loads stays.
            REXUnitsSystemType units = ThisContext.Control.UnitsSystem;
            if (GetData() != null)
                GetData().SetDefaults(units);
            if (GetResults() != null)
                GetResults().SetDefaults(units);

            if (!OnInitialize() || createFail)
                return false;

            OnCreate();
            if (createFail)
                return false;
            OnCreateDialogs();
            if (createFail)
                return false;
            OnCreateLayout();
            if (createFail)
                return false;
            OnSetDialogs();
            if (createFail)
                return false;
            OnUpdateDialogs();
            return !createFail;
        }

        public virtual void Setup()
        {
            Layout.Setup();
        }
        #endregion

        #region Commands
        /// <summary>
        /// OK/Calculate: set data, can run, run, then close where allowed. Cancel/Close: can close, close.
        /// Help/About: a message. Other commands are the extension's own and give null here.
        /// </summary>
        public virtual object Command(ref REXCommand e)
        {
            switch (e.Type)
            {
                case REXCommandType.OK:
                case REXCommandType.Calculate:
                    OnSetData();
                    if (!OnCanRun())
                        return false;
                    OnRun();
                    ThisContext.Extension.Result = REXResultType.Success;
                    if (canClose)
                        ThisApplication.Close();
                    return true;

                case REXCommandType.Cancel:
                case REXCommandType.Close:
                    // The engine closing the form itself asks nothing more.
                    if (ThisApplication.Closing)
                        return true;
                    if (!OnCanClose(e.Type == REXCommandType.Cancel ? REXCanCloseType.Cancel : REXCanCloseType.Close))
                        return false;
                    OnClose();
                    ThisContext.Extension.Result = REXResultType.Canceled;
                    // A command object of true comes from the form that is already closing.
                    if (!(e.CommandObject is bool && (bool)e.CommandObject))
                        ThisApplication.Close();
                    return true;

                case REXCommandType.Help:
                    ShowMessageBox(ThisApplication.GetText("REX_ModuleDescription"));
                    return true;

                case REXCommandType.About:
                    ShowMessageBox(ThisApplication.GetText("REX_ModuleDescription") + "\n" + ThisApplication.GetVersion(REXVersionType.Build));
                    return true;
            }
            return null;
        }

        public virtual object Event(ref REXEvent e)
        {
            return null;
        }
        #endregion

        #region Extension steps
        public virtual bool OnInitialize()
        {
            return true;
        }

        public virtual void OnCreate()
        {
        }

        public virtual void OnCreateDialogs()
        {
        }

        public virtual void OnCreateLayout()
        {
        }

        public virtual void OnSetDialogs()
        {
        }

        public virtual void OnUpdateDialogs()
        {
        }

        public virtual void OnSetData()
        {
        }

        public virtual bool OnCanRun()
        {
            return true;
        }

        public virtual void OnRun()
        {
        }

        public virtual void OnShowResults()
        {
        }

        public virtual bool OnCanClose(REXCanCloseType e)
        {
            return true;
        }

        public virtual void OnClose()
        {
        }

        public virtual string OnGetText(string id)
        {
            return null;
        }

        public virtual string OnGetExtensionName(REXExtensionNameContext e)
        {
            return ThisContext.Extension.Name;
        }

        public virtual void OnActivateLayout(REXLayoutItem e, bool show)
        {
        }

        public virtual void OnErrorSelected(REXErrorsEventArgs e)
        {
        }
        #endregion

        #region Form, control and data
        public virtual REXExtensionForm GetForm()
        {
            return null;
        }

        public virtual REXExtensionControl GetControl()
        {
            return null;
        }

        public virtual REXData GetData()
        {
            return null;
        }

        public virtual REXResults GetResults()
        {
            return null;
        }
        #endregion
    }
}
