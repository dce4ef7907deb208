/*
 * Maps the rebar bar types referenced by the bar and stirrup ids in reinforcement settings onto
 * database bar types through a family converter, then writes each id's bar size and steel back
 * into the settings. The constructor builds the element lists and an embeddable map control
 * without changing the settings. It then records which elements have certified families and
 * whether they all share one database. ApplySettings, SaveSettings and ApplyMapping later run the
 * full mapping, optionally through a modal dialog, and store the database path. Results are routed
 * back to ids by index, so the element lists and index lists must stay in step.
 */
using Autodesk.REX.Framework;
namespace App.Rebar {
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.IO;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;
    using Autodesk.REX.Framework;
    using REX.API.Reinforcement;
    using REX.Common;
    using REX.ContentGenerator.Converters;
    using REX.ContentGenerator.Families;
    using REX.ContentGenerator.Map;
    using REX.Controls.Forms;
    
    
    internal class RebarMapper {
        
        private ReinforcementDrawing.RebarDrawingExtension2 extension;
        
        /// <summary>
        /// One entry per bar id in settings order: the number of its element in the combined
        /// bar-then-stirrup numbering, or -1 when the document has no element for that id.
        /// </summary>
        private System.Collections.Generic.List<int> barIndices = new System.Collections.Generic.List<int>();
        
        /// <summary>
        /// Same as barIndices for stirrup ids; valid numbers start at the count of found bar
        /// elements.
        /// </summary>
        private System.Collections.Generic.List<int> stirrupIndices = new System.Collections.Generic.List<int>();
        
        /// <summary>
        /// Document elements found for the bar ids, in id order with missing ids skipped; an
        /// element's position here is the number stored in barIndices.
        /// </summary>
        private System.Collections.Generic.List<Autodesk.Revit.DB.Element> barElements = new System.Collections.Generic.List<Autodesk.Revit.DB.Element>();
        
        private System.Collections.Generic.List<Autodesk.Revit.DB.Element> stirrupElements = new System.Collections.Generic.List<Autodesk.Revit.DB.Element>();
        
        /// <summary>
        /// Filled by AnalyzeCertification with one entry per bar element whose family the converter
        /// resolves; elements without a family are skipped, so positions here can differ from those
        /// in barElements.
        /// </summary>
        private System.Collections.Generic.List<bool> barCertified = new System.Collections.Generic.List<bool>();
        
        private System.Collections.Generic.List<bool> stirrupCertified = new System.Collections.Generic.List<bool>();
        
        /// <summary>
        /// Parallel to barCertified, as is barSteels: a certified family's database name and steel,
        /// or empty strings otherwise.
        /// </summary>
        private System.Collections.Generic.List<string> barDatabaseNames = new System.Collections.Generic.List<string>();
        
        private System.Collections.Generic.List<string> stirrupDatabaseNames = new System.Collections.Generic.List<string>();
        
        private System.Collections.Generic.List<string> barSteels = new System.Collections.Generic.List<string>();
        
        private System.Collections.Generic.List<string> stirrupSteels = new System.Collections.Generic.List<string>();
        
        /// <summary>
        /// Database name shared by the first bar and first stirrup when both are certified; empty
        /// otherwise.
        /// </summary>
        private string commonName = "";
        
        private Autodesk.REX.Framework.REXEnvironment environment;
        
        private REX.API.Reinforcement.ReinforcementSettings settings;
        
        private REX.ContentGenerator.Converters.RVTFamilyConverter familyConverter;
        
        /// <summary>
        /// True only when every resolved bar and stirrup family is certified and all carry
        /// commonName as their database name.
        /// </summary>
        private bool allMatch;
        
        /// <summary>
        /// Added as the only database on each full mapping and copied to settings.BarDbName.
        /// </summary>
        private string databasePath;
        
        /// <summary>
        /// Null until UpdateMapping first builds the element list and creates the control.
        /// </summary>
        private System.Windows.Forms.Control mapControl;
        
