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

namespace Rebar.Drawing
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
    }
}
