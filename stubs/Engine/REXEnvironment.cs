// Stands in for the extension engine's environment (REXEnvironment): the engine's folders under one root.
using System;
using System.IO;

namespace Autodesk.REX.Framework
{
    /// <summary>
    /// The engine's folders. All of them lie under one root: the folder named by the environment
    /// variable REX_ENGINE_ROOT, or, when it is unset, the folder "Engine" beside the stand-in assembly.
    /// Every folder path returned ends with a directory separator.
    /// </summary>
    public partial class REXEnvironment
    {
        /// <summary>
        /// Kinds of module folders.
        /// </summary>
        public enum PathType
        {
            InstalledRoot,
            Module,
            Modules,
            User,
            Standards,
            BundleTemplates
        }

        public REXEnvironment(string version)
        {
        }

        /// <summary>
        /// The root folder of the engine, ending with a separator.
        /// </summary>
        public static string EngineRoot
        {
            get
            {
                string root = System.Environment.GetEnvironmentVariable("REX_ENGINE_ROOT");
                if (string.IsNullOrEmpty(root))
                {
                    root = Path.Combine(Path.GetDirectoryName(typeof(REXEnvironment).Assembly.Location), "Engine");
                }
                return WithSeparator(Path.GetFullPath(root));
            }
        }

        /// <summary>
        /// The folder of the given kind for the module with the given name.
        /// </summary>
        public string GetModulePath(PathType type, string name)
        {
            switch (type)
            {
                case PathType.Module:
                case PathType.Modules:
                    return WithSeparator(Path.Combine(EngineRoot, "Modules", name));
                case PathType.User:
                    return WithSeparator(Path.Combine(EngineRoot, "User", name));
                case PathType.Standards:
                    return WithSeparator(Path.Combine(EngineRoot, "Standards", name));
                case PathType.BundleTemplates:
                    return WithSeparator(Path.Combine(EngineRoot, "Templates", name));
                default:
                    return EngineRoot;
            }
        }

        /// <summary>
        /// The folder of data shared by all users.
        /// </summary>
        public string GetCommonDataLocation()
        {
            return WithSeparator(Path.Combine(EngineRoot, "CommonData"));
        }

        /// <summary>
        /// The user's folder of the engine, created when it does not exist yet. The two flags pick
        /// among variants of the user folder; this engine has only the one.
        /// </summary>
        public string GetUserLocation(bool roaming, bool local)
        {
            string folder = WithSeparator(Path.Combine(EngineRoot, "User"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        static string WithSeparator(string folder)
        {
            if (folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                return folder;
            }
            return folder + Path.DirectorySeparatorChar;
        }
    }
}
