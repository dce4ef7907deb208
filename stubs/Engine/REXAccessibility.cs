// Stands in for the extension engine's module access (REXAccessibility): module files, versions and icons.
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Autodesk.REX.Framework;

namespace REX.Common
{
    /// <summary>
    /// Finds the engine's modules. A standard extension is the assembly
    /// &lt;root&gt;/Standards/&lt;name&gt;/&lt;name&gt;.dll; an external (third-party) module is one installed
    /// as &lt;root&gt;/Modules/&lt;name&gt;/&lt;name&gt;.dll instead, with its icon &lt;name&gt;.ico beside it.
    /// </summary>
    public static partial class REXAccessibility
    {
        /// <summary>
        /// Full path of the standard extension assembly of the named module.
        /// </summary>
        public static string GetStandardExtensionFullPath(REXEnvironment Env, string name)
        {
            return Env.GetModulePath(REXEnvironment.PathType.Standards, name) + name + ".dll";
        }

        /// <summary>
        /// True when the module is installed as an external module and not as a standard extension.
        /// </summary>
        public static bool IsExternalModule(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            return !File.Exists(GetStandardExtensionFullPath(new REXEnvironment(null), name)) && File.Exists(ExternalModulePath(name));
        }

        /// <summary>
        /// Version of the module's assembly (standard or external), or null when it is not installed.
        /// </summary>
        public static Version GetModuleVersion(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string path = GetStandardExtensionFullPath(new REXEnvironment(null), name);
            if (!File.Exists(path))
            {
                path = ExternalModulePath(name);
            }
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                return AssemblyName.GetAssemblyName(path).Version;
            }
            catch (BadImageFormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// The icon of an external module, or null when it has none.
        /// </summary>
        public static Icon GetModuleIcon(string name)
        {
            string path = Path.Combine(Path.GetDirectoryName(ExternalModulePath(name)), name + ".ico");
            if (!File.Exists(path))
            {
                return null;
            }
            return new Icon(path);
        }

        static string ExternalModulePath(string name)
        {
            return new REXEnvironment(null).GetModulePath(REXEnvironment.PathType.Modules, name) + name + ".dll";
        }
    }
}
