/*
 * Hosts a reinforcement drawing extension inside the REX framework, which calls its overrides in
 * sequence. OnInitialize picks a product handler by product type, checks the selection, connects
 * to the CAD application and prepares the selected modules, with a shared progress window.
 * OnCreate, the dialog and layout overrides, and OnSetDialogs then build and fill the pages.
 * OnCanRun opens or creates the target drawing and copies database and formwork options onto every
 * selected element, and OnRun saves the data and draws. The settings store, the drawer, the
 * element selection and the CadApp connection are shared by all of these steps, so each later step
 * depends on the state the earlier ones left.
 */
using REX.Common;
using REX.Common.RCad;
using Autodesk.REX.Framework;
using System.Collections.Generic;
using System;
using System.IO;
using System.Reflection;
using REX.API;
using REX.Selection;
using REX.Elements.Resources.Dialogs;
using System.Windows.Forms;
using static Autodesk.REX.Framework.REXEnvironment;
using Autodesk.REX.Framework.REXCatalogues;

#region Namespaces
using REX.DReinfDrawing.Main;
using REX.DReinfDrawing.Resources.Strings;
using REX.DReinfDrawing.Resources.Dialogs;
using App.Persistence;
using App.Selection;
using DrawingExtensions;
using ElementsEditor;
using ImageResources;
using Persistence;
using ProjectIntegration;
using ProjectStorage;
using RebarDrawingExtension;
using RebarSelection;
#endregion

namespace ReinforcementDrawing
{
    internal sealed partial class RebarDrawingExtension2 : REXExtension
    {
        #region Constructor
        /// <summary>
        /// Builds the data store, results store, drawer and settings right away, each bound to this
        /// extension, so later overrides can assume they are non-null. The CAD connection, product
        /// handler and dialogs are created later, during initialization and dialog creation.
        /// </summary>
        public RebarDrawingExtension2(REXApplication App)
            : base(App)
        {
            _data = new ExtensionDataStore(this);
            _results = new ResultsData(this);
            _drawer = new RcadReinforcementDrawer(this);
            Settings = new DReinfDrawingSettings(this);
        }
        #endregion

        #region Variables
        /// <summary>
        /// Holds element settings, selection groups and the environment. Almost every method
        /// reaches selections and databases through GetDataStore().
        /// </summary>
        private ExtensionDataStore _data;
        private ResultsData _results;

        public RCadApp CadApp;
        public DReinfDrawingSettings Settings;

        /// <summary>
        /// Set once an "elements ignored" message has been shown. ValidateSelection and
        /// RunPreparation both check it, so the message appears at most once per session.
        /// </summary>
        private bool _warning;

        private MainForm _form;
        private MainControl _control;

        private ElementsPage _pageElements;
        /// <summary>
        /// Mapping control taken from the element selection in OnCreate for the Rcb product only.
        /// OnSetDialogs shows or hides the Mapping page depending on whether it is null.
        /// </summary>
        private System.Windows.Forms.Control _baseControl;

        private NamingPage _pageNaming;
        private SubControlGeneral _subControlGeneral;
        private SubControlElements _subControlElements;
        private SubControlNaming _subControlNaming;
        private SubControlMapping _subControlMapping;
        /// <summary>
        /// Drawer that activates modules, prunes selections and draws. It is passed by ref to
        /// SubControlGeneral.PopulateChoices, so that call may replace it.
        /// </summary>
        private RcadReinforcementDrawer _drawer;
        private ElementSelection _elementSelection;
        /// <summary>
        /// Product-specific handler chosen in OnInitialize. It stays null for any product other
        /// than Rcb or Rcim, and initialization then fails.
        /// </summary>
        private IProjectExtension _productHandler;

        /// <summary>
        /// Set only by MarkActivateOnClose. OnClose checks it to bring the CAD main window to the
        /// front before uninitializing.
        /// </summary>
        private bool _activateCadOnClose;
        /// <summary>
        /// Set when the user breaks the progress window. InitializeCad checks it so that a Connect
        /// failure caused by the cancel shows no unavailability message.
        /// </summary>
        private bool _canceled;
        /// <summary>
        /// Records whether the Mapping page was shown in OnSetDialogs, which depends on whether a
        /// mapping control exists.
        /// </summary>
        private bool _mappingVisible;
        #endregion

        #region Initialization
        /// <summary>
        /// Runs the start-up stages in order: handler choice, selection check, data load, CAD
        /// connection, busy wait, project initialization and module preparation. Any failing stage
        /// hides the progress window, marks creation failed and returns false, so later stages
        /// never run.
        /// </summary>
        public override bool OnInitialize()
        {
            base.OnInitialize();

            // Set main process depends on product.
            if (ThisContext.Product.Type == REXInterfaceType.Rcb)
            {
                // Rcb and Rcim each get their own handler type, and both branches are checked
                // independently.
                _productHandler = new DrawingExtension(this);
            }
            if (ThisContext.Product.Type == REXInterfaceType.Rcim)
            {
                _productHandler = new BarHandler(this);
            }
            if (_productHandler == null)
            {
                SetCreateFail();
                return false;
            }

            // Set extension settings.
            ASD.ASDType = REXRCADAccess.REXASDType.AutoCAD;
            // Shows the interface while keeping the framework's error dialog off; errors are
            // reported through the message boxes below.
            ExtensionContext.Control.UserInterface = true;
            ExtensionContext.Control.ShowErrorsDialog = false;

            // Create progress bar window.
            IREXProgress2 progress = System.SystemBase.Tools.ProgressTask as IREXProgress2;
            // The header text comes from OnGetText, which maps this id to
            // Texts.ModuleDescription().
            progress.Header = OnGetText("REX_ModuleDescription");
            progress.Text = "";
            // Four initial steps. RunPreparation later adds one step per selection group.
            progress.Steps = 4;
            progress.Buttons = 1;
            // Cancel requests from the progress window go to OnProgressEvent, which breaks the
            // connection attempt and closes the application.
            progress.ProgressEventHandler += new REXProgressEventHandler(OnProgressEvent);
            progress.Show(GetWindowForParent());

            // Remember if AutoCAD is already up and running.
            bool acadInitiated = ASD.Connected;

            // Selection is validated before CAD is started, so an empty or failed selection never
            // launches the CAD application.
            if (!ValidateSelection(progress))
            {
                progress.Hide();
                SetCreateFail();
                return false;
            }

            // Load the saved data
            System.LoadFromFile(false);

            // Saved data is loaded before connecting, so the settings read during preparation
            // reflect the stored state.
            if (!InitializeCad(progress))
            {
                progress.Hide();
                SetCreateFail();
                return false;
            }

            // If the AutoCAD was ALREADY working but someone run a dialog and goes to background...
            if (acadInitiated && CadApp.IsBusy)
            {
                progress.Hide();
                
                // The progress window is hidden during the wait so the message box can take focus.
                // It is shown again only if the user chose to continue.
                if (!WaitWhileCadBusy())
                {
                    SetCreateFail();
                    return false;
                }
                progress.Show(GetWindowForParent());
            }

            // These two control flags are set again before project initialization and preparation.
            ExtensionContext.Control.UserInterface = true;
            ExtensionContext.Control.ShowErrorsDialog = false;

            // Initialize project and units.
            _productHandler.InitializeProject();

            // Project and unit initialization runs before RunPreparation, which reads module data
            // and builds extensions from it.
            if (!RunPreparation(progress))
            {
                progress.Hide();
                SetCreateFail();
                return false;
            }

            progress.Hide();
            return true;
        }