        public RebarMapper(ReinforcementDrawing.RebarDrawingExtension2 Ext, REX.API.Reinforcement.ReinforcementSettings Settings, string AsdDatabase) {
            this.extension = Ext;
            this.settings = Settings;
            this.environment = new Autodesk.REX.Framework.REXEnvironment(REX.Common.REXVersion.DedicatedVersionName);
            this.familyConverter = new REX.ContentGenerator.Converters.RVTFamilyConverter(Ext.Revit.CommandData(), true);
            // The mapper runs without menu or list, is shown even when there is nothing to map,
            // and may be left before everything is mapped.
            this.familyConverter.ContentMapper.DialogSettings.Menu = false;
            this.familyConverter.ContentMapper.DialogSettings.List = false;
            this.familyConverter.ContentMapper.DialogSettings.ShowWhenNoElementsToMap = true;
            this.familyConverter.ContentMapper.DialogSettings.CheckIfAllMappedBeforeLeave = false;
            // The control-only pass builds the element lists and map control and returns before
            // databasePath is read, so the path can be assigned after it; the settings are not
            // changed.
            this.UpdateMapping(false, true);
            // Needs the element lists that the call above fills.
            this.AnalyzeCertification();
            this.databasePath = AsdDatabase;
        }
        
        /// <summary>
        /// Clears the element lists, then closes the map control and the converter; nulling the
        /// converter keeps a repeated call from closing it twice.
        /// </summary>
        public void CloseMapper() {
            this.barElements.Clear();
            this.stirrupElements.Clear();
            if ((this.familyConverter != null)) {
                this.familyConverter.ContentMapper.CloseMapControl();
                this.familyConverter.Close();
                this.familyConverter = null;
            }
        }
        
        public string GetDatabasePath() {
            return this.databasePath;
        }
        
        public void SetDatabasePath(string value) {
            this.databasePath = value;
        }

        public bool IsAllMatch() {
            return this.allMatch;
        }
        
        public string GetCommonName() {
            return this.commonName;
        }

        /// <summary>
        /// The full mapping, run without a dialog.
        /// </summary>
        public bool SaveSettings() {
            return this.ApplySettings(false);
        }

        /// <summary>
        /// Runs the full mapping, with the modal dialog when showDialog is true, then stores the
        /// database path; returns true whether or not the dialog was accepted.
        /// </summary>
        public bool ApplySettings(bool showDialog) {
            this.UpdateMapping(showDialog, false);
            this.settings.BarDbName = this.databasePath;
            return true;
        }

        public System.Windows.Forms.Control GetMapControl() {
            return this.mapControl;
        }

        public void ApplyMapping() {
            if ((this.familyConverter != null)) {
                // Commits the edits made in the embedded control before the mapping is re-read, so
                // the written sizes and steels reflect them.
                this.familyConverter.ContentMapper.ApplyMapControl();
            }
            this.UpdateMapping(false, false);
            this.settings.BarDbName = this.databasePath;
        }
        
