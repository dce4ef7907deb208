// Stand-in for the extension engine's link to the CAD detailing application: installation, version check and the connection to its session.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using Autodesk.REX.Framework;
using RBCTCOMSERVERLib;

namespace REX.Common
{
    public static class REXVersionControl
    {
        /// <summary>
        /// The name under which the CAD application's server is reached.
        /// </summary>
        public const string REX_RCadConnection = "RBCTCOMSERVERLib.RbctApplication";

        /// <summary>
        /// The engine's dedicated version, which names its folders.
        /// </summary>
        public const string DedicatedVersionName = "2010";
    }

    public class REXRCADAccess : REXExtensionObject
    {
        public enum REXASDType
        {
            AutoCAD
        }

        // One session of the CAD application per process and engine root, kept between runs as a running application is.
        private static RbctApplication session;
        private static string sessionRoot;

        private bool broken;

        public REXASDType ASDType;
        public string RCadConnectionName = REXVersionControl.REX_RCadConnection;

        public REXRCADAccess(REXExtension Ext) : base(Ext)
        {
        }

        public bool Installed
        {
            get { return RbctApplication.Installed; }
        }

        /// <summary>
        /// True when a session of the CAD application is running.
        /// </summary>
        public bool Connected
        {
            get { return session != null && sessionRoot == RbctApplication.SettingsFile; }
        }

        public object AutoCAD
        {
            get { return Connected ? session.AutoCAD : null; }
        }

        public object RCad
        {
            get { return Connected ? session.RCad : null; }
        }

        /// <summary>
        /// Gives the installed version and whether the engine supports it (the versions listed in the engine's data file).
        /// </summary>
        public bool VerifyVersion(ref string version)
        {
            version = RbctApplication.InstalledVersion;
            if (version == "")
                return false;
            string path = Path.Combine(ThisExtension.GetREXEnvironment().GetCommonDataLocation(), REXRegionalSettings.FileName);
            if (!File.Exists(path))
                return false;
            XmlDocument document = new XmlDocument();
            document.Load(path);
            XmlElement cad = document.DocumentElement.SelectSingleNode("cad") as XmlElement;
            if (cad == null)
                return false;
            foreach (string supported in cad.GetAttribute("versions").Split(';'))
            {
                if (supported.Trim() == version)
                    return true;
            }
            return false;
        }

        public bool Connect()
        {
            return Connect("rbcr", "", "");
        }

        /// <summary>
        /// Connects to the running session or starts one; false when the user broke the connecting or the application does not start.
        /// </summary>
        public bool Connect(string type, string template, string version)
        {
            if (broken)
                return false;
            if (Connected)
                return true;
            try
            {
                session = new RbctApplication();
                sessionRoot = RbctApplication.SettingsFile;
            }
            catch (COMException)
            {
                session = null;
                return false;
            }
            return !broken;
        }

        public void BreakConnecting()
        {
            broken = true;
        }
    }

    public static class REXController
    {
        public static void SetParentCurrent(REXContext context, System.Windows.Forms.IWin32Window parent)
        {
            context.Control.Parent = parent;
        }

        public static void SetParentCurrent(REXContext context, IntPtr parent)
        {
            context.Control.Parent = parent == IntPtr.Zero ? null : new HWnd(parent);
        }

        /// <summary>
        /// Marks the context for a run through the module API: no user interface.
        /// </summary>
        public static void SetAPIRunContext(ref REXContext context)
        {
            context.Control.UserInterface = false;
        }
    }

    /// <summary>
    /// Shows the wait cursor until disposed.
    /// </summary>
    public class WaitCursor : IDisposable
    {
        private readonly System.Windows.Forms.Cursor previous;

        public WaitCursor()
        {
            previous = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        }

        public void Dispose()
        {
            System.Windows.Forms.Cursor.Current = previous;
        }
    }
}
