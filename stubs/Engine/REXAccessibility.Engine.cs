// Stand-in for the extension engine's loading of standard extensions (module applications) and their description and strings.
using System;
using System.Reflection;
using System.Resources;
using System.IO;
using Autodesk.REX.Framework;

namespace REX.Common
{
    public static partial class REXAccessibility
    {
        /// <summary>
        /// Loads &lt;standards folder&gt;/&lt;name&gt;.dll and creates its extension application; null when the module is not there
        /// or holds no application.
        /// </summary>
        public static REXApplicationInstance LoadStandardExtension(string name)
        {
            Assembly assembly = LoadModule(name);
            if (assembly == null)
                return null;
            foreach (Type type in assembly.GetExportedTypes())
            {
                if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
                    continue;
                REXApplication application = null;
                if (typeof(REXFoundationApplication).IsAssignableFrom(type))
                    application = ((REXFoundationApplication)Activator.CreateInstance(type)).ApplicationRef;
                if (application == null)
                    continue;
                return new REXApplicationInstance { Extension = application };
            }
            return null;
        }

        /// <summary>
        /// The module's description, as its application gives it; the module's name when it is not installed.
        /// </summary>
        public static string GetModuleDescription(string name)
        {
            REXApplicationInstance instance = LoadStandardExtension(name);
            REXApplication application = instance != null ? instance.Extension as REXApplication : null;
            string description = application != null ? application.GetText("REX_ModuleDescription") : null;
            return string.IsNullOrEmpty(description) ? name : description;
        }

        /// <summary>
        /// A string of the module's resources (e.g. "Resources.Strings.RCADTXT"); null when the module, the resources or the key are missing.
        /// </summary>
        public static string GetModuleString(string name, string resources, string key)
        {
            Assembly assembly = LoadModule(name);
            if (assembly == null)
                return null;
            foreach (string manifest in assembly.GetManifestResourceNames())
            {
                if (manifest == resources + ".resources" || manifest.EndsWith("." + resources + ".resources"))
                    return new ResourceManager(manifest.Substring(0, manifest.Length - ".resources".Length), assembly).GetString(key);
            }
            return null;
        }

        private static Assembly LoadModule(string name)
        {
            string path = GetStandardExtensionFullPath(new REXEnvironment(REXVersionControl.DedicatedVersionName), name);
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        }
    }
}
