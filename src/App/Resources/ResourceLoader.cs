/*
 * Supplies one shared resource manager for the assembly returned by GetAssembly. The first load
 * call creates it, retrying with language 1 when the requested language does not load, and every
 * later call returns that same manager.
 */
using Autodesk.REX.Framework;
namespace App.Resources {
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;
    using Autodesk.Common.AResourcesControl;
    
    
    /// <summary>
    /// Utility for resource management
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class ResourceLoader {
        
        public ResourceLoader() {
        }
        
        /// <summary>
        /// Resource management manager
        /// </summary>
        private static Autodesk.Common.AResourcesControl.Manager manager;
        
        /// <summary>
        /// Returns Resource management manager
        /// </summary>
        public static Autodesk.Common.AResourcesControl.Manager GetDefaultResources() {
            return ResourceLoader.LoadResources("res", 1);
        }
        
        /// <summary>
        /// Returns Resource management manager
        /// </summary>
        public static Autodesk.Common.AResourcesControl.Manager GetResources(long language) {
            // The language matters only if no manager exists yet. Example: GetDefaultResources
            // followed by GetResources(3) returns the language-1 manager.
            return ResourceLoader.LoadResources("res", language);
        }
        
        /// <summary>
        /// Returns Resource management manager
        /// </summary>
        public static Autodesk.Common.AResourcesControl.Manager LoadResources(string resourceName, long language) {
            if (object.ReferenceEquals(ResourceLoader.manager, null)) {
                ResourceLoader.manager = new Manager(ResourceLoader.GetAssembly(), language, resourceName);
                // When the requested language fails to load, language 1 is loaded instead.
                if (!ResourceLoader.manager.Loaded()) {
                    ResourceLoader.manager.Language = 1;
                    ResourceLoader.manager.Load();
                }
            }
            return ResourceLoader.manager;
        }
        
        private static System.Reflection.Assembly assembly;

        /// <summary>
        /// Get assembly
        /// </summary>
        public static System.Reflection.Assembly GetAssembly() {
            // Falls back to the assembly that contains this class when none was set.
            if ((ResourceLoader.assembly == null)) {
                return System.Reflection.Assembly.GetExecutingAssembly();
            }
            return ResourceLoader.assembly;
        }
        
        /// <summary>
        /// Set assembly
        /// </summary>
        public static void SetAssembly(System.Reflection.Assembly value) {
            // Takes effect only for a manager not yet created, since LoadResources reads the
            // assembly once.
            ResourceLoader.assembly = value;
        }
    }
}
