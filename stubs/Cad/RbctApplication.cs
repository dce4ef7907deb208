// Stands in for the CAD detailing application (RBCTCOMSERVERLib): the running application session.
//
// How it is created: `new RBCTCOMSERVERLib.RbctApplication()` starts one session of the CAD application
// (throws a COMException, as a COM server that is not registered would, when it is not installed).
// The session's `AutoCAD` object (RbctAutoCAD: application object, documents, active document) and
// `RCad` object (RbctRcad: job settings, services, templates folder, command callback, commands) are
// the two objects that RCadApp takes.
// Installation: the CAD application counts as installed when the settings file <root>/Cad/cad.ini
// exists (<root> is the engine root, REXEnvironment.EngineRoot). Its lines are `key=value`:
//   version=<installed version>      (RbctApplication.InstalledVersion; "" when the line is missing)
//   templates=<templates folder>     (absolute, or relative to <root>/Cad/; default <root>/Cad/Templates/)
//   open=<drawing file>[;<file>...]  drawings open as documents when the session starts (each absolute, or
//                                    relative to <root>/Cad/); the last one is the active document
// Drawing and template files are plain text in the format described in RbctDatabase.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.REX.Framework;

namespace RBCTCOMSERVERLib
{
    /// <summary>
    /// One running session of the CAD application: its documents, the working database and the
    /// commands in progress.
    /// </summary>
    public partial class RbctApplication
    {
        readonly List<RbctAcadDocument> documents = new List<RbctAcadDocument>();
        int drawingCounter;
        int runningCommands;

        /// <summary>
        /// Starts a session of the installed CAD application.
        /// </summary>
        public RbctApplication()
        {
            if (!Installed)
            {
                throw new COMException("The CAD detailing application is not installed.");
            }
            TemplatesFolder = ReadTemplatesFolder();
            Application = new RbctAcadApplication(this);
            Documents = new RbctAcadDocuments(this);
            AutoCAD = new RbctAutoCADClass(this);
            RCad = new RbctRcadClass(this);
            foreach (string file in ReadSetting("open").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string path = Path.GetFullPath(Path.Combine(SettingsFolder, file.Trim()));
                ((RbctAcadDocument)Documents.Add(path)).Named(path);
            }
        }

        /// <summary>The folder of the settings file, &lt;root&gt;/Cad/.</summary>
        public static string SettingsFolder
        {
            get { return Path.Combine(REXEnvironment.EngineRoot, "Cad"); }
        }

        /// <summary>The settings file, &lt;root&gt;/Cad/cad.ini.</summary>
        public static string SettingsFile
        {
            get { return Path.Combine(SettingsFolder, "cad.ini"); }
        }

        /// <summary>True when the CAD application is installed (its settings file exists).</summary>
        public static bool Installed
        {
            get { return File.Exists(SettingsFile); }
        }

        /// <summary>The installed version from the settings file, "" when not installed or not given.</summary>
        public static string InstalledVersion
        {
            get { return ReadSetting("version"); }
        }

        /// <summary>The application object with the state of the CAD application.</summary>
        public RbctAcadApplication Application { get; private set; }

        /// <summary>The drawing side of the session.</summary>
        public RbctAutoCADClass AutoCAD { get; private set; }

        /// <summary>The reinforcement side of the session.</summary>
        public RbctRcadClass RCad { get; private set; }

        /// <summary>The open documents.</summary>
        public RbctAcadDocuments Documents { get; private set; }

        /// <summary>The folder of the application's templates.</summary>
        public string TemplatesFolder { get; private set; }

        /// <summary>The document in front, null when none is open.</summary>
        public RbctAcadDocument ActiveDocument { get; internal set; }

        /// <summary>A database made the working one (by document name or read from a file), or null.</summary>
        internal RbctDatabase WorkingDatabase { get; set; }

        /// <summary>The file the working database was read from when it was opened by the file reader.</summary>
        internal string WorkingFile { get; set; }

        /// <summary>The database that settings and commands act on: the working one, else the active document's.</summary>
        internal RbctDatabase CurrentDatabase
        {
            get
            {
                if (WorkingDatabase != null)
                {
                    return WorkingDatabase;
                }
                return ActiveDocument == null ? null : ActiveDocument.Database;
            }
        }

        /// <summary>True while no command is running.</summary>
        public bool IsQuiescent
        {
            get { return runningCommands == 0; }
        }

        internal List<RbctAcadDocument> DocumentList
        {
            get { return documents; }
        }

        internal string NextDrawingName()
        {
            drawingCounter++;
            return "Drawing" + drawingCounter + ".dwg";
        }

        internal void BeginCommand()
        {
            runningCommands++;
        }

        internal void EndCommand()
        {
            runningCommands--;
        }

        static string ReadTemplatesFolder()
        {
            string folder = ReadSetting("templates");
            if (folder == "")
            {
                folder = "Templates";
            }
            return Path.GetFullPath(Path.Combine(SettingsFolder, folder));
        }

        static string ReadSetting(string key)
        {
            if (!File.Exists(SettingsFile))
            {
                return "";
            }
            foreach (string line in File.ReadAllLines(SettingsFile))
            {
                int equal = line.IndexOf('=');
                if (equal > 0 && line.Substring(0, equal).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(equal + 1).Trim();
                }
            }
            return "";
        }
    }

    /// <summary>
    /// The application object reached late-bound through AcadApplication.
    /// </summary>
    public class RbctAcadApplication
    {
        readonly RbctApplication session;

        internal RbctAcadApplication(RbctApplication session)
        {
            this.session = session;
        }

        /// <summary>The current state of the application.</summary>
        public RbctAcadState GetAcadState()
        {
            return new RbctAcadState(session.IsQuiescent);
        }
    }

    /// <summary>
    /// State of the application when it was asked.
    /// </summary>
    public class RbctAcadState
    {
        internal RbctAcadState(bool quiescent)
        {
            IsQuiescent = quiescent;
        }

        /// <summary>True when no command was running.</summary>
        public bool IsQuiescent { get; private set; }
    }
}