        /// <summary>
        /// Builds the element lists and map control once. Unless controlOnly is set, it also
        /// configures the database, loads defaults and any user map, and optionally shows the
        /// dialog. If the result is accepted, it rewrites the bar and stirrup size and steel lists
        /// in the settings.
        /// </summary>
        private void UpdateMapping(bool showDialog, bool controlOnly) {
            if ((this.settings == null)) {
                return;
            }
            // A null id list counts as empty when the other list has ids.
            System.Collections.Generic.List<int> barIds = this.settings.RstBarRebarBarFamilyId ?? new System.Collections.Generic.List<int>();
            System.Collections.Generic.List<int> stirrupIds = this.settings.RstStirRebarBarFamilyId ?? new System.Collections.Generic.List<int>();
            // Nothing is done when both id lists are empty.
            if (!(((barIds != null) && (barIds.Count > 0)) || ((stirrupIds != null) && (stirrupIds.Count > 0)))) {
                return;
            }
            // Elements are collected only while the mapper holds none, so later calls reuse the
            // lists and control built the first time.
            if ((this.familyConverter.ContentMapper.DialogSettings.RebarTypeSettings.Elements.Count == 0)) {
                foreach (int barId in barIds) {
                    Autodesk.Revit.DB.ElementId barElementId = new Autodesk.Revit.DB.ElementId(barId);
                    Autodesk.Revit.DB.Element barElement = this.extension.Revit.ActiveDocument.get_Element(barElementId);
                    if ((barElement != null)) {
                        this.barElements.Add(barElement);
                    }
                    // Records for each id the number of its element among the found elements, or -1
                    // when it has none. Example: bar ids [10, 11, 12] with 11 missing gives barIndices [0, -1, 1].
                    this.barIndices.Add(((barElement != null) ? (this.barElements.Count - 1) : -1));
                }
                foreach (int stirrupId in stirrupIds) {
                    Autodesk.Revit.DB.ElementId stirrupElementId = new Autodesk.Revit.DB.ElementId(stirrupId);
                    Autodesk.Revit.DB.Element stirrupElement = this.extension.Revit.ActiveDocument.get_Element(stirrupElementId);
                    if ((stirrupElement != null)) {
                        this.stirrupElements.Add(stirrupElement);
                    }
                    // Stirrup elements are numbered after all bar elements.
                    this.stirrupIndices.Add(((stirrupElement != null) ? ((this.barElements.Count + this.stirrupElements.Count) - 1) : -1));
                }
                this.familyConverter.ContentMapper.DialogSettings.RebarTypeSettings.Visible = true;
                this.familyConverter.ContentMapper.DialogSettings.RebarTypeSettings.AllowToAddDatabases = false;
                this.familyConverter.ContentMapper.DialogSettings.RebarTypeSettings.AddMappedDatabases = false;
                this.familyConverter.ContentMapper.DialogSettings.RebarTypeSettings.Elements.Clear();
                // Bars are added before stirrups, matching the numbering stored in the index
                // lists.
                foreach (Autodesk.Revit.DB.Element element in this.barElements) {
                    this.familyConverter.ContentMapper.DialogSettings.RebarTypeSettings.Elements.Add(element);
                }
                foreach (Autodesk.Revit.DB.Element element in this.stirrupElements) {
                    this.familyConverter.ContentMapper.DialogSettings.RebarTypeSettings.Elements.Add(element);
                }
                Autodesk.REX.Framework.REXContext controlContext = this.extension.Context;
                this.mapControl = (this.familyConverter.ContentMapper.CreateMapControl(ref controlContext) as System.Windows.Forms.Control);
            }
            if (controlOnly) {
                return;
            }
            // The database list is reset to the single current path, so a changed path replaces
            // the old one.
            this.familyConverter.ContentMapper.DialogSettings.RebarTypeSettings.Databases.Clear();
            this.familyConverter.ContentMapper.DialogSettings.RebarTypeSettings.Databases.Add(this.databasePath);
            this.familyConverter.ContentMapper.DialogSettings.RebarTypeSettings.SetDefaultsForUnknown = true;
            this.familyConverter.ContentMapper.DialogSettings.RebarTypeSettings.MapCertifiedFamilies = true;
            // A user map in the common data folder is loaded when present, and it is written back
            // only after an accepted dialog.
            string userMapPath = (this.environment.GetCommonDataLocation() + "\\DesignBarMapping.xml");
            if (File.Exists(userMapPath)) {
                this.familyConverter.ContentMapper.LoadUserMap(userMapPath);
            }
            this.familyConverter.ContentMapper.SetDefaults(this.extension.Preferences.PreferencesBase2.RegionalSettings, REX.ContentGenerator.Families.ECategoryType.Rebar);
            if ((this.mapControl != null)) {
                // The existing control is refreshed after the database and defaults have changed.
                this.familyConverter.ContentMapper.RefreshMapControl();
            }
            // Without a dialog the mapping counts as accepted.
            bool accepted = true;
            if (showDialog) {
                Autodesk.REX.Framework.REXContext dialogContext = this.extension.Context;
                // The dialog is parented to the extension's window while it is open, and the
                // parent is reset to zero afterwards.
                REX.Common.REXController.SetParentCurrent(dialogContext, this.extension.GetWindowForParent());
                accepted = this.familyConverter.ContentMapper.LaunchMapDialog(ref dialogContext);
                REX.Common.REXController.SetParentCurrent(dialogContext, System.IntPtr.Zero);
            }
            if (accepted) {
                // Each result list is rebuilt with one empty string per id, so ids with no element
                // or no mapped bar type keep an empty size and steel.
                this.settings.RsaBarDiamName.Clear();
                this.settings.RsaBarSteel.Clear();
                for (int i = 0; (i < barIds.Count); i = (i + 1)) {
                    this.settings.RsaBarDiamName.Add("");
                    this.settings.RsaBarSteel.Add("");
                }
                // elementIndex runs over the bars and then continues over the stirrups without
                // resetting, matching the combined numbering in the index lists.
                int elementIndex = 0;
                foreach (Autodesk.Revit.DB.Element element in this.barElements) {
                    REX.ContentGenerator.Families.REXFamilyType familyType = this.familyConverter.ContentMapper.GetMapElement(element, REX.ContentGenerator.Families.ECategoryType.Rebar);
                    REX.ContentGenerator.Families.REXFamilyType_RebarBarType barType = (familyType as REX.ContentGenerator.Families.REXFamilyType_RebarBarType);
                    if ((barType != null)) {
                        // Every id whose recorded number equals this element's number is filled.
                        // Example: with barIndices [0, -1, 1], the second bar element
                        // (elementIndex 1) sets slot 2 and slot 1 stays empty.
                        for (int i = 0; (i < barIds.Count); i = (i + 1)) {
                            if ((this.barIndices[i] == elementIndex)) {
                                this.settings.RsaBarDiamName[i] = barType.Parameters.BarSize;
                                this.settings.RsaBarSteel[i] = barType.Parameters.Steel;
                            }
                        }
                    }
                    elementIndex = (elementIndex + 1);
                }
                this.settings.RsaStirDiamName.Clear();
                this.settings.RsaStirSteel.Clear();
                for (int i = 0; (i < stirrupIds.Count); i = (i + 1)) {
                    this.settings.RsaStirDiamName.Add("");
                    this.settings.RsaStirSteel.Add("");
                }
                // Example: with two bar elements, the first stirrup element has elementIndex 2,
                // which is the number stored for its id.
                foreach (Autodesk.Revit.DB.Element element in this.stirrupElements) {
                    REX.ContentGenerator.Families.REXFamilyType familyType = this.familyConverter.ContentMapper.GetMapElement(element, REX.ContentGenerator.Families.ECategoryType.Rebar);
                    REX.ContentGenerator.Families.REXFamilyType_RebarBarType barType = (familyType as REX.ContentGenerator.Families.REXFamilyType_RebarBarType);
                    if ((barType != null)) {
                        for (int i = 0; (i < stirrupIds.Count); i = (i + 1)) {
                            if ((this.stirrupIndices[i] == elementIndex)) {
                                this.settings.RsaStirDiamName[i] = barType.Parameters.BarSize;
                                this.settings.RsaStirSteel[i] = barType.Parameters.Steel;
                            }
                        }
                    }
                    elementIndex = (elementIndex + 1);
                }
                if (showDialog) {
                    // Reached only when the dialog was shown and accepted.
                    this.familyConverter.ContentMapper.SaveUserMap(userMapPath);
                }
            }
        }
        
