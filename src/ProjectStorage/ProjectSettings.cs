using REX.Common;
using REX.Controls;
using REX.Controls.Forms;
using System.Windows.Forms;
using REX.Selection;
using REX.API;
using REX.DReinfDrawing.Main;
using Autodesk.REX.Framework;
using REX.Drawing;
using Rebar.Selection;

namespace ProjectStorage
{
    /// <summary>
    /// Nastavení aplikace pro daný projekt
    /// </summary>
    class ProjectSettings : REXExtensionObject
    {
        #region Private fields
        /// <summary>
        /// Název
        /// </summary>
        string title;

        /// <summary>
        /// Poznámky
        /// </summary>
        string notes;

        /// <summary>
        /// Příznak zobrazení kót
        /// </summary>
        bool showDimensions;

        /// <summary>
        /// Příznak použití značek řezů
        /// </summary>
        bool useSectionMarks;

        /// <summary>
        /// Příznak zobrazení značek prutů
        /// </summary>
        bool showBarMarks;

        /// <summary>
        /// Příznak zobrazení délek
        /// </summary>
        bool showLengths;

        /// <summary>
        /// These four strings stay null until set.
        /// </summary>
        string sheetCode;
        string outputPath;
        string viewName;
        string scale;
        #endregion

        #region Constructors
        /// <summary>
        /// Inicializace třídy <see cref="ProjectSettings"/>.
        /// </summary>
        /// <param name="extension">Extension.</param>
        public ProjectSettings(REXExtension extension)
            : base(extension)
        {
            // Each project owns its own selection cache, built on the same extension, so the
            // selection and the per-module settings belong to this project.
            SelectionCache = new DrawingSettings(ThisExtension);

            // Drawing data is created here so it is not null after construction. DrawingCode is
            // not set and stays null until assigned.
            DrawingData = new RCADDrawingData();

            // Defaults are dimensions shown and section marks off. Bar marks and lengths start
            // false.
            ShowDimensions = true;
            UseSectionMarks = false;
        }
        #endregion

        #region Public fields
        /// <summary>
        /// Název
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Poznámky
        /// </summary>
        public string Notes
        {
            get { return notes; }
            set { notes = value; }
        }

        /// <summary>
        /// Příznak zobrazení kót
        /// </summary>
        public bool ShowDimensions
        {
            get { return showDimensions; }
            set { showDimensions = value; }
        }

        /// <summary>
        /// Příznak použití značek řezů
        /// </summary>
        public bool UseSectionMarks
        {
            get { return useSectionMarks; }
            set { useSectionMarks = value; }
        }

        /// <summary>
        /// Příznak zobrazení značek prutů
        /// </summary>
        public bool ShowBarMarks
        {
            get { return showBarMarks; }
            set { showBarMarks = value; }
        }


        /// <summary>
        /// Příznak zobrazení délek
        /// </summary>
        public bool ShowLengths
        {
            get { return showLengths; }
            set { showLengths = value; }
        }

        /// <summary>
        /// Kód listu
        /// </summary>
        public string SheetCode
        {
            get { return sheetCode; }
            set { sheetCode = value; }
        }

        /// <summary>
        /// Výstupní cesta
        /// </summary>
        public string OutputPath
        {
            get { return outputPath; }
            set { outputPath = value; }
        }

        /// <summary>
        /// Název pohledu
        /// </summary>
        public string ViewName
        {
            get { return viewName; }
            set { viewName = value; }
        }

        /// <summary>
        /// Měřítko
        /// </summary>
        public string Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// Kódy pro výkres
        /// </summary>
        public DReinfDrawingCode DrawingCode
        {
            get;
            set;
        }

        /// <summary>
        /// Výkresové informace
        /// </summary>
        public RCADDrawingData DrawingData
        {
            get;
            set;
        }
        #endregion

