using App.Persistence;
using REX.DReinfDrawing.Main;

namespace ReinforcementDrawing
{
    internal sealed partial class RebarDrawingExtension2
    {
        /// <summary>
        /// Finds the code defined for a regional (an empty regional: for any regional of the code).
        /// </summary>
        private delegate DReinfDrawingCode RegionalCodeFinder(string regional);

        /// <summary>
        /// The extension's data; the same object as <see cref="GetDataStore"/>.
        /// </summary>
        public ExtensionDataStore GetProject()
        {
            return GetDataStore();
        }
    }
}
