/*
 * Holds descriptive data for a REX module and decides whether the module can be used. ValidateInfo
 * first requires the module's assembly to exist at the path that getAssemblyPath builds from the
 * environment and the module Name. When protection checking is requested, it then turns ItemID and
 * a REX level into a REXManagerXMLItemStatus. The string properties are plain stores with no
 * validation.
 */
using System;
using System.IO;

using Autodesk.REX.Framework;

namespace REX.Common.Manager
{
    /// <summary>
    /// 
    /// </summary>
    public class REXManagerXMLModuleInfo : REXManagerXMLItemInfo
    {
        #region member variables
        string path;
        string file;
        string applicationClass;
        string directClass;
        /// <summary>
        /// The shell path and version strings are only stored; nothing in this class reads them.
        /// </summary>
        string shellPath;
        string version;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public REXManagerXMLModuleInfo()
        {
        }

        #region REXManagerXMLItemInfo abstarct methods implementations

        /// <summary>
        /// 
        /// </summary>
        public void CheckProtection()
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="prot"></param>
        /// <param name="Env"></param>
        /// <returns></returns>
        public override REXManagerXMLItemStatus ValidateInfo(bool prot, REXEnvironment Env)
        {

            // A missing assembly takes precedence over everything else: FileNotFound is returned
            // even when prot is false.
            if (System.IO.File.Exists(getAssemblyPath(Env)))
            {

                // With prot false, only the file check matters.
                if (prot)
                {
                    // An ItemID of "", "0" or "1" is accepted at once; a null ItemID matches none
                    // of these and goes on to the level check.
                    if (ItemID == "" || ItemID == "0")
                    {
                        return REXManagerXMLItemStatus.OK;
                    }
                    else if (ItemID == "1")
                    {
                        return REXManagerXMLItemStatus.OK;
                    }

                    REXLevel level;
                    try
                    {
                        // Because level is set to REXL_ProOrWiP, any other ItemID ends in OK
                        // below; the catch maps an exception from obtaining the level to
                        // ProtectionFailed.
                        level = REXLevel.REXL_ProOrWiP;

                    }
                    catch (Exception)
                    {
                        return REXManagerXMLItemStatus.ProtectionFailed;
                    }

                    // ProOrWiP gives OK, FreeOrStandard gives ProtectionMedium, and any other
                    // level gives ProtectionFailed.
                    if (level == REXLevel.REXL_ProOrWiP)
                    {
                        return REXManagerXMLItemStatus.OK;
                    }
                    else if (level == REXLevel.REXL_FreeOrStandard)
                    {
                        return REXManagerXMLItemStatus.ProtectionMedium;
                    }
                    else
                    {
                        return REXManagerXMLItemStatus.ProtectionFailed;
                    }
                }
                else
                {
                    return REXManagerXMLItemStatus.OK;
                }
            }
            else
            {
                return REXManagerXMLItemStatus.FileNotFound;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Env"></param>
        /// <returns></returns>
        public string getAssemblyPath(REXEnvironment Env)
        {
            // Resolves the full path of the module's assembly from its Name through
            // REXAccessibility; ValidateInfo tests this path with File.Exists.
            return REXAccessibility.GetStandardExtensionFullPath(Env, this.Name);
        }



        #endregion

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
        public string ShellPath
        {
            get
            {
                return shellPath;
            }
            set
            {
                shellPath = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }


        #endregion
    }
}
