// Stand-in for the extension engine's start: the engine loads when its data file is under the engine root.
using System.IO;

namespace Autodesk.REX.Framework
{
    public partial class REXEnvironment
    {
        /// <summary>
        /// Loads the engine for a host start: true when the engine root holds the engine's data file.
        /// </summary>
        public bool LoadEngine(ref REXContext ctx)
        {
            return LoadSettings();
        }

        /// <summary>
        /// Reads the engine's settings: the user folder is made ready; false when the engine's data file is missing.
        /// </summary>
        public bool LoadSettings()
        {
            GetUserLocation(false, false);
            return File.Exists(Path.Combine(GetCommonDataLocation(), REXRegionalSettings.FileName));
        }
    }
}