        /// <summary>
        /// Loops as long as CadApp reports busy, asking the user after each check. OK checks again
        /// and Cancel returns false. It returns true at once when CAD is not busy, and it requires
        /// CadApp to be set.
        /// </summary>
        public bool WaitWhileCadBusy()
        {
            while (CadApp.IsBusy)
            {
                if (MessageBox.Show(GetWindowForParent(), "AutoCAD Structural Detailing is busy. Please close all opened dialog windows and try again.", Texts.ModuleDescription(), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.Cancel)
                    return false;
            }
            return true;

        }

        /// <summary>
        /// Asks the handler to identify the selection, then loads settings, then checks the stored
        /// selections. An empty selection is reported before a failed identification, and the
        /// ignored-elements warning can appear even when identification later turns out to have
        /// failed.
        /// </summary>
        internal bool ValidateSelection(IREXProgress2 progressBar)
        {
            // Start the gathering of selection
            bool selectionSucceeded = _productHandler.IdentifySelection();

            // Load settings.
            Settings.LoadSettings();

            // Check if selection exist.
            if (!GetDataStore().elementSettings.GetSelections().HasElements)
            {
                // The error is recorded in the framework error list as well as shown, so the
                // failed creation carries a reason.
                progressBar.Hide();
                System.SystemBase.Errors.AddError("ErrNoSelection", "", null);
                MessageBox.Show(GetWindowForParent(), Texts.NoSelectionMessage(), Texts.ModuleDescription(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Check if there are elements ignored.
            if (GetDataStore().elementSettings.GetSelections().GetSelectionResult().RemovedElements != null && GetDataStore().elementSettings.GetSelections().GetSelectionResult().RemovedElements.Count > 0)
            {
                progressBar.Hide();
                // Resource texts store line breaks as a literal backslash-n, which is replaced
                // with real newlines before display.
                ShowMessageBox(Texts.ElementsIgnoredMessage().Replace("\\n", "\n"));
                _warning = true;
                // Ignored elements are only a warning: the progress window comes back and
                // validation continues.
                progressBar.Show(GetWindowForParent());
            }

            // Cancel the operation
            if (!selectionSucceeded)
            {
                progressBar.Hide();
                System.SystemBase.Errors.AddError("ErrSelection", "", null);
                MessageBox.Show(GetWindowForParent(), Texts.SelectionFailedMessage(), Texts.ModuleDescription(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }


            return true;
        }

        /// <summary>
        /// Connects in three checks: CAD installed, version accepted, connection made. Only after
        /// all three pass are CadApp built and initialized, so CadApp stays null on any failure.
        /// </summary>
        internal bool InitializeCad(IREXProgress2 progressBar)
        {
            // Start the searching of rcad application.
            progressBar.Step(Texts.ConnectingMessage());

            if (!ASD.Installed)
            {
                progressBar.Hide();
                System.SystemBase.Errors.AddError("ErrCreate", "", null);
                MessageBox.Show(GetWindowForParent(), Texts.CadUnavailableMessage(), Texts.ModuleDescription(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            string foundVersion = "";
            // VerifyVersion reports the detected version through the ref argument. An empty result
            // means no version was found, which is reported as CAD being unavailable.
            if (!ASD.VerifyVersion(ref foundVersion))
            {
                progressBar.Hide();
                System.SystemBase.Errors.AddError("ErrCreate", "", null);

                string message = "";
                if (foundVersion == "")
                {
                    message = Texts.CadUnavailableMessage();
                }
                else
                {
                    // %s is replaced with the detected version. For example, a detected version
                    // string "X" yields the version message with "X" in place of %s.
                    message = Texts.CadVersionMessage().Replace("%s", foundVersion).Replace("\\n", "\n");
                }
                MessageBox.Show(GetWindowForParent(), message, Texts.ModuleDescription(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (!ASD.Connect())
            {
                progressBar.Hide();
                System.SystemBase.Errors.AddError("ErrCreate", "", null);

                // When the user cancelled, OnProgressEvent has already called BreakConnecting and
                // closed the application, so no extra error box is shown.
                if (!_canceled)
                {
                    MessageBox.Show(GetWindowForParent(), Texts.CadUnavailableMessage(), Texts.ModuleDescription(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            // CadApp wraps both CAD objects that the access layer exposes after connecting.
            // OnClose calls UnInitialize to pair with this Initialize.
            CadApp = new RCadApp(ASD.AutoCAD, ASD.RCad);
            CadApp.Initialize();

            return true;
        }

        /// <summary>
        /// Activates modules, reads module data, then builds module extensions while pruning
        /// unusable selections between stages. It returns false on activation or reading failure,
        /// and also when any prepare stage fails.
        /// </summary>
        internal bool RunPreparation(IREXProgress2 progressBar)
        {
            // Get progress position -> continue where task progress stoped
            int position = progressBar.Position;

            // Extend progress bar.
            progressBar.Steps = progressBar.Steps + GetDataStore().elementSettings.GetSelections().GetCount();

            // The loop runs position + 1 times. With position 1, two "initializing" steps are
            // shown before module activation.
            int i;
            for (i = 0; i <= position; i++)
                progressBar.Step(_drawer.FormatModuleMessage(Texts.InitializingMessage(), false, false));

            // Activate installed modules.
            if (!_drawer.ActivateInstalledModules())
            {
                progressBar.Hide();
                System.SystemBase.Errors.AddError("ErrCreate", "", null);
                MessageBox.Show(GetWindowForParent(), _drawer.FormatModuleMessage((Texts.ModulesUnavailableMessage()), true, false), Texts.ModuleDescription(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            progressBar.Step(_drawer.FormatModuleMessage(Texts.ReadingDataMessage(), true, true));

            // Read data from all selection -> check for inputs, create drawing/design.
            if (!_drawer.CheckModuleVersions())
            {
                progressBar.Hide();
                System.SystemBase.Errors.AddError("ErrCreate", "", null);

                // Check what is the reason of reading failure.
                int failedIndex = -1;
                // Looks for the first group that is not ready but names a required version, which
                // marks a version mismatch rather than missing templates.
                for (int k = 0; k < GetDataStore().elementSettings.GetSelections().GetCount(); k++)
                {
                    if (!GetDataStore().elementSettings.GetSelections().GetItem(k).GetIsReady() &&
                        !string.IsNullOrEmpty(GetDataStore().elementSettings.GetSelections().GetItem(k).GetRequiredVersion()))
                    {
                        failedIndex = k;
                        break;
                    }
                }

                if (failedIndex != -1)
                {
                    // Template code is diferent.
                    string eMessage = _drawer.FormatModuleMessage(Texts.VersionMismatchMessage(), false, true);
                    // The %v1 placeholder takes this assembly's version and %v2 takes the failing
                    // item's required version.
                    eMessage = eMessage.Replace("%v1", Assembly.GetExecutingAssembly().GetName().Version.ToString());
                    // Takes the required version from the group found above.
                    eMessage = eMessage.Replace("%v2", GetDataStore().elementSettings.GetSelections().GetItem(failedIndex).GetRequiredVersion());
                    MessageBox.Show(GetWindowForParent(), eMessage, Texts.ModuleDescription(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // No units/templates.
                    MessageBox.Show(GetWindowForParent(), _drawer.FormatModuleMessage(Texts.NoTemplatesMessage(), false, true), Texts.ModuleDescription(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                return false;
            }

            progressBar.Step(_drawer.FormatModuleMessage(Texts.CheckingDataMessage(), true, true));
            // Each stage runs only while all earlier ones succeeded, because &= keeps false once
            // set. PruneSelection runs again after each state change to drop groups that became
            // unusable.
            bool prepared = true;
            prepared &= _drawer.PruneSelection();
            if (prepared)
                prepared &= _drawer.CreateModuleExtensions(false, progressBar);

            if (prepared)
                prepared &= _drawer.PruneSelection();
            if (prepared)
                prepared &= _drawer.UpdateSelectionState();
            if (prepared)
                prepared &= _drawer.PruneSelection();

            // A failed preparation is shown as "elements ignored" only when that warning has not
            // already been shown during selection validation.
            if (!prepared && !_warning)
            {
                progressBar.Hide();
                ShowMessageBox(Texts.ElementsIgnoredMessage().Replace("\\n", "\n"));
                _warning = true;
                progressBar.Show(GetWindowForParent());
            }

            return prepared;
        }

        /// <summary>
        /// Check if current code is defined in the project.
        /// </summary>
        /// <param name="code">Code</param>
        /// <returns></returns>
        private bool IsCodeDefined(string code, string shapeDB)
        {
            // When shapeDB equals the selection's bar database name, the code is taken as defined
            // without any lookup. Otherwise a matching code entry must be found. ResolveDatabases
            // calls this with the drawing's region as code and its file name as shapeDB.
            if (string.Compare(shapeDB, GetElementSelection().GetOptions().BarDbName) != 0)
            {
                // Direct match: the code equals either the drawing or the design name of an entry,
                // case-insensitively, and that entry's shape database matches the selection's
                // shape database.
                DReinfDrawingCode codeData = Settings.Codes.Find(delegate(DReinfDrawingCode obj)
                {
                    return ((string.Compare(obj.Drawing, code, true) == 0 || string.Compare(obj.Design, code, true) == 0) &&
                        string.Compare(obj.ShapeDB, GetElementSelection().GetOptions().ShapeDbName, true) == 0);
                });

                // The regional fallback applies only when no direct match was found and a drawing
                // code is set in the element settings.
                if (codeData == null && GetDataStore().elementSettings.DrawingCode != null)
                {
                    // A template whose Code equals the code supplies the preferred regional.
                    DReinfDrawingTemplate templateData = Settings.Templates.Find(delegate(DReinfDrawingTemplate obj)
                    {
                        return (!string.IsNullOrEmpty(obj.Code) && string.Compare(obj.Code, code, true) == 0);
                    });

                    // Walks the drawing code's regionals in order and returns the first code entry
                    // found. With an empty regional, an entry matches when its own Regional equals
                    // the current one. With a non-empty regional, the current regional must equal
                    // it, and the entry's Regional is not checked. Shape database and code name
                    // must match in both cases.
                    RegionalCodeFinder findCode = delegate(string regional)
                    {
                        DReinfDrawingCode found = null;
                        foreach (string current in GetDataStore().elementSettings.DrawingCode.Regionals)
                        {
                            found = Settings.Codes.Find(delegate(DReinfDrawingCode obj)
                            {
                                return ((string.IsNullOrEmpty(regional) && string.Compare(obj.Regional, current, true) == 0) ||
                                        (!string.IsNullOrEmpty(regional) && string.Compare(regional, current, true) == 0)) &&
                                    string.Compare(obj.ShapeDB, GetElementSelection().GetOptions().ShapeDbName, true) == 0 &&
                                    (string.Compare(obj.Drawing, code, true) == 0 || string.Compare(obj.Design, code, true) == 0);
                            });
                            if (found != null)
                                break;
                        }
                        return found;
                    };

                    // The template's regional is tried first. Without a template, codeData stays
                    // null here.
                    if (templateData != null)
                        codeData = findCode(templateData.Regional);

                    // Falls back to matching by each entry's own regional. This applies only when
                    // the drawing code lists at least one regional.
                    if (codeData == null && GetDataStore().elementSettings.DrawingCode.Regionals != null && GetDataStore().elementSettings.DrawingCode.Regionals.Count > 0)
                    {
                        codeData = findCode("");
                    }
                }
                if (codeData == null)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// First sets region and bar database in the element settings from one of three sources:
        /// project settings, drawing-file settings, or the template path. Then it reconciles the
        /// selection's shape and bar database names with the catalogues. It returns false when a
        /// source cannot be read, when the Rcim code check fails, or when no matching database is
        /// found.
        /// </summary>
        internal bool ResolveDatabases()
        {

            string region = "";
            string fileName = "";

            // Try to find template for given code by accessing the ACAD database.
            if ((!GetDataStore().elementSettings.UsesTemplateSettings()))
            {
                // Association is general code type -> Use template settings.
                if ((!GetDataStore().elementSettings.IsTemporaryFile()) && (!string.IsNullOrEmpty(GetDataStore().elementSettings.GetProjectName())))
                {
                    // A saved, named project supplies its region and bar database from the CAD
                    // document settings.
                    if (!CadApp.GetDocumentSettings(GetDataStore().elementSettings.GetProjectName(), out region, out fileName))
                        return false;
                    else
                    {
                        GetDataStore().elementSettings.SetRegion(region);
                        GetDataStore().elementSettings.SetBarDatabase(fileName);
                    }
                }

                // Association is related to drawing -> Read values from the drawing file.
                else if (!string.IsNullOrEmpty(GetDataStore().elementSettings.GetDrawingFile()))
                {
                    if (!CadApp.GetFileSettings(GetDataStore().elementSettings.GetDrawingFile(), out region, out fileName))
                        return false;

                    // For Rcim only, a drawing-file association is rejected unless its region and
                    // file resolve to a defined code through IsCodeDefined.
                    if (ThisProduct == REXInterfaceType.Rcim)
                    {
                        if (!IsCodeDefined(region, fileName))
                            return false;
                    }

                    GetDataStore().elementSettings.SetRegion(region);
                    GetDataStore().elementSettings.SetBarDatabase(fileName);
                }
            }

            // Use code from current project template settings.
            else
            {
                // region is reused: it first holds the template path, then receives the region
                // read from that template file.
                region = GetTemplatePath(GetDataStore().elementSettings.GetRegional(), GetDataStore().elementSettings.DrawingCode);
                if (!CadApp.GetFileSettings(region, out region, out fileName))
                    return false;

                GetDataStore().elementSettings.SetRegion(region);
                GetDataStore().elementSettings.SetBarDatabase(fileName);
            }

            // When selectBarDB is true, a database match may also set the unit system. Rcb turns
            // it off, and a fallback database match below also turns it off.
            bool selectBarDB = true;
            if (ThisProduct == REXInterfaceType.Rcb)
            {
                // Rcb needs at least one database name already stored, and then clears the
                // selection's names so they are rebuilt from the stored bar database.
                if (string.IsNullOrEmpty(GetDataStore().elementSettings.GetShapeDatabase()) &&
                    string.IsNullOrEmpty(GetDataStore().elementSettings.GetBarDatabase()))
                    return false; // No related database.
                
                GetElementSelection().GetOptions().ShapeDbName = "";
                GetElementSelection().GetOptions().BarDbName = "";

                selectBarDB = false;
            }

            // For Rcim, a bar database name already set on the selection replaces the stored one
            // without touching the shape database.
            if (ThisProduct == REXInterfaceType.Rcim && !string.IsNullOrEmpty(GetElementSelection().GetOptions().BarDbName))
            {
                // Ignore shape database here. User set it somewhere else manually.
                GetDataStore().elementSettings.SetBarDatabase(GetElementSelection().GetOptions().BarDbName);
            }
            else if (!string.IsNullOrEmpty(GetElementSelection().GetOptions().ShapeDbName))
            {
                // Shape name set: looks for a reinforcement database whose Related shape database
                // has the same name, compared case-insensitively. The search runs only if both
                // catalogues and the named shape database exist.
                REXCatalogue context = System.RegionalSettings.Catalogues.GetOne(KnownNames.Reinforcement);
                REXCatalogue contextS = System.RegionalSettings.Catalogues.GetOne(KnownNames.Shape);
                if (context != null && contextS != null)
                {
                    REXDatabase dbS = contextS.Databases.GetByNameOne(GetElementSelection().GetOptions().ShapeDbName);
                    if (dbS != null)
                    {
                        foreach (REXDatabase db in context.Databases)
                        {
                            if (db.Related != null && db.Related.Name.ToLower() == GetElementSelection().GetOptions().ShapeDbName.ToLower())
                            {
                                // Found database.
                                GetElementSelection().GetOptions().BarDbName = db.Name;
                                // The unit system comes from the selection's culture name. This
                                // happens only while selectBarDB is still true and that name is
                                // non-empty.
                                if (selectBarDB && !string.IsNullOrEmpty(GetElementSelection().GetOptions().CultureInfoName)) 
                                {
                                    // Found unit system.
                                    GetDataStore().elementSettings.SetUnitSystem(GetElementSelection().GetOptions().CultureInfoName);
                                }
                                // Stops at the first reinforcement database related to the shape
                                // database. If none matches, BarDbName is left unchanged and the
                                // method still returns true.
                                break;
                            }
                        }
                    }
                }
            }
            else if (!string.IsNullOrEmpty(GetElementSelection().GetOptions().BarDbName) ||
                    !string.IsNullOrEmpty(GetDataStore().elementSettings.GetBarDatabase()))
            {
                // The selection's bar name takes priority, and the stored bar database is used
                // when it is empty.
                string barDB = GetElementSelection().GetOptions().BarDbName;
                if (string.IsNullOrEmpty(barDB))
                    barDB = GetDataStore().elementSettings.GetBarDatabase();

                // Set shape by bar database.
                if (ThisProduct != REXInterfaceType.Rcim || string.IsNullOrEmpty(GetElementSelection().GetOptions().ShapeDbName))
                {
                    REXCatalogue context = System.RegionalSettings.Catalogues.GetOne(KnownNames.Reinforcement);
                    if (context != null)
                    {
                        // All reinforcement databases with this name are fetched. An empty result
                        // fails the whole resolve.
                        List<REXDatabase> dbs = context.Databases.GetByName(barDB);
                        if (dbs != null && dbs.Count > 0)
                        {
                            REXDatabase db = null;

                            // With template settings, the database must list the stored region
                            // among its Regions. Without them, the first database of that name is
                            // taken.
                            if (GetDataStore().elementSettings.UsesTemplateSettings())
                            {
                                db = dbs.Find(delegate(REXDatabase obj)
                                {
                                    if (obj.Regions != null)
                                    {
                                        return (obj.Regions.Find(delegate(string o)
                                            {
                                                return (o == GetDataStore().elementSettings.GetRegion());
                                            }) != null
                                        );
                                    }
                                    return false;
                                });
                            }
                            else
                                db = dbs[0];

                            // Fallback when no region matched: selectBarDB is turned off so the
                            // unit system stays as it is. With template settings, any database of
                            // that name with a related shape database is taken.
                            if (db == null)
                            {

                                selectBarDB = false;
                                if (GetDataStore().elementSettings.UsesTemplateSettings())
                                {
                                    db = dbs.Find(delegate(REXDatabase obj)
                                    {
                                        return (string.Compare(obj.Name, barDB, true) == 0 && obj.Related != null);
                                    });
                                }
                                else
                                    db = dbs[0];
                            }
                            
                            if (db != null)
                            {
                                if (db.Related != null)
                                {
                                    // The shape name follows the chosen database's related shape
                                    // database. The unit system is set to the database's first
                                    // region only if the region-matched lookup succeeded.
                                    GetElementSelection().GetOptions().ShapeDbName = db.Related.Name;
                                    if (selectBarDB && db.Regions != null && db.Regions.Count > 0)
                                    {
                                        // Found unit system.
                                        GetDataStore().elementSettings.SetUnitSystem(db.Regions[0]);
                                    }
                                }
                            }
                            else
                            {
                                // The log line carries the bar database name and region to help
                                // trace the failed lookup.
                                REXLogger.Log(REXLogger.Level.Debug, "Can't find shape database for selected bar database! (" + barDB + " / " + GetDataStore().elementSettings.GetRegion() + ")");
                                return false;
                            }
                        }
                        else
                            return false;
                    }
                }
            }
            return true;
        }
        #endregion

        #region OnGetExtensionName
        /// <summary>
        /// Uses the product handler's name when it gives a non-empty one, through its
        /// IREXExtension2 interface. Before a handler exists, or when it returns null or empty, the
        /// base name is used.
        /// </summary>
        public override string OnGetExtensionName(REXExtensionNameContext e)
        {
            string extensionName = null;
            if (_productHandler != null)
            {
                extensionName = ((IREXExtension2)_productHandler).OnGetExtensionName(e);
            }
            if (string.IsNullOrEmpty(extensionName))
                return base.OnGetExtensionName(e);
            return extensionName;
        }
        #endregion

        #region OnCreate
        /// <summary>
        /// When no group is active yet, applies the first group that is ready to process. A failed
        /// apply marks creation failed and moves on to the next ready group, and an apply that
        /// empties the group list fails and stops.
        /// </summary>
        public override void OnCreate()
        {
            base.OnCreate();

            if (string.IsNullOrEmpty(GetDataStore().elementSettings.GetSelections().GetActiveName()) &&
                GetDataStore().elementSettings.GetSelections().GetCount() > 0)
            {
                for (int k = 0; k < GetDataStore().elementSettings.GetSelections().GetCount(); k++)
                {
                    SelectionState selection = GetDataStore().elementSettings.GetSelections().GetItem(k);
                    if (selection.IsReadyToProcess())
                    {
                        if (!ApplySelectedGroup(selection.GetTitle()))
                        {
                            SetCreateFail();
                            continue;
                        }
                        else if (GetDataStore().elementSettings.GetSelections().GetCount() == 0)
                        {
                            SetCreateFail();
                            return;
                        }
                        else
                            break;
                    }
                }
            }
            // For Rcb, the rebar family ids are copied into a new list for the element selection,
            // and the mapping control is fetched for OnSetDialogs.
            if (ThisProduct == REXInterfaceType.Rcb)
            {
                List<int> rebars = GetDataStore().elementSettings.GetSelections().GetRebarFamilyIds();
                if (rebars != null)
                {
                    GetElementSelection().SetRebarIds(new List<int>(rebars));
                }
                if (GetElementSelection() != null)
                    _baseControl = GetElementSelection().GetMappingControl();
            }
        }
        #endregion

        #region InitSelection
        /// <summary>
        /// Makes the group titled code active, builds its module extensions if the selection is not
        /// yet populated, sets element kinds from the active group's modules, and then resolves
        /// databases. It returns whether extension creation finally succeeded.
        /// </summary>
        public bool ApplySelectedGroup(string code)
        {
            bool succeeded = true;
            // The indexer looks up the group by title and makes it the current entry before the
            // active name is set.
            GetDataStore().elementSettings.GetSelections().CurrentEntry = GetDataStore().elementSettings.GetSelections()[code];
            GetDataStore().elementSettings.GetSelections().SetActiveName(code);

            if (!GetDataStore().elementSettings.GetSelections().IsPopulated)
            {
                // Retries extension creation: each failure removes the active group and falls back
                // to the first remaining group. For example, with groups A and B and A failing, A
                // is removed and B becomes active and is tried next.
                do
                {
                    succeeded = _drawer.CreateModuleExtensions(true, null);
                    if (!succeeded)
                    {
                        for (int k = 0; k < GetDataStore().elementSettings.GetSelections().GetCount(); k++)
                        {
                            if (GetDataStore().elementSettings.GetSelections().GetItem(k).GetTitle() ==
                                GetDataStore().elementSettings.GetSelections().GetActiveName())
                            {
                                GetDataStore().elementSettings.GetSelections().Groups.Remove(GetDataStore().elementSettings.GetSelections().GetItem(k).GetTitle());
                                if (GetDataStore().elementSettings.GetSelections().GetCount() > 0)
                                {
                                    GetDataStore().elementSettings.GetSelections().CurrentEntry = GetDataStore().elementSettings.GetSelections().GetItem(0);
                                    GetDataStore().elementSettings.GetSelections().SetActiveName(GetDataStore().elementSettings.GetSelections().GetItem(0).GetTitle());
                                }
                                break;
                            }
                        }
                    }

                    // An empty group list ends the loop as a success, so callers must check the
                    // count themselves, as OnCreate does.
                    if (GetDataStore().elementSettings.GetSelections().GetCount() == 0)
                        succeeded = true;
                } while (!succeeded);
            }

            // The formwork-only flag follows the group whose title matches the requested code, not
            // the active group after a fallback: a group without reinforcement is drawn as formwork
            // only, and one with reinforcement keeps the saved choice. If no title matches, the flag
            // is left unchanged.
            for (int k = 0; k < GetDataStore().elementSettings.GetSelections().GetCount(); k++)
            {
                if (GetDataStore().elementSettings.GetSelections().GetItem(k).GetTitle() ==
                    code)
                {
                    if (!GetDataStore().elementSettings.GetSelections().GetItem(k).HasReinforcement())
                    {
                        GetDataStore().elementSettings.SetFormworkOnly(true);
                    }
                    break;
                }
            }

            // Across all groups, each element's kind is set from the first module whose name
            // equals the active group name, compared case-sensitively. Elements with no such
            // module keep their kind.
            if (!string.IsNullOrEmpty(GetDataStore().elementSettings.GetSelections().GetActiveName()))
            {
                for (int k = 0; k < GetDataStore().elementSettings.GetSelections().GetCount(); k++)
                {
                    for (int m = 0; m < GetDataStore().elementSettings.GetSelections().GetItem(k).GetElementCount(); m++)
                    {
                        for (int p = 0; p < GetDataStore().elementSettings.GetSelections().GetItem(k).GetElementTag(m).SelectedElement.Modules.Count; p++)
                        {
                            REXSelectionModule module = GetDataStore().elementSettings.GetSelections().GetItem(k).GetElementTag(m).SelectedElement.Modules[p];
                            if (String.Compare(module.Name, GetDataStore().elementSettings.GetSelections().GetActiveName()) == 0)
                            {
                                GetDataStore().elementSettings.GetSelections().GetItem(k).GetElementTag(m).ElementKind = module.Type;
                                break;
                            }
                        }
                    }
                }
            }
            // Databases are resolved even after a failed apply, and the result of that call is not
            // used.
            ResolveDatabases();

            return succeeded;
        }

        /// <summary>
        /// Handles a break request from the progress window by setting _canceled, stopping a
        /// pending connection, hiding the progress window and closing the application.
        /// </summary>
        private void OnProgressEvent(object sender, REXProgressEventArgs e)
        {
            if (e.Break)
            {
                _canceled = true;
                ASD.BreakConnecting();
                System.SystemBase.Tools.ProgressTask.Hide();
                ThisApplication.Close();
            }
        }
        #endregion

        #region OnCreateDialogs
        /// <summary>
        /// Creates the pages and sub-controls used by OnCreateLayout and OnSetDialogs. The elements
        /// sub-control receives the general one so the two can work together.
        /// </summary>
        public override void OnCreateDialogs()
        {
            base.OnCreateDialogs();

            _pageElements = new ElementsPage();
            _pageNaming = new NamingPage();

            _subControlGeneral = new SubControlGeneral(this);
            _subControlMapping = new SubControlMapping(this);
            _subControlNaming = new SubControlNaming(this);
            _subControlElements = new SubControlElements(this, _subControlGeneral);

            _pageElements.NamingPage = _pageNaming;
            // The elements page compares elements with the selection store's equivalence check.
            _pageElements.ElementsCollection.Compare = new ElementCompareDelegate(GetDataStore().elementSettings.GetSelections().AreElementsEquivalent);
            if (ThisProduct == REXInterfaceType.Rcim)
            {
                // Rcim hides grouping and the checkbox that controls it.
                _pageElements.GroupingEnabled = false;
                _pageElements.ShowGroupingCheckBox = false;
            }
        }
        #endregion

        #region OnCreateLayout
        /// <summary>
        /// Registers the pages under one group. The item name "Mapping" must stay as it is, because
        /// SetMappingVisible looks the page up by that name. The Naming page exists only for Rcb.
        /// </summary>
        public override void OnCreateLayout()
        {
            base.OnCreateLayout();
            Layout.ConstOptions = 112641;
            Layout.AddLayout(new REXLayoutItem(REXLayoutItem.LayoutType.Dialog, "General", "Group1", Texts.GeneralTitle(), 2, _subControlGeneral, null, IconResources.ListOperationIcon()));
            Layout.AddLayout(new REXLayoutItem(REXLayoutItem.LayoutType.Dialog, "Elements", "Group1", Texts.ElementsTitle(), 2, _subControlElements, null, IconResources.ListElementsIcon()));
            Layout.AddLayout(new REXLayoutItem(REXLayoutItem.LayoutType.Dialog, "Mapping", "Group1", Texts.MappingTitle(), 2, _subControlMapping, null, IconResources.ListMappingIcon()));
            if (ThisProduct == REXInterfaceType.Rcb)
            {
                Layout.AddLayout(new REXLayoutItem(REXLayoutItem.LayoutType.Dialog, "Naming", "Group1", Texts.NamingTitle(), 2, _subControlNaming, null, IconResources.ListNamingIcon()));
            }
            System.SetCaption();
        }
        #endregion

        #region OnSetDialogs
        /// <summary>
        /// Fills the pages after creation. The Mapping page is filled only when OnCreate obtained a
        /// mapping control, and is hidden otherwise, which in this code happens for every product
        /// other than Rcb.
        /// </summary>
        public override void OnSetDialogs()
        {
            base.OnSetDialogs();

            // Into RCB create COntrol instance, other default null condition.
            if (_baseControl != null)
            {
                _mappingVisible = true;
                _subControlMapping.SetDialog(_baseControl);
            }
            else
            {
                _mappingVisible = false;
                SetMappingVisible(false);
            }

            // Passed by ref, so the sub-control may replace the drawer that later drawing and
            // preparation calls use.
            _subControlGeneral.PopulateChoices(ref _drawer);
            _subControlElements.AttachPage(_pageElements);

            if (ThisProduct == REXInterfaceType.Rcb)
            {
                // Naming gets the element types from the selection groups before its dialog is
                // set.
                _pageNaming.ElementTypes = GetDataStore().elementSettings.GetSelections().GetElementTypes();
                _subControlNaming.SetDialog(_pageNaming);
            }
        }
        #endregion

        /// <summary>
        /// Finds the layout item named "Mapping" and changes its visibility. Layout.Setup then
        /// rebuilds the layout so the change takes effect.
        /// </summary>
        public void SetMappingVisible(bool visible)
        {
            REXLayoutItem layoutItem = Layout.GetItem("Mapping");

            layoutItem.Visible = visible;
            Layout.Setup();
        }
        #region OnUpdateDialogs
        /// <summary>
        /// Refreshes the main form view, reloads the general controls and updates the mapping
        /// dialog. GetForm always returns the MainForm created on demand, so the cast holds.
        /// </summary>
        public override void OnUpdateDialogs()
        {
            ((MainForm)GetForm()).UpdateView();

            _subControlGeneral.LoadControls();
            _subControlMapping.UpdateDialog();
        }
        #endregion

        #region OnSetData
        /// <summary>
        /// Writes dialog values back: element groups first, then the general and mapping
        /// sub-controls.
        /// </summary>
        public override void OnSetData()
        {
            base.OnSetData();
            _subControlElements.AssignElementGroups();

            _subControlGeneral.SetData();
            _subControlMapping.SetData();
        }
        #endregion

        #region OnCanRun
        /// <summary>
        /// Prepares the target drawing before a run. Closing is allowed first so every early return
        /// leaves the extension closable. Then it waits while CAD is busy, opens a drawing, makes
        /// sure extensions exist and pushes the database options onto every element.
        /// </summary>
        public override bool OnCanRun()
        {
            SetCanClose(true);

            if (!WaitWhileCadBusy())
                return false;

            // Open associated tmp file
            if (GetDataStore().elementSettings.IsTemporaryFile())
            {
                // A temporary-file association needs the file on disk. A missing file fails the
                // run without a message.
                if (File.Exists(GetDataStore().elementSettings.GetDrawingFile()))
                {
                    if (!CadApp.OpenTemplate(GetDataStore().elementSettings.GetDrawingFile()))
                        return false;// Error
                }
                else
                {
                    return false; // Error!
                }
            }
            else if (GetDataStore().elementSettings.GetProjectName() != "" &&
                     GetDataStore().elementSettings.GetProjectName() != null)
            {
                if (!CadApp.SetProject(GetDataStore().elementSettings.GetProjectName()))
                {
                    string message = Texts.ProjectOpenFailedMessage();
                    // %s in the failure message is replaced with the fixed database file name, and
                    // literal backslash-n sequences become line breaks.
                    message = message.Replace("%s", "bar_rex.mdb").Replace("\\n", "\n");
                    MessageBox.Show(GetWindowForParent(), message, Texts.ModuleDescription(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            else
            {
                string templatePath;

                // Open new drawing from template
                string template = GetTemplatePath(GetDataStore().elementSettings.GetRegional(), GetDataStore().elementSettings.DrawingCode);

                // A new drawing is opened from the template found by GetTemplatePath. The template
                // actually opened is returned so its name can be stored in the project settings.
                if (!CadApp.OpenTemplate(template, out templatePath))
                    return false;

                if (ThisContext.Product.Type == REXInterfaceType.Rcim)
                    CadApp.SetBarDataBaseFile(GetDataStore().elementSettings.GetBarDatabase());

                ProjectSettings projectSettings = GetProjectSettings();
                if (projectSettings != null)
                    projectSettings.SetTemplateName(Path.GetFileNameWithoutExtension(templatePath));
            }

            // If data isn't inited yet.
            if (!GetDataStore().elementSettings.GetSelections().IsPopulated &&
                !_drawer.CreateModuleExtensions(true, null))
                return false;// Error!

            // The stored bar database and formwork flag become the selection's options. Rcb also
            // passes the bar database to the element selection and refreshes it.
            GetElementSelection().GetOptions().BarDbName = GetDataStore().elementSettings.GetBarDatabase();
            GetElementSelection().GetOptions().FormworkOnly = GetDataStore().elementSettings.GetFormworkOnly();

            if (ThisContext.Product.Type == REXInterfaceType.Rcb)
            {
                GetElementSelection().SetBarDatabase(GetDataStore().elementSettings.GetBarDatabase());
                GetElementSelection().Refresh();
            }
            // Update rebar defaults
            for (int k = 0; k < GetDataStore().elementSettings.GetSelections().GetCount(); k++)
            {
                SelectionState selection = GetDataStore().elementSettings.GetSelections().GetItem(k);
                for (int j = 0; j < selection.GetElementCount(); j++)
                {
                    ReinforcementContext element = selection.GetElementTag(j);

                    // Every element in every group receives the same bar, shape, formwork and code
                    // values from the shared selection options.
                    element.ReinforcementOptions.BarDbName = GetElementSelection().GetOptions().BarDbName;
                    element.ReinforcementOptions.ShapeDbName = GetElementSelection().GetOptions().ShapeDbName;
                    element.ReinforcementOptions.FormworkOnly = GetElementSelection().GetOptions().FormworkOnly;
                    element.ReinforcementOptions.ReinfCode = GetElementSelection().GetOptions().ReinfCode;
                }
            }
            return true;
        }
        /// <summary>
        /// Project settings come from the product handler. OnCanRun checks the result for null
        /// before using it.
        /// </summary>
        private ProjectSettings GetProjectSettings()
        {
            return _productHandler.GetProjectSettings();

        }
        #endregion

        #region DialogFunctions
        /// <summary>
        /// Tells the general sub-control that data changed, and returns true for the caller's
        /// button or dialog handling.
        /// </summary>
        public bool RefreshGeneral()
        {
            _subControlGeneral.NotifyDataChanged();
            return true;
        }

        /// <summary>
        /// Disables the whole form before drawing. This method does not enable it again.
        /// </summary>
        public bool DisableFormAndProcess()
        {
            GetForm().Enabled = false;
            return _drawer.DrawModules();
        }
        #endregion

        #region ButtonsFunctions
        /// <summary>
        /// Marks the CAD window to be activated in OnClose and asks the general sub-control to
        /// refresh.
        /// </summary>
        public bool MarkActivateOnClose()
        {
            _activateCadOnClose = true;
            _subControlGeneral.NotifyRefreshRequested();
            return true;
        }

        /// <summary>
        /// Imports the drawing through the product handler and then closes. The import's result
        /// does not stop the close, and OnClose runs before the application closes and the form
        /// result is set to OK.
        /// </summary>
        public bool FinishAndClose()
        {
            ImportDwg();
           
            // Close dialog and continue AutoCAD operation.
            SetCanClose(true);
            ExtensionContext.Control.ForceHideManager = true;
            OnClose();
            ThisApplication.Close();
            GetForm().DialogResult = DialogResult.OK;
            return true;
        }

        /// <summary>
        /// Both DWG directions are handled entirely by the product handler.
        /// </summary>
        public bool ExportDwg()
        {
            return _productHandler.DWGExport();
        }
        public bool ImportDwg()
        {
            return _productHandler.DWGImport();
        }
        #endregion

        #region OnRun
        /// <summary>
        /// Saves extension data to the drawing before drawing, so the stored state matches what is
        /// drawn. A failed drawing leaves the extension closable, and a successful one blocks
        /// closing.
        /// </summary>
        public override void OnRun()
        {
            ExtensionContext.Control.ForceHideManager = true;
            base.OnRun();
            
            // Save the data to the drawing.
            System.SaveToFile(false);

            if (!_drawer.RunDrawing(false))
            {
                SetCanClose(true);
                return ;
            }
            SetCanClose(false);
        }

        #endregion

        public override void OnShowResults()
        {
            base.OnShowResults();
        }
        public override bool OnCanClose(REXCanCloseType e)
        {
            return base.OnCanClose(e);
        }

        /// <summary>
        /// Releases the CAD connection, first activating its main window if MarkActivateOnClose
        /// asked for it. CadApp is null when initialization failed before connecting, and then
        /// nothing is released.
        /// </summary>
        public override void OnClose()
        {
            base.OnClose();

            if (CadApp != null)
            {
                if (_activateCadOnClose)
                    CadApp.ActivateMainWindow();

                CadApp.UnInitialize();
            }
        }

        /// <summary>
        /// The module description has a special text. Any other id is looked up in the resources,
        /// which returns null for an unknown id.
        /// </summary>
        public override string OnGetText(string id)
        {
            if (id == "REX_ModuleDescription")
                return Texts.ModuleDescription();

            return Texts.ResourceManager.GetString(id);
        }

        public override void OnActivateLayout(REXLayoutItem e, bool show)
        {
            base.OnActivateLayout(e, show);
        }
        public override void OnErrorSelected(REXErrorsEventArgs e)
        {
            base.OnErrorSelected(e);
        }
        #region Other Function Routines

        public override bool Create()
        {
            return base.Create();
        }

        public override void Setup()
        {
            base.Setup();
        }

      
        /// <summary>
        /// Commands and events are passed unchanged to the base class.
        /// </summary>
        public override object Command(ref REXCommand e)
        {
            return base.Command(ref e);
        }

        public override object Event(ref REXEvent e)
        {
            return base.Event(ref e);
        }
        #endregion

        #region Form and Control routines

        /// <summary>
        /// Creates the main control on first use and returns the same instance afterward.
        /// </summary>
        public MainControl GetMainControl()
        {
            if (_control == null)
            {
                // this class is inheritted from UserControl
                _control = new MainControl(this);
            }
            return _control;
        }

        /// <summary>
        /// Creates the main form on first use. The cast in OnUpdateDialogs relies on this field's
        /// type.
        /// </summary>
        public override REXExtensionForm GetForm()
        {
            if (_form == null)
            {
                // this class is inheritted from System.Windows.Forms.Form
                _form = new MainForm(this);
            }
            return _form;
        }

        public override REXExtensionControl GetControl()
        {
            return GetMainControl();
        }
        #endregion

        #region Sets and Gets
        /// <summary>
        /// These getters return the stores built in the constructor. GetData and GetResults hand
        /// them to the framework.
        /// </summary>
        public ExtensionDataStore GetDataStore()
        {
            return _data;
        }

        public ResultsData GetResultsStore()
        {
            return _results;
        }

        public IProjectExtension GetProductHandler()
        {
            return _productHandler;
        }
        public override REXResults GetResults()
        {
            return GetResultsStore();
        }
        public override REXData GetData()
        {
            return GetDataStore();
        }
        
        /// <summary>
        /// Finds drawing template according to units system and code.
        /// </summary>
        /// <param name="unitSystem">Units system</param>
        /// <param name="code">Code</param>
        /// <returns></returns>
        public string GetTemplatePath(string unitSystem, DReinfDrawingCode code)
        {
            // Without a CAD connection the templates path is unknown, so only the default template
            // can be returned.
            if (CadApp != null)
            {
                foreach (DReinfDrawingTemplate template in Settings.Templates)
                {
                    if (template.Regional == unitSystem)
                    {
                        string searchFile;
                        if (code != null && !string.IsNullOrEmpty(code.Template))
                        {
                            string prefix = Path.GetFileNameWithoutExtension(template.Template);
                            string sufix = Path.GetExtension(template.Template);
                            prefix = code.Template.Replace("*", prefix);
                            searchFile = Path.Combine(CadApp.GetRBCRTemplatesPath(), prefix + sufix);
                        }
                        else if (unitSystem == "en-US" && ThisContext.Control.UnitsSystem == REXUnitsSystemType.Metric)
                            searchFile = Path.Combine(CadApp.GetRBCRTemplatesPath(), template.Template.ToLower().Replace("-001.", "-001_metric."));
                        else
                            searchFile = Path.Combine(CadApp.GetRBCRTemplatesPath(), template.Template);

                        if (File.Exists(searchFile))
                            return searchFile;
                    }
                }
            }

            // use standard one
            if (ThisContext.Control.UnitsSystem == REXUnitsSystemType.Metric)
            {
                return GetDataStore().environment.GetModulePath(PathType.BundleTemplates, ThisApplication.Context2.Extension.Name) + "\\REX_metric.dwt";
            }
            return GetDataStore().environment.GetModulePath(PathType.BundleTemplates, ThisApplication.Context2.Extension.Name) + "\\REX_imperial.dwt";

        }

        /// <summary>
        /// Creates the element selection on first use with an empty rebar id list. OnCreate later
        /// sets the ids for Rcb.
        /// </summary>
        public ElementSelection GetElementSelection()
        {
            if (_elementSelection == null)
            {
                _elementSelection = new ElementSelection(this, new List<int>());
            }
            return _elementSelection;
        }
       #endregion

    }
}
