using App.Selection;
using ProjectStorage;
using REX.Drawing;

namespace ProjectIntegration
{
    /// <summary>
    /// The part of the extension that depends on the host product: where the selection, the
    /// project and the element names come from, and how the drawing gets back to the host.
    /// </summary>
    internal interface IProjectExtension
    {
        /// <summary>
        /// Reads the host's selection into the selection collection; false when the host gave none.
        /// </summary>
        bool IdentifySelection();

        /// <summary>
        /// Sets the regional and the project's stored settings before the window is built.
        /// </summary>
        void InitializeProject();

        /// <summary>
        /// Settings stored for the host project, or null.
        /// </summary>
        ProjectSettings GetProjectSettings();

        /// <summary>
        /// Hands the module its automation and drawing interfaces and fills the element data.
        /// </summary>
        bool PrepareModule(SelectionState selection);

        /// <summary>
        /// Names the drawing after the host element of the named selection.
        /// </summary>
        void SetDrawingData(string name, RCADDrawingData drawingData);

        /// <summary>
        /// Id of the host project; empty when there is none.
        /// </summary>
        string GetProjectId();

        bool DWGExport();

        bool DWGImport();
    }
}
