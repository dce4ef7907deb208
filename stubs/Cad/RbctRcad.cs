// Stands in for the CAD detailing application's reinforcement side (RBCTCOMSERVERLib: RbctRcad, job settings, services, commands).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace RBCTCOMSERVERLib
{
    public enum ERbctAppplication
    {
        eRCADApp
    }

    public interface IRbctRcad
    {
        /// <summary>Runs a command object: calls back its CmdWillStart, RunCmd and CmdEnded
        /// (CmdFailed when RunCmd throws, CmdCancelled when another command is running); 1 when it ran.</summary>
        int RunArexCmd(object Command);
        IRbctAppSet GetAppSet(ERbctAppplication App);
        IRbctService GetRbctService();
        /// <summary>1 when the working database (else the active document) is a reinforcement drawing.</summary>
        int IsWorkingDbRbcr();
        IRbcrJobSettings GetReinforcementJobSettings();
        void SendCommandToExecute(string Command);
    }

    public interface RbctRcad : IRbctRcad
    {
    }

    public interface IRbctAppSet
    {
        /// <summary>A folder of the application; "PATHCFG" is the templates folder.</summary>
        string GetAppPath(string Name, int Index);
    }

    public interface IRbctService
    {
        IRbctWorkingDatabaseService GetWorkingDatabaseService();
        IRbctDgService GetDgService();
        IRbctReadDwgFileService GetReadDwgFileService();
    }

    public interface IRbctWorkingDatabaseService
    {
        /// <summary>Makes the open document with this file path (or, unsaved, this name) the working database; 1 when found.</summary>
        int SetWorikingDatabaseFromDocumentName(string Name);
        /// <summary>Ends the working database; 1 when there was one.</summary>
        int RevokeWorkingDatabase();
    }

    public interface IRbctReadDwgFileService
    {
        /// <summary>Reads a drawing file, without opening a document, as the working database; 1 when read.</summary>
        int OpenDwgFile(string FullPath);
        /// <summary>Writes back what changed and ends the working database; 1 when a file was open.</summary>
        int CloseDwgFile();
    }

    public interface IRbctDgService
    {
        IRbctComponentIdsArr CreateRbctComponentIdsObject();
        /// <summary>Arranges the active document's components with the given labels, in their order,
        /// side by side; returns how many components it arranged.</summary>
        int GenerateReinfDrawings(IRbctComponentIdsArr Ids);
    }

    public interface IRbctComponentIdsArr
    {
        void Add(string Id);
        int Count { get; }
        string this[int index] { get; }
    }

    public interface IRbcrJobSettings
    {
        IRbcrMaterials Materials { get; }
        IRbcrNorms Norms { get; }
    }

    public interface IRbcrMaterials
    {
        string BarDataBaseFile { get; set; }
    }

    public interface IRbcrNorms
    {
        string Reinforce { get; }
    }

    /// <summary>
    /// The reinforcement side of a session.
    /// </summary>
    public class RbctRcadClass : RbctRcad, IRbctAppSet, IRbctService, IRbctWorkingDatabaseService, IRbctReadDwgFileService, IRbctDgService
    {
        /// <summary>Gap between components the drawing generator places side by side.</summary>
        public const double ComponentGap = 100;

        readonly RbctApplication session;

        internal RbctRcadClass(RbctApplication session)
        {
            this.session = session;
        }

        public int RunArexCmd(object Command)
        {
            if (!session.IsQuiescent)
            {
                Call(Command, "CmdCancelled");
                return 0;
            }
            session.BeginCommand();
            try
            {
                Call(Command, "CmdWillStart");
                try
                {
                    Call(Command, "RunCmd");
                }
                catch (TargetInvocationException)
                {
                    Call(Command, "CmdFailed");
                    return 0;
                }
            }
            finally
            {
                session.EndCommand();
            }
            Call(Command, "CmdEnded");
            return 1;
        }

        static void Call(object command, string method)
        {
            command.GetType().InvokeMember(method, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, command, null);
        }

        public IRbctAppSet GetAppSet(ERbctAppplication App)
        {
            return this;
        }

        public string GetAppPath(string Name, int Index)
        {
            return Name == "PATHCFG" ? session.TemplatesFolder : "";
        }

        public IRbctService GetRbctService()
        {
            return this;
        }

        public int IsWorkingDbRbcr()
        {
            RbctDatabase db = session.CurrentDatabase;
            return db != null && db.IsRbcr ? 1 : 0;
        }

        public IRbcrJobSettings GetReinforcementJobSettings()
        {
            RbctDatabase db = session.CurrentDatabase;
            if (db == null || !db.IsRbcr)
            {
                throw new COMException("No reinforcement drawing is open.");
            }
            return new RbcrJobSettings(db);
        }

        public void SendCommandToExecute(string Command)
        {
            RbctAcadDocument doc = session.ActiveDocument;
            if (doc == null)
            {
                return;
            }
            session.BeginCommand();
            try
            {
                string command = Command.Trim().ToLowerInvariant();
                if (command == "_zoom _e")
                {
                    ZoomExtents(doc.Database);
                }
                else if (command == "_regenall")
                {
                    Show(doc);
                }
            }
            finally
            {
                session.EndCommand();
            }
        }

        /// <summary>Regenerating shows the drawing, in place of the application's screen, on standard output.</summary>
        static void Show(RbctAcadDocument doc)
        {
            RbctDatabase db = doc.Database;
            Console.WriteLine("CAD drawing " + doc.name + (db.IsRbcr ? ": " + db.Reinforce + " / " + db.BarDataBaseFile : ""));
            foreach (RbctComponent c in db.Components)
            {
                Console.WriteLine("  " + c.Label);
                foreach (string line in c.Lines)
                {
                    Console.WriteLine("    " + line);
                }
            }
        }

        static void ZoomExtents(RbctDatabase db)
        {
            if (db.Components.Count == 0)
            {
                return;
            }
            double x0 = double.MaxValue, y0 = double.MaxValue, x1 = double.MinValue, y1 = double.MinValue;
            foreach (RbctComponent c in db.Components)
            {
                x0 = Math.Min(x0, c.X);
                y0 = Math.Min(y0, c.Y);
                x1 = Math.Max(x1, c.X + c.Width);
                y1 = Math.Max(y1, c.Y + c.Height);
            }
            db.ViewExtents = new double[] { x0, y0, x1, y1 };
            db.Modified = true;
        }

        IRbctWorkingDatabaseService IRbctService.GetWorkingDatabaseService()
        {
            return this;
        }

        IRbctDgService IRbctService.GetDgService()
        {
            return this;
        }

        IRbctReadDwgFileService IRbctService.GetReadDwgFileService()
        {
            return this;
        }

        public int SetWorikingDatabaseFromDocumentName(string Name)
        {
            if (session.WorkingDatabase != null)
            {
                return 0;
            }
            foreach (RbctAcadDocument doc in session.DocumentList)
            {
                bool match = doc.FullName.Length == 0
                    ? string.Equals(doc.name, Name, StringComparison.OrdinalIgnoreCase)
                    : string.Equals(Path.GetFullPath(doc.FullName), Path.GetFullPath(Name), StringComparison.OrdinalIgnoreCase);
                if (match)
                {
                    session.WorkingDatabase = doc.Database;
                    session.WorkingFile = null;
                    return 1;
                }
            }
            return 0;
        }

        public int RevokeWorkingDatabase()
        {
            if (session.WorkingDatabase == null)
            {
                return 0;
            }
            session.WorkingDatabase = null;
            session.WorkingFile = null;
            return 1;
        }

        public int OpenDwgFile(string FullPath)
        {
            if (session.WorkingDatabase != null || !File.Exists(FullPath))
            {
                return 0;
            }
            try
            {
                session.WorkingDatabase = RbctDatabase.Load(FullPath);
            }
            catch (InvalidDataException)
            {
                return 0;
            }
            session.WorkingFile = FullPath;
            return 1;
        }

        public int CloseDwgFile()
        {
            if (session.WorkingFile == null)
            {
                return 0;
            }
            if (session.WorkingDatabase.Modified)
            {
                session.WorkingDatabase.Save(session.WorkingFile);
            }
            session.WorkingDatabase = null;
            session.WorkingFile = null;
            return 1;
        }

        public IRbctComponentIdsArr CreateRbctComponentIdsObject()
        {
            return new RbctComponentIdsArr();
        }

        public int GenerateReinfDrawings(IRbctComponentIdsArr Ids)
        {
            RbctAcadDocument doc = session.ActiveDocument;
            if (doc == null)
            {
                return 0;
            }
            int arranged = 0;
            double x = 0;
            for (int i = 0; i < Ids.Count; i++)
            {
                foreach (RbctComponent c in doc.Database.Components)
                {
                    if (c.Label == Ids[i])
                    {
                        c.X = x;
                        c.Y = 0;
                        x += c.Width + ComponentGap;
                        arranged++;
                    }
                }
            }
            if (arranged > 0)
            {
                doc.Database.Modified = true;
            }
            return arranged;
        }
    }

    /// <summary>
    /// Labels of the components to arrange.
    /// </summary>
    public class RbctComponentIdsArr : IRbctComponentIdsArr
    {
        readonly List<string> ids = new List<string>();

        public void Add(string Id)
        {
            ids.Add(Id);
        }

        public int Count
        {
            get { return ids.Count; }
        }

        public string this[int index]
        {
            get { return ids[index]; }
        }
    }

    /// <summary>
    /// Job settings of one drawing.
    /// </summary>
    public class RbcrJobSettings : IRbcrJobSettings, IRbcrMaterials, IRbcrNorms
    {
        readonly RbctDatabase db;

        internal RbcrJobSettings(RbctDatabase db)
        {
            this.db = db;
        }

        public IRbcrMaterials Materials
        {
            get { return this; }
        }

        public IRbcrNorms Norms
        {
            get { return this; }
        }

        public string BarDataBaseFile
        {
            get { return db.BarDataBaseFile; }
            set
            {
                db.BarDataBaseFile = value;
                db.Modified = true;
            }
        }

        public string Reinforce
        {
            get { return db.Reinforce; }
        }
    }
}
