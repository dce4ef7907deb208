// Stands in for the CAD detailing application's drawing side (RBCTCOMSERVERLib: RbctAutoCAD, its documents).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace RBCTCOMSERVERLib
{
    public interface IRbctAutoCAD
    {
        /// <summary>The application object (late-bound: GetAcadState().IsQuiescent).</summary>
        object AcadApplication { get; }
        IRbctAcadDocuments Documents { get; }
        object ActiveDocument { get; }
    }

    public interface RbctAutoCAD : IRbctAutoCAD
    {
    }

    public interface IRbctAcadDocuments : IEnumerable
    {
        int Count { get; }
        /// <summary>The document at the 1-based index.</summary>
        IRbctAcadDocument this[int index] { get; }
        /// <summary>Opens a new document made from the template file.</summary>
        IRbctAcadDocument Add(string TemplateName);
    }

    public interface IRbctAcadDocument
    {
        string name { get; }
        string FullName { get; }
        void Activate();
        void SetVariable(string Name, object Value);
        void SaveAs(string FullFileName, object SaveAsType, object SecurityParams);
        void Close(object SaveChanges, object FileName);
    }

    /// <summary>
    /// The drawing side of a session.
    /// </summary>
    public class RbctAutoCADClass : RbctAutoCAD
    {
        readonly RbctApplication session;

        internal RbctAutoCADClass(RbctApplication session)
        {
            this.session = session;
        }

        public object AcadApplication
        {
            get { return session.Application; }
        }

        public IRbctAcadDocuments Documents
        {
            get { return session.Documents; }
        }

        public object ActiveDocument
        {
            get { return session.ActiveDocument; }
        }
    }

    /// <summary>
    /// The open documents of a session.
    /// </summary>
    public class RbctAcadDocuments : IRbctAcadDocuments
    {
        readonly RbctApplication session;

        internal RbctAcadDocuments(RbctApplication session)
        {
            this.session = session;
        }

        public int Count
        {
            get { return session.DocumentList.Count; }
        }

        public IRbctAcadDocument this[int index]
        {
            get { return session.DocumentList[index - 1]; }
        }

        public IRbctAcadDocument Add(string TemplateName)
        {
            RbctDatabase template = RbctDatabase.Load(TemplateName);
            RbctAcadDocument doc = new RbctAcadDocument(session, session.NextDrawingName(), template.Copy());
            session.DocumentList.Add(doc);
            session.ActiveDocument = doc;
            return doc;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<RbctAcadDocument>(session.DocumentList).GetEnumerator();
        }
    }

    /// <summary>
    /// One open document.
    /// </summary>
    public class RbctAcadDocument : IRbctAcadDocument
    {
        readonly RbctApplication session;

        internal RbctAcadDocument(RbctApplication session, string name, RbctDatabase database)
        {
            this.session = session;
            this.name = name;
            FullName = "";
            Database = database;
        }

        /// <summary>The document's name (its file name once saved).</summary>
        public string name { get; private set; }

        /// <summary>The full path of the document's file, "" while it was never saved.</summary>
        public string FullName { get; private set; }

        /// <summary>What the document holds.</summary>
        public RbctDatabase Database { get; private set; }

        public void Activate()
        {
            if (!session.DocumentList.Contains(this))
            {
                throw new InvalidOperationException("The document is closed.");
            }
            session.ActiveDocument = this;
        }

        /// <summary>
        /// Any name is accepted here and the value is kept as invariant-culture text, unlike
        /// AutoCAD's document SetVariable, which fails for a name that is not a system variable or
        /// a value of the wrong type.
        /// </summary>
        public void SetVariable(string Name, object Value)
        {
            Database.Variables[Name] = Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
            Database.Modified = true;
        }

        /// <summary>
        /// SaveAsType and SecurityParams are ignored and the file is always written in this stub's
        /// plain-text drawing format, unlike AutoCAD's document SaveAs, which picks the saved file
        /// format from SaveAsType.
        /// </summary>
        public void SaveAs(string FullFileName, object SaveAsType, object SecurityParams)
        {
            string path = Path.GetFullPath(FullFileName);
            Database.Save(path);
            Named(path);
        }

        /// <summary>Makes the document the one of this file (saved there, or opened from it).</summary>
        internal void Named(string path)
        {
            FullName = path;
            name = Path.GetFileName(path);
        }

        public void Close(object SaveChanges, object FileName)
        {
            if (SaveChanges is bool && (bool)SaveChanges)
            {
                SaveAs(FileName as string ?? FullName, null, null);
            }
            session.DocumentList.Remove(this);
            if (session.WorkingDatabase == Database)
            {
                session.WorkingDatabase = null;
            }
            if (session.ActiveDocument == this)
            {
                session.ActiveDocument = session.DocumentList.Count > 0 ? session.DocumentList[session.DocumentList.Count - 1] : null;
            }
        }
    }
}
