using System;
using System.Collections.Generic;
using REX.Common;
using REX.API;
using REX.Selection;
using REX.Drawing;
using REX.Common.Geometry;
using REX.DReinfDrawing.Main;
using Autodesk.REX.Framework;
using REX.API.Reinforcement;
using App.Selection;
using RebarSelection;

namespace Rebar.Selection
{
    /// <summary>
    /// Nastavení aplikace pro danou výkresovou informaci
    /// </summary>
    class DrawingSettings : REXExtensionObject
    {
        #region Private fields
        /// <summary>
        /// Výběr
        /// </summary>
        REXSelectionGroup groupsByModule;
        #endregion

        #region Private fields
        /// <summary>
        /// Výběr
        /// </summary>
        REXSelectionElements selectedElements;
        /// <summary>
        /// Příznak indikující, zda jsou vybrány elementy nebo moduly
        /// </summary>
        bool isPopulated = false;
        /// <summary>
        /// Příznak indikující, zda je zobrazeno okno nástroje a je tedy aktivní
        /// </summary>
        bool isEnabled = false;
        /// <summary>
        /// Text do poznámky
        /// </summary>
        string label;
        /// <summary>
        /// Nastavení diagramů
        /// </summary>
        SelectionState currentEntry = null;
        #endregion

        #region Constructors
        /// <summary>
        /// Inicializace třídy <see cref="DrawingSettings"/>.
        /// </summary>
        /// <param name="extension">Extension.</param>
        public DrawingSettings(REXExtension extension)
            : base(extension)
        {
            // The toolbox starts inactive. Only the IsEnabled setter changes this, and IsPopulated
            // also starts false.
            IsEnabled = false;
        }
        #endregion

        #region Public fields
        /// <summary>
        /// Příznak indikující, zda jsou vybrány elementy nebo moduly
        /// </summary>
        public bool IsPopulated
        {
            get { return isPopulated; }
            set { isPopulated = value; }
        }

        /// <summary>
        /// Vrací seskupení podle modulů
        /// </summary>
        public REXSelectionGroup Groups
        {
            get
            {
                // The grouping is built from the selection on first read and then cached. While no
                // selection is set, this returns null.
                if (selectedElements != null && groupsByModule == null)
                {
                    groupsByModule = selectedElements.GetGroupByModule();
                }

                return groupsByModule;
            }
        }

        /// <summary>
        /// Vrací/nastavuje vybrané elementy
        /// </summary>
        public REXSelectionElements SelectedElements
        {
            get { return selectedElements; }
            set
            {
                // Clearing the cached grouping here makes the next Groups read regroup the new
                // selection. This also happens when the same selection is assigned again.
                groupsByModule = null;
                selectedElements = value;
            }
        }

        /// <summary>
        /// Typ elementu
        /// </summary>
        public ElementType CombinedElementType()
        {
            // Starts with no flags and ORs in each element's type, so the result combines every
            // type present. An empty selection gives 0, and a null selection throws in the
            // foreach.
            ElementType tmpElementType = 0;

            foreach (REXSelectionElement Elem in SelectedElements)
            {
                tmpElementType = tmpElementType | Elem.ElementType;
            }

            return tmpElementType;
        }

        /// <summary>
        /// Příznak indikující, zda je uživatelem vybráno více prvků
        /// </summary>
        public bool HasMultipleElements
        {
            // A null selection counts as "no elements" instead of throwing.
            get { return SelectedElements != null && this.SelectedElements.Count > 1; }
        }

        /// <summary>
        /// Příznak indikující, zda je uživatelem vybrán alespoň jeden prvek
        /// </summary>
        public bool HasElements
        {
            get { return SelectedElements != null && SelectedElements.Count > 0; }
        }

        /// <summary>
        /// Příznak indikující, zda vybraný element nese REXData
        /// </summary>
        public bool HasRexData
        {
            get { return SelectedElements != null && SelectedElements.REXDataExist; }
        }

