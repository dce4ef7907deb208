using System.IO;
using Autodesk.REX.Framework;

namespace REX.Common.Manager
{
    // An abstract Runnable class (Shells/Programs)
    // Implementing Run
    // get/set File
    // get/set Path
    // get/set ItemID
    // get/set ProtectionState

    /// <summary>
    /// 
    /// </summary>
    public abstract class REXManagerXMLItemRunnable : REXManagerXMLItem
    {
        #region member variables
        string path;
        string file;
        string applicationClass;
        string directClass;
        string itemID;
        #endregion

        #region Protected member variables
        /// <summary>
        /// Protected protection state variable
        /// </summary>
        protected REXManagerXMLItemStatus protectionState;

        #endregion

        /// <summary>
        /// Run
        /// </summary>
        public abstract void Run();

        /// <summary>
        /// Check Protection
        /// </summary>
        /// <returns></returns>
        public abstract REXManagerXMLItemStatus CheckProtection();



        /// <summary>
        /// Constructor
        /// </summary>
        protected REXManagerXMLItemRunnable()
        {
        }

        #region Properties
        /// <summary>
        /// 
        /// </summary>
        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string File
        {
            get
            {
                return file;
            }
            set
            {
                file = value;
            }
        }

        /// <summary>
        /// Class
        /// </summary>
        public string Class
        {
            get
            {
                return applicationClass;
            }
            set
            {
                applicationClass = value;
            }
        }

        /// <summary>
        /// Direct Class
        /// </summary>
        public string DirectClass
        {
            get
            {
                return directClass;
            }
            set
            {
                directClass = value;
            }
        }


        /// <summary>
        /// 
        /// </summary>
        public string ItemID
        {
            get
            {
                return itemID;
            }
            set
            {
                itemID = value;
            }

        }

        /// <summary>
        /// 
        /// </summary>
        public REXManagerXMLItemStatus ProtectionState
        {
            get
            {
                return protectionState;
            }
            set
            {
                protectionState = value;
            }
        }
        #endregion

        /// <summary>
        /// Get the assembly path from REXEnvironment Env and item File.
        /// The structure of the path is
        /// Env.GetModulePath(PathType.InstalledRoot, Name) + "\" + File <para />
        /// Name and Assembly are defined in REXManagerXMLItem. <para />
        /// Name is the REX module name.
        /// If the assembly will not be found you will get emtpy string
        /// </summary>
        /// <param name="Env"></param>
        /// <returns></returns>
        public string GetAssemblyPath(REXEnvironment Env)
        {
            // An empty or null File yields an empty path, never a folder path from the module
            // lookup.
            if (string.IsNullOrEmpty(File))
            {
                return "";
            }
            string ret;

            // The folder registered for Assembly takes precedence; Name is only the fallback when
            // Assembly is empty or has no installed root.
            if (!string.IsNullOrEmpty(Assembly))
            {
                ret = Env.GetModulePath(REXEnvironment.PathType.InstalledRoot, Assembly);

                if (!string.IsNullOrEmpty(ret))
                {
                    // Only the file name part of File is kept, so any folder part stored in File
                    // is dropped and the module's installed root is used instead.
                    return  System.IO.Path.Combine(ret, System.IO.Path.GetFileName(File));
                }
            }
            ret = Env.GetModulePath(REXEnvironment.PathType.InstalledRoot, Name);

            if (!string.IsNullOrEmpty(ret))
            {
                return System.IO.Path.Combine(ret, System.IO.Path.GetFileName(File));
            }
            // An empty string means neither Assembly nor Name resolved to an installed root;
            // callers treat it as not found.
            return "";
        }
    }
}