        #region Internal or private methods
        /// <summary>
        /// Nastavení
        /// </summary>
        internal DrawingSettings SelectionCache
        {
            // Assigning a new cache means the previous selection and its per-module settings are
            // no longer reached through this project.
            get;
            set;
        }
        #endregion
            #region Project state
        string projectId = "";
        string regional = "";
        string region = "";
        string unitSystem = "";
        string barDatabase = "";
        string shapeDatabase = "";
        string drawingFile = "";
        bool temporaryFile;
        string projectName = "";
        bool usesTemplateSettings = true;
        bool dwgTransfer = true;
        string templateName = "";

        /// <summary>
        /// Selection collection of this project; the same object as <see cref="SelectionCache"/>.
        /// </summary>
        public DrawingSettings GetSelections() { return SelectionCache; }
        public DrawingSettings GetModules() { return SelectionCache; }

        /// <summary>
        /// Id of the host project these settings belong to (the key of ProjectLookup).
        /// </summary>
        public string GetProjectId() { return projectId; }
        public void SetProjectId(string value) { projectId = value; }

        /// <summary>
        /// Regional of the template (country) chosen for the drawing, e.g. "en-US".
        /// </summary>
        public string GetRegional() { return regional; }
        public void SetRegional(string value) { regional = value; }

        /// <summary>
        /// Reinforcement code read from the CAD project or drawing file.
        /// </summary>
        public string GetRegion() { return region; }
        public void SetRegion(string value) { region = value; }

        /// <summary>
        /// Unit system (culture name) found from the bar database.
        /// </summary>
        public string GetUnitSystem() { return unitSystem; }
        public void SetUnitSystem(string value) { unitSystem = value; }

        public string GetBarDatabase() { return barDatabase; }
        public void SetBarDatabase(string value) { barDatabase = value; }

        public string GetShapeDatabase() { return shapeDatabase; }

        /// <summary>
        /// Template or drawing file the user picked; used while <see cref="IsTemporaryFile"/> is true.
        /// </summary>
        public string GetDrawingFile() { return drawingFile; }
        public void SetDrawingFile(string value) { drawingFile = value; }

        /// <summary>
        /// True when the drawing starts from a file of the user's instead of a template or a CAD project.
        /// </summary>
        public bool IsTemporaryFile() { return temporaryFile; }
        public void SetTemporaryFile(bool value) { temporaryFile = value; }

        /// <summary>
        /// Name of the open CAD project to draw into; empty for a new drawing.
        /// </summary>
        public string GetProjectName() { return projectName; }
        public void SetProjectName(string value) { projectName = value; }

        /// <summary>
        /// True when the databases come from the template of the chosen regional.
        /// </summary>
        public bool UsesTemplateSettings() { return usesTemplateSettings; }
        public void SetUsesTemplateSettings(bool value) { usesTemplateSettings = value; }

        /// <summary>
        /// The drawing data's formwork-only flag, which is what the tool data saves and loads.
        /// </summary>
        public bool GetFormworkOnly() { return DrawingData.DrawFormworkOnly; }
        public void SetFormworkOnly(bool value) { DrawingData.DrawFormworkOnly = value; }

        /// <summary>
        /// True when the drawing is brought back into the host as DWG.
        /// </summary>
        public bool IsDwgTransferEnabled() { return dwgTransfer; }
        public void SetDwgTransferEnabled(bool value) { dwgTransfer = value; }

        public void SetTemplateName(string value) { templateName = value; }

        /// <summary>
        /// Layout and display options kept per project and copied from a stored project.
        /// </summary>
        public string GetLayout() { return SheetCode; }
        public void SetLayout(string value) { SheetCode = value; }
        public bool GetBarOptions() { return ShowBarMarks; }
        public void SetBarOptions(bool value) { ShowBarMarks = value; }
        public bool GetTableOptions() { return ShowLengths; }
        public void SetTableOptions(bool value) { ShowLengths = value; }
        public bool GetDimensionOptions() { return ShowDimensions; }
        public void SetDimensionOptions(bool value) { ShowDimensions = value; }
        #endregion
    }
}