        /// <summary>
        /// Příznak indikující, že je aktivován toolbox aplikace
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        /// <summary>
        /// Vrátí nastavení pro dané modulo
        /// </summary>
        /// <param name="Module">Identifikátor modulu</param>
        /// <returns>Nastavení pro uvedený modul</returns>
        public SelectionState GetEntry(string Module)
        {
            // This behaves the same as the string indexer and may create the module's settings on
            // first access.
            return this[Module];
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Metoda zajišťující doplnění položky do DataBase
        /// </summary>
        /// <param name="Module">Identifikátor modulu</param>
        /// <param name="Data">Data modulu</param>
        void CreateEntry(string Module, REXSelectionGroupData Data)
        {
            // Settings are created once per group and stored in the group's Tag, so later reads
            // return the same instance and keep its changes. A new entry starts active, not
            // complete and not ready.
            if (Data.Tag == null)
            {
                SelectionState entry = new SelectionState();
                entry.SetTitle(Module);
                entry.SetModuleDescription(REXAccessibility.GetModuleDescription(Module));
                entry.SetIsComplete(false);
                entry.SetIsActive(true);
                entry.SetIsReady(false);
                entry.SetSelectionGroup(Data);
                // The group's first host element names the drawing (see SetDrawingData).
                if (Data.Elements != null && Data.Elements.Count > 0 && Data.Elements[0].Elements.Count > 0)
                    entry.SetTag(Data.Elements[0].Elements[0]);
                Data.Tag = entry;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Vrátí nastavení pro dané modulo
        /// </summary>
        /// <param name="Module">Identifikátor modulu</param>
        /// <returns>Nastavení pro uvedený modul</returns>
        public SelectionState this[string Module]
        {
            get
            {
                // This throws when no selection has been set, because Groups is then null. A null
                // group result returns null without creating an entry.
                REXSelectionGroupData Data = Groups[Module];

                if (Data == null)
                    return null;

                if (Data.Tag == null)
                {
                    CreateEntry(Module, Data);
                }

                // The "as" cast yields null if the Tag holds anything other than a SelectionState.
                return Data.Tag as SelectionState;
            }
        }


        /// <summary>
        /// Vrátí definici pro daný index
        /// </summary>
        /// <param name="Index">Pořadí definice</param>
        /// <returns><see cref="SelectionState"/></returns>
        public SelectionState this[int Index]
        {
            get
            {
                REXSelectionGroupData Data = Groups[Index];

                if (Data == null)
                    return null;

                if (Data.Tag == null)
                {
                    // The module key at this index becomes the entry title, matching what the
                    // string indexer does.
                    CreateEntry(Groups.GetKey(Index), Data);
                }

                return Data.Tag as SelectionState;
            }
        }

        /// <summary>
        /// Vrací počet skupin
        /// </summary>
        public int GroupCount
        {
            get
            {
                // Returns 0 with no selection, so loops bounded by GroupCount simply do nothing.
                if (Groups != null)
                    return Groups.Count;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Metoda pro porovnání elementů a určení, zda se přidají do toho samého grupu nebo ne.
        /// </summary>
        /// <param name="e">Element</param>
        /// <param name="m">Element k porovnání</param>
        /// <returns></returns>
        public bool AreElementsEquivalent(IElement e, IElement m)
        {
            // For Robot, only element IDs decide equivalence: the counts must match and IDs must
            // be equal position by position. For example, [3, 7] matches [3, 7] but not [3, 8]. A
            // null e or m throws here.
            if (this.ThisProduct == REXInterfaceType.RobotStructuralAnalysis)
            {
                int tmp = e.ElementID.Count;

                if (tmp != m.ElementID.Count)
                {
                    return false;
                }

                // A position where either ID is not an int is skipped, so such positions never
                // cause a mismatch.
                for (int i = 0; i < tmp; i++)
                {
                    if ((e.ElementID[i] is int) && (m.ElementID[i] is int))
                    {
                        if ((int)e.ElementID[i] != (int)m.ElementID[i])
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            else
            {
                // Cheap property checks run first, then material, geometry and reinforcement.
                // Reinforcement volume counts as equal within REXGeometry.EpsilonDouble.
                if (e != null && m != null)
                {
                    if (e.ElementType == m.ElementType &&
                        e.Mark == m.Mark &&
                        e.Name == m.Name &&
                        e.ReinforcementExist == m.ReinforcementExist &&
                        Math.Abs(e.ReinforcementVolume - m.ReinforcementVolume) < REXGeometry.EpsilonDouble &&
                        e.REXDataExist == m.REXDataExist)
                    {
                        ///Kontrola materiálů
                        REXSelectionElement x1 = (REXSelectionElement)e;
                        REXSelectionElement y1 = (REXSelectionElement)m;

                        if (x1 == null || y1 == null)
                            return false;

                        // Material is an untyped object, so its Name is read by reflection. A
                        // missing material counts as an empty name, so two elements without
                        // material match on this check.
                        string xMat = ""; string yMat = "";

                        //Materials is type object. So we don't know if the project supports the materials.

                        if (x1.Material != null)
                        {
                            //The name of the material.
                            xMat = (string)x1.Material.GetType().InvokeMember("Name", System.Reflection.BindingFlags.GetProperty, null, x1.Material, null);
                        }

                        if (y1.Material != null)
                        {
                            yMat = (string)y1.Material.GetType().InvokeMember("Name", System.Reflection.BindingFlags.GetProperty, null, y1.Material, null);
                        }
                        if (xMat != yMat)
                            return false;

                        ///Kontrola výztuže
                        ReinforcementContext t = (ReinforcementContext)x1.Tag;
                        // Both Tags must hold a ReinforcementContext, otherwise the cast throws.
                        ReinforcementContext u = (ReinforcementContext)y1.Tag;

                        // If either source is not ready to process, the elements are never
                        // equivalent and stay in separate groups. The geometry and drawing
                        // comparers are taken from e's source only.
                        if (t.ElementSource.IsReadyToProcess() && u.ElementSource.IsReadyToProcess())
                        {
                            //Kontrola geometrie
                            if (t.ElementSource.GetAutomation() != null)
                            {
                                REXElementData de1 = (REXElementData)e.GeometricalData;
                                REXElementData de2 = (REXElementData)m.GeometricalData;

                                if (de1 == null || de2 == null)
                                    return false;

                                // Compare returns 0 for equal geometry. Any other value means the
                                // elements differ.
                                int i = t.ElementSource.GetAutomation().Compare(de1, de2);

                                if (i != 0)
                                    return false;
                            }
                            else
                            {
                                //Nejsou stejné. Musíme vypnout
                                return false;
                            }

                            //Kontrola výztuže
                            if (t.ElementSource.GetDrawing() != null && e.REXDataExist && m.REXDataExist)
                            {
                                // Reinforcement is compared only when a drawing comparer exists
                                // and both elements carry REX data. Otherwise matching geometry is
                                // enough.
                                int i = t.ElementSource.GetDrawing().CompareReinforcement((REXElementData)e.REXData, (REXElementData)m.REXData);

                                if (i != 0)
                                    return false;
                            }
                        }
                        else
                        {
                            //Nejsou stejné. Musíme vypnout
                            return false;
                        }

                        return true;
                    }
                    else
                        return false;
                }
                else if (e != null && m == null)
                {
                    return false;
                }
                else if (m != null && e == null)
                {
                    return false;
                }
            }

            // In the non-Robot branch, this is reached only when both e and m are null, so two
            // missing elements count as equivalent.
            return true;
        }



        /// <summary>
        /// Metoda pro načtení id prutů ze všech nastavení (definic).
        /// </summary>
        /// <returns></returns>
        public List<int> GetRebarFamilyIds()
        {
            // The first list collects RstBarRebarBarFamilyId values and the second
            // RstStirRebarBarFamilyId values, each without duplicates.
            List<int> barIds = new List<int>();
            List<int> stirrupIds = new List<int>();

            List<int> allIds = new List<int>();

            for (int i = 0; i < GroupCount; i++)
            {
                // Reading through the indexer creates missing entries as a side effect. Groups
                // that are not ready to process contribute nothing.
                SelectionState t = this[i];

                if (t.IsReadyToProcess())
                {
                    for (int j = 0; j < t.GetElementCount(); j++)
                    {
                        ReinforcementContext tds = t.GetElementTag(j);

                        ReinforcementSettings r = tds.ReinforcementOptions;

                        if (r != null)
                        {
                            if (r.RstBarRebarBarFamilyId != null)
                            {
                                foreach (int item in r.RstBarRebarBarFamilyId)
                                {
                                    if (!barIds.Contains(item))
                                        barIds.Add(item);
                                }
                            }

                            if (r.RstStirRebarBarFamilyId != null)
                            {
                                foreach (int item in r.RstStirRebarBarFamilyId)
                                {
                                    if (!stirrupIds.Contains(item))
                                        stirrupIds.Add(item);
                                }
                            }
                        }
                    }
                }
            }

            // Order is first-seen: all RstBar ids, then the RstStir ids not already present. For
            // example, {5, 9} and {9, 12} give [5, 9, 12]. The result is empty when no group is
            // ready.
            allIds.AddRange(barIds);

            foreach (int item in stirrupIds)
            {
                if (!allIds.Contains(item))
                    allIds.Add(item);
            }

            return allIds;
        }

        /// <summary>
        /// Text do poznámky
        /// </summary>
        public String Label
        {
            get { return label; }
            set { label = value; }
        }

        /// <summary>
        /// Nastavení výztuže
        /// </summary>
        public SelectionState CurrentEntry
        {
            get { return currentEntry; }
            set { currentEntry = value; }
        }
        #endregion
            #region Selection state
        /// <summary>
        /// Host selection result (selected and removed elements)
        /// </summary>
        REXSelectionElements selectionResult;
        string activeName;
        bool macroMode;
        bool exclusiveMode;
        bool readSettings;
        bool barDatabaseLoaded;

        /// <summary>
        /// Takes the host selection: its elements become the selected elements, and the result is
        /// kept for the elements no module takes.
        /// </summary>
        public void SetSelection(REXSelectionElements result)
        {
            selectionResult = result;
            SelectedElements = result;
        }

        public REXSelectionElements GetSelectionResult()
        {
            return selectionResult;
        }

        /// <summary>
        /// Name (module title) of the active group.
        /// </summary>
        public string GetActiveName()
        {
            return activeName;
        }

        public void SetActiveName(string value)
        {
            activeName = value;
        }

        /// <summary>
        /// Macro mode: the multiselection modules draw their element groups themselves.
        /// </summary>
        public bool GetMacroMode()
        {
            return macroMode;
        }

        public void SetMacroMode(bool value)
        {
            macroMode = value;
        }

        /// <summary>
        /// In exclusive macro mode only multiselection modules stay active.
        /// </summary>
        public bool GetExclusiveMode()
        {
            return exclusiveMode;
        }

        /// <summary>
        /// Reinforcement settings are read back from the module after its creation.
        /// </summary>
        public bool GetReadSettings()
        {
            return readSettings;
        }

        public bool GetBarDatabaseLoaded()
        {
            return barDatabaseLoaded;
        }

        public void SetBarDatabaseLoaded(bool value)
        {
            barDatabaseLoaded = value;
        }

        /// <summary>
        /// Number of groups; the same as <see cref="GroupCount"/>.
        /// </summary>
        public int GetCount()
        {
            return GroupCount;
        }

        /// <summary>
        /// Group at the index; the same as the int indexer.
        /// </summary>
        public SelectionState GetItem(int Index)
        {
            return this[Index];
        }

        /// <summary>
        /// Distinct element kinds of the selected elements, in selection order.
        /// </summary>
        public List<ElementType> GetElementTypes()
        {
            List<ElementType> types = new List<ElementType>();
            if (SelectedElements != null)
            {
                foreach (REXSelectionElement Elem in SelectedElements)
                {
                    if (!types.Contains(Elem.ElementType))
                        types.Add(Elem.ElementType);
                }
            }
            return types;
        }
        #endregion
    }

}
