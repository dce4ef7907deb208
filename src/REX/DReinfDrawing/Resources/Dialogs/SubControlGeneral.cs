/*
 * Runs a settings panel for a rebar drawing extension. The user picks a drawing template by
 * region, a CAD project or a template file, and sets formwork-only, user-positioning and
 * DWG-import options. PopulateChoices fills the template and project combo boxes from the
 * extension settings and the CAD project list, then calls UpdateOptionStates and LoadControls,
 * which copy the stored element settings back into the controls. User edits go through the change
 * handlers and the file button into the shared data store's elementSettings, followed by
 * ResolveDatabases and OnUpdateDialogs. SetData copies the control state back, and SaveProjectData
 * stores it per project for RD.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.REX.Framework;
using REX.Common;
using REX.Common.RCad;
using REX.DReinfDrawing.Resources.Strings;
using App.Persistence;
using App.Selection;
using ProjectRegistry;
using ProjectStorage;
using Rebar.Selection;
using RebarDrawingExtension;
using RebarSelection;
using ReinforcementDrawing;
using System.Windows.Forms;

namespace REX.DReinfDrawing.Resources.Dialogs
{
    public class SubControlGeneral : REXExtensionControl
    {
        bool _updateInProgress = false; // during refreshing (LoadControls) use this flag to prevent recursive events
        internal bool isDirty;
        private bool _positioningChanged;
        /// <summary>
        /// Project combo index saved by ApplyProjectSelection, and by LoadControls before it
        /// switches to file mode. LoadControls restores it only when it is 1 or more and below the
        /// item count. It starts at -1, meaning nothing saved yet.
        /// </summary>
        private int _indexPrevSelected = -1;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox checkBoxFormOnly;
        private System.Windows.Forms.CheckBox checkBoxAutoDWGImport;
        private System.Windows.Forms.GroupBox GroupACadDrawing;
        private System.Windows.Forms.ComboBox comboBoxCountry;
        private System.Windows.Forms.Label labelFile;
        private System.Windows.Forms.TextBox textBoxFile;
        private System.Windows.Forms.Button ButtonSelect;
        private System.Windows.Forms.Label labelProject;
        private System.Windows.Forms.ComboBox comboBoxProject;
        private System.Windows.Forms.Label labelRegSet;
        private System.Windows.Forms.CheckBox checkBoxUserPositioning;

        public SubControlGeneral(REXExtension Ext)
            : base(Ext)
        {
            // The checkbox resources are applied a second time after the designer code, and its
            // Top and Left are put back afterwards, so the checkbox keeps its designer position.
            InitializeComponent();

            #region [explanation] Peculiarity of checkBoxUserPositioning checkbox

            // During InitializeComponent(), the checkbox was realigned in properties on non-developer computer. Realign it back.
            int top = checkBoxUserPositioning.Top;
            // The position is captured before ApplyResources runs because that call can also set
            // the location.
            int left = checkBoxUserPositioning.Left;
            // The resources are read from the SubControl type, not from this class, so this
            // checkbox's properties come from that type's resource set.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubControl));
            resources.ApplyResources(this.checkBoxUserPositioning, "checkBoxUserPositioning");
            this.checkBoxUserPositioning.Name = "checkBoxUserPositioning";
            this.checkBoxUserPositioning.UseVisualStyleBackColor = true;

            // Realign it back
            checkBoxUserPositioning.Top = top;
            checkBoxUserPositioning.Left = left;

            #endregion
        }

        /// <summary>
        /// Casts the host extension, so it throws InvalidCastException when the host is of any
        /// other type.
        /// </summary>
        internal RebarDrawingExtension2 GetExtension()
        {
            return (RebarDrawingExtension2)this.ThisExtension;
        }

        /// <summary>
        /// When called from another thread, Invoke runs this same method again on the control's UI
        /// thread, where InvokeRequired is false. The caller is blocked until DisableFormAndProcess
        /// returns.
        /// </summary>
        internal void NotifyDataChanged()
        {
            // this needs to be performed in the RCAD / GUI thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(NotifyDataChanged));
            }
            else
            {
                GetExtension().DisableFormAndProcess();
            }
        }

        /// <summary>
        /// Uses the same re-entry through Invoke as NotifyDataChanged, so FinishAndClose always
        /// runs on the control's UI thread.
        /// </summary>
        internal void NotifyRefreshRequested()
        {
            // this needs to be performed in the RCAD / GUI thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(NotifyRefreshRequested));
            }
            else
            {
                GetExtension().FinishAndClose();
            }
        }

        /// <summary>
        /// Copies the stored element settings into the controls. With a template file active, both
        /// combos become editable text showing a placeholder and the file name. Otherwise they go
        /// back to list mode and the project index is restored or reset. Then it sets the template
        /// text, DWG import, the option boxes and the product handler's drawing data, and
        /// re-applies the project selection without dropping a chosen file.
        /// </summary>
        internal void LoadControls()
        {
            ExtensionDataStore cd = GetExtension().GetDataStore();
            DrawingSettings selections = GetExtension().GetDataStore().elementSettings.GetSelections();

            // While this is set, the handlers raised by the programmatic changes below return at
            // once instead of writing back to the store.
            _updateInProgress = true;

            // Set data
            if(cd.elementSettings.IsTemporaryFile())
            {
                // The index is saved before the combo switches to DropDown and its Text is
                // overwritten, so that returning to list mode can restore the earlier project.
                this._indexPrevSelected = comboBoxProject.SelectedIndex;
                comboBoxCountry.Enabled = false;
                comboBoxCountry.DropDownStyle = ComboBoxStyle.DropDown;
                comboBoxProject.DropDownStyle = ComboBoxStyle.DropDown;
                comboBoxProject.Text = Resources.Strings.Texts.dk();
                // Only the file name is shown, behind an ellipsis. For example, a path ending in
                // plan.dwg is displayed as ...\plan.dwg.
                textBoxFile.Text = @"...\" + Path.GetFileName(cd.elementSettings.GetDrawingFile());
                comboBoxCountry.Text = "";
            }
            else
            {
                comboBoxCountry.Enabled = true;
                comboBoxCountry.DropDownStyle = ComboBoxStyle.DropDownList;
                comboBoxProject.DropDownStyle = ComboBoxStyle.DropDownList;
                // Only a remembered index of 1 or more is restored. A value of 0 or -1, or one
                // past the end, falls to the next branch, which selects the first entry and sets
                // SetUsesTemplateSettings(true).
                if(comboBoxProject.Items.Count > 0 && this._indexPrevSelected < comboBoxProject.Items.Count && this._indexPrevSelected > 0 )
                {
                    comboBoxProject.SelectedIndex = this._indexPrevSelected;
                }
                else if(comboBoxProject.Items.Count > 0)
                {
                    comboBoxProject.SelectedIndex = 0;
                    cd.elementSettings.SetUsesTemplateSettings(true);
                }
            }
            // The template combo shows the description of the first template whose Regional equals
            // the stored regional. If no template matches, the combo keeps the text and Enabled
            // state set above.
            if (cd.elementSettings.UsesTemplateSettings())
            {
                foreach (Main.DReinfDrawingTemplate tml in GetExtension().Settings.Templates)
                {
                    if (tml.Regional == cd.elementSettings.GetRegional())
                    {
                        comboBoxCountry.Enabled = labelRegSet.Enabled = true;
                        comboBoxCountry.Text = tml.Description;
                        break;
                    }
                }
            }
            else
            {
                labelRegSet.Enabled = false;
                comboBoxCountry.Enabled = false;
                comboBoxCountry.Text = "";
            }

            // The DWGImportEnabled setter can still force the box off and unchecked when the
            // general DWG import setting is false.
            if(ThisProduct == REXInterfaceType.RSA)
            {
                // Can not be used (see #11534)
                DWGImportEnabled = false;
            }
            else
            {
                DWGImportEnabled = true;
            }

            // [22831] User can change origin of DWG drawing for DSA task and DWG file created externally (in AutoCAD)
            UpdateOptionStates(null);

            // The product handler receives the current selection entry's title together with the
            // same DrawingData object that is read from below.
            GetExtension().GetProductHandler().SetDrawingData(selections.CurrentEntry.GetTitle() , cd.elementSettings.DrawingData);

            // [3829 FR 3] Draw formwork only
            checkBoxFormOnly.Checked = cd.elementSettings.GetFormworkOnly();
            // This runs after UpdateOptionStates, which unchecked the box, so the stored
            // UserPositioning value is the one that remains.
            checkBoxUserPositioning.Checked = cd.elementSettings.DrawingData.UserPositioning;

            // Passing true keeps a chosen template file: ApplyProjectSelection returns early when
            // IsTemporaryFile() is set.
            ApplyProjectSelection(true);

            _updateInProgress = false;
        }

        /// <summary>
        /// Fills the template combo with distinct descriptions, and the project combo with a fixed
        /// first entry plus the CAD project list. It then refreshes the option states and reloads
        /// all controls. Template descriptions are added only when not already present.
        /// </summary>
        internal void PopulateChoices(ref RcadReinforcementDrawer drawer)
        {
            ExtensionDataStore cd = GetExtension().GetDataStore();
            RebarDrawingExtension2 re = GetExtension();
            DrawingSettings selections = re.GetDataStore().elementSettings.GetSelections();

            _updateInProgress = true;
            textBoxFile.Enabled = false;

            // selectedIndex becomes the combo position of the template that matches the current
            // regional. index tracks the position of the next item.
            int selectedIndex = 0;
            int index = 0;

            // For RSA, only templates of the current regional are listed, plus templates of the
            // other regionals of the code that matches the element selection's shape database. The
            // combo's selection is then set from text by LoadControls.
            if (ThisExtension.ThisProduct == REXInterfaceType.RSA)
            {
                // Find the code matching the shape database and the current regional
                Main.DReinfDrawingCode code = GetExtension().Settings.Codes.Find(c =>
                    c.ShapeDB == GetExtension().GetElementSelection().GetOptions().ShapeDbName &&
                    (c.Regionals.Contains(cd.elementSettings.GetRegional()) || c.Regional == cd.elementSettings.GetRegional()));

                if (code != null)
                {
                    foreach (Main.DReinfDrawingTemplate tml in re.Settings.Templates)
                    {
                        // A current-regional template takes position index without advancing it,
                        // while other regionals advance it. For example, templates [R1, Cur, R2]
                        // give items R1 (index becomes 1), Cur (selectedIndex = 1) and R2 (index
                        // becomes 2).
                        if (cd.elementSettings.GetRegional() == tml.Regional)
                        {
                            if (!comboBoxCountry.Items.Contains(tml.Description))
                            {
                                comboBoxCountry.Items.Add(tml.Description);
                                selectedIndex = index;
                            }
                        }
                        else if (code.Regionals.Contains(tml.Regional) && !comboBoxCountry.Items.Contains(tml.Description))
                        {
                            comboBoxCountry.Items.Add(tml.Description);
                            index++;
                        }
                    }

                    // A matching code with no usable template leaves the combo empty, and this is
                    // only logged.
                    if (comboBoxCountry.Items.Count == 0)
                    {
                        REXLogger.Log(REXLogger.Level.Warning, "Can't find template for current RSA settings! (" + cd.elementSettings.GetRegional() + " / " + code.Design + ")");
                    }
                }
                else
                {
                    REXLogger.Log(REXLogger.Level.Warning, "Can't find code for shape database! (" + cd.elementSettings.GetRegional() + " / " + GetExtension().GetElementSelection().GetOptions().ShapeDbName + ")");
                }
            }
            else
            {
                // Every distinct description is added, and index counts only the added items. For
                // example, templates A(x), B(y), A(z) with stored regional y give items [A, B] and
                // selectedIndex = 1. A regional matching only a skipped duplicate leaves
                // selectedIndex at 0.
                foreach (Main.DReinfDrawingTemplate tml in re.Settings.Templates)
                {
                    if (!comboBoxCountry.Items.Contains(tml.Description))
                    {
                        comboBoxCountry.Items.Add(tml.Description);
                        if (cd.elementSettings.GetRegional() == tml.Regional)
                        {
                            selectedIndex = index;
                        }
                        index++;
                    }
                }

                if (comboBoxCountry.Items.Count > 0)
                {
                    // This raises SelectedIndexChanged, but the guard makes the handler return
                    // without changing the regional.
                    comboBoxCountry.SelectedIndex = selectedIndex;
                }
            }

            // Projects are listed only when the CAD access exposes an AutoCAD instance. Otherwise
            // the project combo stays as it was.
            if (((REXRCADAccess)ThisExtension.RCAD).AutoCAD != null)
            {
                RCadApp cadApp = GetExtension().CadApp;
                List<string> projects;

                // && binds tighter than ||, so RSA always takes the filtered list, while RD takes
                // it only when selections.GetBarDatabaseLoaded() is true.
                if (ThisProduct == REXInterfaceType.RSA || ThisProduct == REXInterfaceType.RD && selections.GetBarDatabaseLoaded())
                {
                    // This filtered list is restricted by the bar database name and the region
                    // from the element settings.
                    projects = cadApp.GetProjectList(false, GetExtension().GetElementSelection().GetOptions().BarDbName, GetExtension().GetDataStore().elementSettings.GetRegion());
                }
                else
                {
                    projects = cadApp.GetProjectList(false, null, null);
                }

                // This fixed entry always sits at index 0. ApplyProjectSelection treats index 0 as
                // no project, with template settings in use.
                comboBoxProject.Items.Add(Resources.Strings.Texts.aqkhtW6yY());
                if (projects != null)
                {
                    foreach (string project in projects)
                    {
                        comboBoxProject.Items.Add(project);
                    }
                }

                // While a template file is active, the project selection is left to LoadControls,
                // which shows the placeholder text instead.
                if (!cd.elementSettings.IsTemporaryFile())
                {
                    if (comboBoxProject.Items.Count > 1)
                    {
                        // FindStringExact matches a whole item, ignoring case, and returns the
                        // first hit or -1.
                        int found = comboBoxProject.FindStringExact(cd.elementSettings.GetProjectName());
                        // For example, with items [fixed, P1, P2] and a stored name of "p2", found
                        // is 2. A name not in the list falls back to the fixed entry.
                        if (found > -1)
                        {
                            comboBoxProject.SelectedIndex = found;
                        }
                        else
                        {
                            comboBoxProject.SelectedIndex = 0;
                        }
                    }
                    else if (comboBoxProject.Items.Count > 0)
                    {
                        comboBoxProject.SelectedIndex = 0;
                    }
                }
            }

            _updateInProgress = false;
            // The guard is cleared first because LoadControls sets and clears it again itself.
            // LoadControls runs last, so the saved option flags it restores are kept.
            UpdateOptionStates(null);
            LoadControls();
        }

        /// <summary>
        /// Ignored while controls are filled in code. Otherwise it records the project choice,
        /// re-resolves the databases and refreshes the dialogs, in that order, so the dialogs see
        /// the new settings.
        /// </summary>
        private void comboBoxProjekt_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(_updateInProgress)
                return;

            // Passing false applies the choice even while a template file is active. Only index 0
            // clears the file flag. Any other index just stores the project name.
            ApplyProjectSelection(false);
            
            GetExtension().ResolveDatabases();
            ThisExtension.OnUpdateDialogs();
        }

        /// <summary>
        /// Maps the chosen description back to a regional by a linear search. The first template
        /// whose description matches wins, and text that matches none leaves the regional
        /// unchanged.
        /// </summary>
        private void comboBoxCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_updateInProgress)
                return;

            // Get regional according to selected Template
            RebarDrawingExtension2 re = GetExtension();
            ExtensionDataStore cd = re.GetDataStore();

            for (int i = 0; i < re.Settings.Templates.Count; i++)
            {
                if (re.Settings.Templates[i].Description == this.comboBoxCountry.Text)
                {
                    cd.elementSettings.SetRegional(re.Settings.Templates[i].Regional);
                    break;
                }
            }

            GetExtension().ResolveDatabases();
            ThisExtension.OnUpdateDialogs();
        }
        /// <summary>
        /// Copies the control state into the data store. The regional is resolved first because
        /// DrawingData.CultureInfoName is taken from it further down. The method ends by recording
        /// the project settings.
        /// </summary>
        public void SetData()
        {
            ExtensionDataStore cd = GetExtension().GetDataStore();
            RebarDrawingExtension2 re = GetExtension();
            // The template is found by its description, as in
            // comboBoxCountry_SelectedIndexChanged. If the text matches no template, the previous
            // regional is kept.
            for (int i = 0; i < re.Settings.Templates.Count; i++)
            {
                if (re.Settings.Templates[i].Description == this.comboBoxCountry.Text)
                {
                    cd.elementSettings.SetRegional(re.Settings.Templates[i].Regional);
                    break;
                }
            }

            // Get Options from dialog
            ApplyElementTypes();

            // Get Drawing settings
            cd.elementSettings.DrawingData.CultureInfoName = cd.elementSettings.GetRegional();

            // [#8870][#8871][36354]
            cd.elementSettings.DrawingData.UserPositioning = this.checkBoxUserPositioning.Checked; // User change location
            

            // [12238] [8286]
            cd.elementSettings.SetDwgTransferEnabled(this.checkBoxAutoDWGImport.Checked); //De/Activate AutoCAD import
            
            // Formwork-only is stored both in the element settings and in DrawingData.
            cd.elementSettings.SetFormworkOnly(checkBoxFormOnly.Checked);

            // [#3829 FR 3] Draw formwork only
            cd.elementSettings.DrawingData.DrawFormworkOnly = checkBoxFormOnly.Checked;

            // The selection's FormworkOnly is written only when GetSelections().GetReadSettings() is false.
            if(!cd.elementSettings.GetSelections().GetReadSettings()) // Import reinforcement data from file
            {
                // ECO #10004: Differences between Elements that should be detailed/reinforced outside Reinforcement Drawing Module and its data content in RC Data file are not updated with certification
                GetExtension().GetElementSelection().GetOptions().FormworkOnly = checkBoxFormOnly.Checked; 
            }

            // This only has an effect for RD with a non-empty project id.
            SaveProjectData();
        }

        /// <summary>
        /// Set user positioning
        /// </summary>
        internal void UpdateOptionStates(ReinforcementContext context)
        {
            // In macro mode, positioning is forced off and disabled, and the method returns before
            // the formwork-only box is set.
            if (GetExtension().GetDataStore().elementSettings.GetSelections().GetMacroMode()) // DWG
            {
                this.checkBoxUserPositioning.Enabled = false;
                this.checkBoxUserPositioning.Checked = false;
                return;
            }

            // Both branches uncheck positioning. It stays editable only when settings are not
            // being read.
            if (!GetExtension().GetDataStore().elementSettings.GetSelections().GetReadSettings())
            {
                this.checkBoxUserPositioning.Enabled = true;
                this._positioningChanged = this.checkBoxUserPositioning.Checked = false;
            }
            else
            {
                this.checkBoxUserPositioning.Checked = false;
                this.checkBoxUserPositioning.Enabled = false;
            }

            // With D = REXDataExist, M = HasMultiselection and R = HasReinforcement, the test is
            // (D and not M) or (M and (R or D)). If it holds, formwork-only is unchecked and
            // editable. Otherwise it is forced on and locked. For example, a multiselection with
            // neither reinforcement nor data forces it on.
            if (GetExtension().GetDataStore().elementSettings.GetSelections().CurrentEntry.GetSelectionGroup().Module.REXDataExist && !GetExtension().GetDataStore().elementSettings.GetSelections().CurrentEntry.HasMultiselection() ||
              (GetExtension().GetDataStore().elementSettings.GetSelections().CurrentEntry.HasReinforcement() && GetExtension().GetDataStore().elementSettings.GetSelections().CurrentEntry.HasMultiselection() ||
              !GetExtension().GetDataStore().elementSettings.GetSelections().CurrentEntry.HasReinforcement() && GetExtension().GetDataStore().elementSettings.GetSelections().CurrentEntry.GetSelectionGroup().Module.REXDataExist && GetExtension().GetDataStore().elementSettings.GetSelections().CurrentEntry.HasMultiselection()
              ))
            {
                this.checkBoxFormOnly.Checked = false;
                this.checkBoxFormOnly.Enabled = true;
            }
            else
            {
                this.checkBoxFormOnly.Checked = true;
                this.checkBoxFormOnly.Enabled = false;
            }
        }

        /// <summary>
        /// Walks every selection group and every element tag. Each tag's ElementKind is copied into
        /// its selected element's ElementType.
        /// </summary>
        private void ApplyElementTypes()
        {
            ExtensionDataStore cd = GetExtension().GetDataStore();

            if (!cd.elementSettings.GetSelections().GetMacroMode())
            {
                // Element types are copied only when GetSelections().GetMacroMode() is false. Otherwise
                // the tags are left unchanged.
                for (int i = 0; i < cd.elementSettings.GetSelections().GroupCount; i++)
                {
                    SelectionState module = cd.elementSettings.GetSelections()[i];
                    for (int k = 0; k < module.GetElementCount(); k++)
                    {
                        module.GetElementTag(k).SelectedElement.ElementType = module.GetElementTag(k).ElementKind;
                    }
                }
            }
        }

        /// <summary>
        /// For RD, writes the current element settings into the ProjectSettings entry for the RD
        /// project id. An existing entry in ProjectLookup is updated in place. Otherwise a new
        /// entry with the same fields is appended.
        /// </summary>
        internal void SaveProjectData()
        {
            ExtensionDataStore cd = GetExtension().GetDataStore();

            if (ThisProduct == REXInterfaceType.RD)
            {
                string i_RDProjId = this.GetExtension().GetProductHandler().GetProjectId(); // Get project from RD
                // An empty id means no project is chosen in RD, so nothing is saved.
                if (i_RDProjId != "") // Only if project FORM was chosen
                {
                    // Find if for previous project alre is AcadData and if yes, I must change that information
                    ProjectSettings pRD = ProjectLookup.FindProjectSettings(i_RDProjId);
                    // Updating and returning here keeps a single entry per project id in
                    // ProjectLookup.Projects.
                    if (pRD != null) // Exist
                    {
                        pRD.SetProjectId(i_RDProjId);
                        pRD.SetRegional(cd.elementSettings.GetRegional());
                        pRD.SetUsesTemplateSettings(cd.elementSettings.UsesTemplateSettings());// Use Regional check box
                        pRD.SetProjectName(cd.elementSettings.GetProjectName());// Project name
                        pRD.SetDrawingFile(cd.elementSettings.GetDrawingFile());// DWG_template_path
                        pRD.SetTemporaryFile(cd.elementSettings.IsTemporaryFile());// Exist
                        pRD.DrawingData.Set(cd.elementSettings.DrawingData);
                        return;
                    }
                    // if does not exist already, create new
                    pRD = new ProjectSettings(this.ThisExtension);
                    pRD.SetProjectId(i_RDProjId);
                    pRD.SetRegional( cd.elementSettings.GetRegional());
                    pRD.SetUsesTemplateSettings(cd.elementSettings.UsesTemplateSettings());// Use Regional check box
                    pRD.SetProjectName(cd.elementSettings.GetProjectName());// Project name
                    pRD.SetDrawingFile(cd.elementSettings.GetDrawingFile()); // DWG_template_path
                    pRD.SetTemporaryFile(cd.elementSettings.IsTemporaryFile());// Exist
                    pRD.DrawingData.Set(cd.elementSettings.DrawingData);
                    ProjectLookup.Projects.Add(pRD);
                }
            }
        }
        internal string GetAutoImportText()
        {
            return checkBoxAutoDWGImport.Text;
        }

        /// <summary>
        /// Turns the project combo's selection into element settings. With keepFileTemplate true
        /// and a template file active, it changes nothing, including the saved index.
        /// </summary>
        private void ApplyProjectSelection(bool keepFileTemplate)
        {
            ExtensionDataStore cd = GetExtension().GetDataStore();

            // LoadControls passes true here so that reloading does not overwrite a file the user
            // just chose.
            if (keepFileTemplate && cd.elementSettings.IsTemporaryFile())
                return;

            // Index 0 is the fixed first entry. It clears the project name and calls SetTemporaryFile(false).
            if (comboBoxProject.SelectedIndex == 0)
            {
                cd.elementSettings.SetUsesTemplateSettings(true);
                cd.elementSettings.SetTemporaryFile(false);
                cd.elementSettings.SetProjectName("");
            }
            else
            {
                cd.elementSettings.SetUsesTemplateSettings(false);
                cd.elementSettings.SetProjectName((string)comboBoxProject.SelectedItem);
            }
            // Index 0 is saved too, but LoadControls only restores saved values of 1 or more.
            this._indexPrevSelected = comboBoxProject.SelectedIndex;
        }

        private void checkBoxAutoImport_CheckedChanged(object sender, EventArgs e)
        {
            if(_updateInProgress)
                return;
        }

        #region Properties
        /// <summary>
        /// The getter reports only Enabled, not Checked.
        /// </summary>
        public Boolean DWGImportEnabled
        {
            get { return checkBoxAutoDWGImport.Enabled; }
            set 
            {
                // When the general DWG import setting is false, the box is disabled and unchecked
                // whatever value is passed. Otherwise it simply takes the value.
                if (GetExtension().Settings.General.DWGImport != false)
                {
                    checkBoxAutoDWGImport.Enabled = value;
                }
                else
                {
                    checkBoxAutoDWGImport.Enabled = false;
                    checkBoxAutoDWGImport.Checked = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Lets the user pick a template file. The file is kept only when it exists and
        /// ResolveDatabases accepts it. Otherwise the file flag ends up cleared. The controls are
        /// reloaded only after a file was chosen, not after a cancelled dialog.
        /// </summary>
        private void buttonOpenFilter_Click(object sender, EventArgs e)
        {
            ExtensionDataStore cd = GetExtension().GetDataStore();

            openFileDialog.CheckFileExists = true;
            // The dialog opens on the currently stored drawing file.
            openFileDialog.FileName = cd.elementSettings.GetDrawingFile();
            openFileDialog.Filter = Texts.JBwP3udYp();
            // Pokud je na konci fitru strednik, dostane se do filu jako char a padne mi pak aplikace
            if (openFileDialog.Filter.Substring(openFileDialog.Filter.Length - 1) == ";")
                openFileDialog.Filter = openFileDialog.Filter.Substring(0, openFileDialog.Filter.Length - 1);

            // Browse file
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Pokud je zvolen soubor, pak následuje automaticky změna template na soubor
                cd.elementSettings.SetTemporaryFile(false);

                // The flag has already been cleared, so it is set again only if the checks below
                // succeed.
                textBoxFile.Text = openFileDialog.FileName;
                if (System.IO.File.Exists(textBoxFile.Text))
                {
                    cd.elementSettings.SetTemporaryFile(true);
                    cd.elementSettings.SetUsesTemplateSettings(false);
                    cd.elementSettings.SetDrawingFile(textBoxFile.Text);

                    // [22229] Pokud uz bude projekt existovat, neprojdu touto podminkou - proto se musi na drawingData nastavit stejne jako pri kontrole sablon - viz prikaz GetExtension().ResolveDatabases();
                    if (!GetExtension().ResolveDatabases())
                    {
                        // The message wording depends only on whether the product is RSA.
                        if (ThisProduct == REXInterfaceType.RSA)
                            ThisExtension.ShowMessageBox("The selected template can not be used to generate a drawing\nbecause the template settings are not compatible with Robot Structural Analysis settings.");
                        else
                            ThisExtension.ShowMessageBox("The selected template can not be used to generate a drawing\nbecause the template settings are not compatible with Reinforcement Drawing module.");
                        cd.elementSettings.SetTemporaryFile(false);
                        // The assignment empties the text box and passes the same empty string to
                        // SetDrawingFile.
                        cd.elementSettings.SetDrawingFile(textBoxFile.Text = "");
                    }
                }
                else
                {
                    // If the chosen path does not exist, a warning is shown and the file flag
                    // stays cleared. The text box keeps the path.
                    MessageBox.Show(ThisExtension.GetWindowForParent(), Texts.B47T34Wht(), Texts.dj(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cd.elementSettings.SetTemporaryFile(false);
                }
                // Reloading switches the combos to file mode when the flag is set, or back to list
                // mode when it is not.
                LoadControls();
            }
        }

        /// <summary>
        /// Disposes the designer component container, if one exists, before the base class
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, layout and event wiring. The project combo's resources and Name use
        /// the key comboBoxProjekt. The project, template, file button and DWG import handlers are
        /// attached here, so their guard checks apply from the first programmatic change.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubControlGeneral));
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.labelRegSet = new System.Windows.Forms.Label();
            this.comboBoxProject = new System.Windows.Forms.ComboBox();
            this.labelProject = new System.Windows.Forms.Label();
            this.ButtonSelect = new System.Windows.Forms.Button();
            this.textBoxFile = new System.Windows.Forms.TextBox();
            this.labelFile = new System.Windows.Forms.Label();
            this.comboBoxCountry = new System.Windows.Forms.ComboBox();
            this.GroupACadDrawing = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBoxUserPositioning = new System.Windows.Forms.CheckBox();
            this.checkBoxFormOnly = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoDWGImport = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.GroupACadDrawing.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog1";
            // 
            // labelRegSet
            // 
            resources.ApplyResources(this.labelRegSet, "labelRegSet");
            this.labelRegSet.Name = "labelRegSet";
            // 
            // comboBoxProject
            // 
            resources.ApplyResources(this.comboBoxProject, "comboBoxProjekt");
            this.comboBoxProject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProject.FormattingEnabled = true;
            this.comboBoxProject.Name = "comboBoxProjekt";
            this.comboBoxProject.SelectedIndexChanged += new System.EventHandler(this.comboBoxProjekt_SelectedIndexChanged);
            // 
            // labelProject
            // 
            resources.ApplyResources(this.labelProject, "labelProject");
            this.labelProject.Name = "labelProject";
            // 
            // ButtonSelect
            // 
            resources.ApplyResources(this.ButtonSelect, "ButtonSelect");
            this.ButtonSelect.Name = "ButtonSelect";
            this.ButtonSelect.UseVisualStyleBackColor = true;
            this.ButtonSelect.Click += new System.EventHandler(this.buttonOpenFilter_Click);
            // 
            // textBoxFile
            // 
            resources.ApplyResources(this.textBoxFile, "textBoxFile");
            this.textBoxFile.Name = "textBoxFile";
            // 
            // labelFile
            // 
            resources.ApplyResources(this.labelFile, "labelFile");
            this.labelFile.Name = "labelFile";
            // 
            // comboBoxCountry
            // 
            resources.ApplyResources(this.comboBoxCountry, "comboBoxCountry");
            this.comboBoxCountry.FormattingEnabled = true;
            this.comboBoxCountry.Name = "comboBoxCountry";
            this.comboBoxCountry.SelectedIndexChanged += new System.EventHandler(this.comboBoxCountry_SelectedIndexChanged);
            // 
            // GroupACadDrawing
            // 
            resources.ApplyResources(this.GroupACadDrawing, "GroupACadDrawing");
            this.GroupACadDrawing.Controls.Add(this.comboBoxCountry);
            this.GroupACadDrawing.Controls.Add(this.labelFile);
            this.GroupACadDrawing.Controls.Add(this.textBoxFile);
            this.GroupACadDrawing.Controls.Add(this.ButtonSelect);
            this.GroupACadDrawing.Controls.Add(this.labelProject);
            this.GroupACadDrawing.Controls.Add(this.comboBoxProject);
            this.GroupACadDrawing.Controls.Add(this.labelRegSet);
            this.GroupACadDrawing.Name = "GroupACadDrawing";
            this.GroupACadDrawing.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkBoxUserPositioning);
            this.panel1.Controls.Add(this.checkBoxFormOnly);
            this.panel1.Controls.Add(this.checkBoxAutoDWGImport);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // checkBoxUserPositioning
            // 
            resources.ApplyResources(this.checkBoxUserPositioning, "checkBoxUserPositioning");
            this.checkBoxUserPositioning.Name = "checkBoxUserPositioning";
            this.checkBoxUserPositioning.UseVisualStyleBackColor = true;
            // 
            // checkBoxFormOnly
            // 
            resources.ApplyResources(this.checkBoxFormOnly, "checkBoxFormOnly");
            this.checkBoxFormOnly.Name = "checkBoxFormOnly";
            this.checkBoxFormOnly.UseVisualStyleBackColor = true;
            // 
            // checkBoxAutoDWGImport
            // 
            resources.ApplyResources(this.checkBoxAutoDWGImport, "checkBoxAutoDWGImport");
            this.checkBoxAutoDWGImport.Name = "checkBoxAutoDWGImport";
            this.checkBoxAutoDWGImport.UseVisualStyleBackColor = true;
            this.checkBoxAutoDWGImport.CheckedChanged += new System.EventHandler(this.checkBoxAutoImport_CheckedChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // SubControlGeneral
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.GroupACadDrawing);
            this.Name = "SubControlGeneral";
            this.GroupACadDrawing.ResumeLayout(false);
            this.GroupACadDrawing.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