        /// <summary>
        /// Records certification, database name and steel for each element whose family resolves,
        /// then derives commonName and allMatch. commonName is set only when the first bar is
        /// certified, the first stirrup is certified or there are no stirrups, and both share a
        /// database name. Returns true when that holds and every bar and stirrup is certified.
        /// Example: bars A and A with one stirrup A gives commonName A, allMatch true and a result
        /// of true. A stirrup named B instead leaves commonName empty and returns false.
        /// </summary>
        private bool AnalyzeCertification() {
            this.barCertified.Clear();
            this.barDatabaseNames.Clear();
            this.barSteels.Clear();
            REX.ContentGenerator.Families.REXFamilyType barFamily;
            REX.ContentGenerator.Families.REXFamilyType_RebarBarType barType;
            foreach (Autodesk.Revit.DB.Element element in this.barElements) {
                barFamily = this.familyConverter.GetFamily(element, REX.ContentGenerator.Families.ECategoryType.Rebar);
                if ((barFamily != null)) {
                    this.barCertified.Add(barFamily.Certified);
                    if (barFamily.Certified) {
                        barType = (barFamily as REX.ContentGenerator.Families.REXFamilyType_RebarBarType);
                        this.barDatabaseNames.Add(barType.Parameters.DBName);
                        this.barSteels.Add(barType.Parameters.Steel);
                    }
                    else {
                        this.barDatabaseNames.Add("");
                        this.barSteels.Add("");
                    }
                }
            }
            this.stirrupCertified.Clear();
            this.stirrupDatabaseNames.Clear();
            this.stirrupSteels.Clear();
            REX.ContentGenerator.Families.REXFamilyType stirrupFamily;
            REX.ContentGenerator.Families.REXFamilyType_RebarBarType stirrupType;
            foreach (Autodesk.Revit.DB.Element element in this.stirrupElements) {
                stirrupFamily = this.familyConverter.GetFamily(element, REX.ContentGenerator.Families.ECategoryType.Rebar);
                if ((stirrupFamily != null)) {
                    this.stirrupCertified.Add(stirrupFamily.Certified);
                    if (stirrupFamily.Certified) {
                        stirrupType = (stirrupFamily as REX.ContentGenerator.Families.REXFamilyType_RebarBarType);
                        this.stirrupDatabaseNames.Add(stirrupType.Parameters.DBName);
                        this.stirrupSteels.Add(stirrupType.Parameters.Steel);
                    }
                    else {
                        this.stirrupDatabaseNames.Add("");
                        this.stirrupSteels.Add("");
                    }
                }
            }
            this.commonName = "";
            this.allMatch = false;
            if (((this.barCertified.Count > 0) 
                        && this.barCertified[0])) {
                if ((((this.stirrupCertified.Count > 0) 
                            && this.stirrupCertified[0]) 
                            || (this.stirrupCertified.Count == 0))) {
                    string barName = this.barDatabaseNames[0];
                    // With no stirrups the bar name is compared with itself, so the check passes.
                    string stirrupName = ((this.stirrupDatabaseNames.Count > 0) 
                                ? this.stirrupDatabaseNames[0] : barName);
                    if ((barName == stirrupName)) {
                        this.commonName = barName;
                        bool allBarsCertified = true;
                        foreach (bool certified in this.barCertified) {
                            if (!certified) {
                                allBarsCertified = false;
                                break;
                            }
                        }
                        bool allStirrupsCertified = true;
                        foreach (bool certified in this.stirrupCertified) {
                            if (!certified) {
                                allStirrupsCertified = false;
                                break;
                            }
                        }
                        if (allBarsCertified) {
                            // An uncertified stirrup leaves allMatch false and returns false, even
                            // though commonName is already set.
                            if (allStirrupsCertified) {
                                this.allMatch = true;
                                // Every name must equal commonName; the stirrup names are checked
                                // only when all bar names matched.
                                foreach (string name in this.barDatabaseNames) {
                                    if ((name != this.commonName)) {
                                        this.allMatch = false;
                                        break;
                                    }
                                }
                                if (this.allMatch) {
                                    foreach (string name in this.stirrupDatabaseNames) {
                                        if ((name != this.commonName)) {
                                            this.allMatch = false;
                                            break;
                                        }
                                    }
                                }
                                return true;
                            }
                            else {
                                return false;
                            }
                        }
                        return false;
                    }
                }
            }
            return false;
        }
    }
}
