/*
 * Wraps two COM objects from the RBCTCOMSERVERLib server, a CAD application wrapper and an RCAD
 * reinforcement object, and exposes document, template and reinforcement-settings operations on
 * them. The constructor casts and stores both objects. Initialize caches the CAD application
 * object in cadApp, and most document methods treat a null cadApp as not connected and return
 * early, so Initialize must run first. Settings for a named document are read or written by making
 * that document's database the working one, using the RCAD job settings, and then revoking it.
 * UnInitialize releases all three COM references and leaves the instance unusable.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;

using RBCTCOMSERVERLib;

namespace REX.Common.RCad
{
    /// <summary>
    /// 
    /// </summary>
    public class RCadApp
    {
        #region Member variables
        /// <summary>
        /// Both references are set only by the constructor, and UnInitialize releases and clears
        /// them.
        /// </summary>
        RBCTCOMSERVERLib.RbctAutoCAD acad;
        RBCTCOMSERVERLib.RbctRcad rcad;
        /// <summary>
        /// Filled by Initialize from acad.AcadApplication; while it is null, the document methods
        /// return their empty or false result.
        /// </summary>
        object cadApp;
        #endregion

        /// <summary>
        /// 
        /// </summary>
        public RCadCommand RCadCmd = new RCadCommand();
        /// <summary>
        /// 
        /// </summary>
        public RCadWaitCommand RCadWaitCommnd = new RCadWaitCommand();

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ACad"></param>
        /// <param name="RCad"></param>
        public RCadApp(object ACad, object RCad)
        {
            // A null argument stays null, while an object that does not support the interface
            // throws InvalidCastException here.
            acad = (RBCTCOMSERVERLib.RbctAutoCAD)ACad;
            rcad = (RBCTCOMSERVERLib.RbctRcad)RCad;
        }

        /// <summary>
        /// 
        /// </summary>
        public void Initialize()
        {
            // Without acad, cadApp stays null and every method guarded by cadApp becomes a no-op.
            if (acad == null)
            {
                return;
            }

            cadApp = acad.AcadApplication;
        }

        /// <summary>
        /// 
        /// </summary>
        public void UnInitialize()
        {
            if (cadApp != null)
            {
                // Each reference is released only when it is a runtime-callable wrapper, then set
                // to null so a second UnInitialize call does nothing.
                if (System.Runtime.InteropServices.Marshal.IsComObject(cadApp)) System.Runtime.InteropServices.Marshal.ReleaseComObject(cadApp);
                cadApp = null;
            }
            if (acad != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(acad)) System.Runtime.InteropServices.Marshal.ReleaseComObject(acad);
                acad = null;
            }
            if (rcad != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(rcad)) System.Runtime.InteropServices.Marshal.ReleaseComObject(rcad);
                rcad = null;
            }
        }





        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public bool RunCmd()
        {
            // Hands the RCadCmd runner to RCAD; success means RunArexCmd returned exactly 1, and
            // any COM exception is reported as false.
            if (rcad == null)
            {
                return false;
            }

            try
            {
                return (rcad.RunArexCmd(RCadCmd) == 1);
            }
            catch (Exception)
            {

                return false;
            }
            
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public string GetRBCRTemplatesPath()
        {
            // Reads the PATHCFG entry, index 0, from the RCAD application settings.
            IRbctAppSet app = rcad.GetAppSet(ERbctAppplication.eRCADApp);
            return app.GetAppPath("PATHCFG", 0);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public List<string> GetProjectList()
        {
            // With All set to true, every open document name is listed and no document database is
            // touched, so the filters are not needed.
            return GetProjectList(true, null, null);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="All"></param>
        /// <param name="dataBase"></param>
        /// <param name="reinforcementCode"></param>
        /// <returns></returns>
        public List<string> GetProjectList(bool All, string dataBase, string reinforcementCode)
        {
            List<string> list = new List<string>();

            // An uninitialized instance yields an empty list, not null.
            if (cadApp == null)
            {
                return list;
            }

            RBCTCOMSERVERLib.IRbctService rbctService = rcad.GetRbctService();
            
            if (acad.Documents.Count > 0)
            {
                // The active document is remembered and reactivated after the loop, so the caller
                // finds the same document active as before.
                IRbctAcadDocument old = (IRbctAcadDocument)acad.ActiveDocument;
                
                foreach (IRbctAcadDocument doc in acad.Documents)
                {
                    if (All)
                    {
                        list.Add(doc.name);
                    }
                    else
                    {

                        string filepath;
                        // An unsaved document has an empty FullName, so its name is the identifier
                        // passed to the working-database service.
                        if (doc.FullName.Length == 0)
                        {
                            filepath = doc.name;
                        }
                        else
                        {
                            filepath = doc.FullName;
                        }

                        RBCTCOMSERVERLib.IRbctWorkingDatabaseService db = rbctService.GetWorkingDatabaseService();

                        // A result above 0 means the document's database became the working one;
                        // only then are job settings read and the working database revoked.
                        bool setWorkingDoc = (db.SetWorikingDatabaseFromDocumentName(filepath) > 0);

                        if (setWorkingDoc)
                        {
                            // Documents whose database is not an RBCR one are left out of the
                            // filtered list.
                            if (rcad.IsWorkingDbRbcr() > 0)
                            {
                                // An empty dataBase accepts every RBCR document; otherwise the bar
                                // database file and the reinforcement code must both match,
                                // ignoring case, so "Bars.DB" matches "bars.db".
                                if (!string.IsNullOrEmpty(dataBase))
                                {
                                    RBCTCOMSERVERLib.IRbcrJobSettings js = rcad.GetReinforcementJobSettings();
                                    if (js.Materials.BarDataBaseFile.ToLower() == dataBase.ToLower()
                                        && js.Norms.Reinforce.ToLower() == reinforcementCode.ToLower())
                                    {
                                        list.Add(doc.name);
                                    }
                                }
                                else
                                {
                                    list.Add(doc.name);
                                }
                            }
                            // The working database is revoked after each document, before the next
                            // one is set.
                            db.RevokeWorkingDatabase();
                        }

                    }
                }

                if (old != null)
                {
                    old.Activate();
                }
            }
            return list;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ProjectName"></param>
        /// <returns></returns>
        public bool SetProject(string ProjectName)
        {
            if (cadApp == null)
            {
                return false;
            }

            foreach (IRbctAcadDocument doc in acad.Documents)
            {
                // Names are compared exactly, case included; when a matching document's settings
                // cannot be read, the search goes on, so false means no matching document
                // answered.
                if(doc.name == ProjectName)
                {
                    doc.Activate();
                    if (CheckActiveDocumentDataBase())
                    {
                        return true;
                    }
                }
            }

            return false;
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public int Draw(List<string> list)
        {
            try
            {
                RBCTCOMSERVERLib.IRbctService rbctService = rcad.GetRbctService();
                RBCTCOMSERVERLib.IRbctDgService dgService = rbctService.GetDgService();

                RBCTCOMSERVERLib.IRbctComponentIdsArr ids = dgService.CreateRbctComponentIdsObject();

                foreach (string s in list)
                {
                    ids.Add(s);
                }

                // The list entries are passed as component ids, and the service's result is
                // returned as given; 0 is returned after an exception.
                int ret = dgService.GenerateReinfDrawings(ids);

                if (System.Runtime.InteropServices.Marshal.IsComObject(ids)) System.Runtime.InteropServices.Marshal.ReleaseComObject(ids);
                if (System.Runtime.InteropServices.Marshal.IsComObject(dgService)) System.Runtime.InteropServices.Marshal.ReleaseComObject(dgService);

                return ret;
            }
            catch (Exception e)
            {
                REXLogger.Log(REXLogger.Level.EXCEPTION, "Draw error!", e);
                return 0;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="FullPath"></param>
        /// <param name="Reinforce"></param>
        /// <param name="DataBase"></param>
        /// <returns></returns>
        public bool GetFileSettings(string FullPath, out string Reinforce, out string DataBase)
        {
            // Both outputs are set to empty first, so they are defined on every return, including
            // failures.
            Reinforce = "";
            DataBase = "";
            try
            {
                RBCTCOMSERVERLib.IRbctService rbctService = rcad.GetRbctService();
                RBCTCOMSERVERLib.IRbctReadDwgFileService reader = rbctService.GetReadDwgFileService();
                // The drawing is opened by its file path, not as an open document; the outputs
                // stay empty when it is not an RBCR drawing.
                bool opened = (reader.OpenDwgFile(FullPath) > 0);

                if (opened)
                {
                    if(rcad.IsWorkingDbRbcr() > 0)
                    {
                        RBCTCOMSERVERLib.IRbcrJobSettings js = rcad.GetReinforcementJobSettings();
                        Reinforce = js.Norms.Reinforce;
                        DataBase = js.Materials.BarDataBaseFile;

                    }

                    // The result is the success of closing the file; a failed open returns false
                    // with empty outputs.
                    return (reader.CloseDwgFile() > 0);
                }
            }
            catch (Exception e)
            {
                REXLogger.Log(REXLogger.Level.EXCEPTION, "GetFileSettings error!", e);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Busy
        /// </summary>
        public bool IsBusy
        {
            get
            {
                // The state is read by late binding: GetAcadState returns an object whose
                // IsQuiescent property is true when the application is idle, and busy is its
                // negation; any missing piece gives false.
                if (acad != null)
                {
                    if (acad.AcadApplication != null)
                    {
                        object o = acad.AcadApplication.GetType().InvokeMember(
                            "GetAcadState",
                            BindingFlags.InvokeMethod,
                            null,
                            acad.AcadApplication,
                            null);
                        if (o != null)
                        {
                            object o2 = o.GetType().InvokeMember("IsQuiescent", BindingFlags.GetProperty, null, o, null);

                            if ((o2 != null) && (o2 is bool))
                            {
                                return !((bool)o2);

                            }

                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="FullPath"></param>
        /// <param name="Reinforce"></param>
        /// <param name="DataBase"></param>
        /// <returns></returns>
        public bool SetFileSettings(string FullPath, string Reinforce, string DataBase)
        {
            try
            {
                RBCTCOMSERVERLib.IRbctService rbctService = rcad.GetRbctService();
                RBCTCOMSERVERLib.IRbctReadDwgFileService reader = rbctService.GetReadDwgFileService();
                bool opened = (reader.OpenDwgFile(FullPath) > 0);

                if (opened)
                {
                    if (rcad.IsWorkingDbRbcr() > 0)
                    {
                        RBCTCOMSERVERLib.IRbcrJobSettings js = rcad.GetReinforcementJobSettings();
                        // Only the bar database file is written, and the result is whether the
                        // drawing then closes successfully.
                        js.Materials.BarDataBaseFile = DataBase;

                    }

                    return (reader.CloseDwgFile() > 0);
                }
            }
            catch (Exception e)
            {
                REXLogger.Log(REXLogger.Level.EXCEPTION, "GetFileSettings error!", e);
                return false;
            }
            return false;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Reinforce"></param>
        /// <param name="DataBase"></param>
        /// <returns></returns>
        public bool GetDocumentSettings(string Name, out string Reinforce, out string DataBase)
        {
            
            Reinforce = "";
            DataBase = "";
            try
            {
                // A null acad or rcad surfaces as an exception, which is logged, and the method
                // returns false.
                RBCTCOMSERVERLib.IRbctAcadDocuments docs = acad.Documents;
                RBCTCOMSERVERLib.IRbctService rbctService = rcad.GetRbctService();

                // The document collection is indexed from 1 to Count inclusive.
                for (int i = 1; i <= docs.Count; i++)
                {
                    RBCTCOMSERVERLib.IRbctAcadDocument doc = docs[i];
                    // Names match ignoring case; the first matching document whose database
                    // becomes the working one ends the loop.
                    if (doc.name.ToLower() != Name.ToLower())
                    {
                        continue;
                    }
                    string filepath ;
                    if (doc.FullName.Length == 0)
                    {
                        filepath = doc.name;
                    }
                    else
                    {
                        filepath = doc.FullName;
                    }

                    RBCTCOMSERVERLib.IRbctWorkingDatabaseService db = rbctService.GetWorkingDatabaseService();
                    bool setWorkingDoc = (db.SetWorikingDatabaseFromDocumentName(filepath) > 0);
                    if (setWorkingDoc)
                    {
                        if (rcad.IsWorkingDbRbcr() > 0)
                        {
                            RBCTCOMSERVERLib.IRbcrJobSettings js = rcad.GetReinforcementJobSettings();
                            Reinforce = js.Norms.Reinforce;
                            DataBase = js.Materials.BarDataBaseFile;

                        }

                        // The result reflects only the revoke of the working database; the outputs
                        // stay empty for a non-RBCR document.
                        return (db.RevokeWorkingDatabase() > 0);
                    }
                }
            }
            catch (Exception e)
            {
                REXLogger.Log(REXLogger.Level.EXCEPTION, "GetDocumentSettings error!", e);
                return false;
            }
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Reinforce"></param>
        /// <param name="DataBase"></param>
        /// <returns></returns>
        public bool SetDocumentSettings(string Name, string Reinforce, string DataBase)
        {
            try
            {
                RBCTCOMSERVERLib.IRbctAcadDocuments docs = acad.Documents;
                RBCTCOMSERVERLib.IRbctService rbctService = rcad.GetRbctService();

                for (int i = 1; i <= docs.Count; i++)
                {
                    RBCTCOMSERVERLib.IRbctAcadDocument doc = docs[i];
                    // Documents are matched as in GetDocumentSettings, ignoring case, and the
                    // first one whose database can be made the working one is used.
                    if (doc.name.ToLower() != Name.ToLower())
                    {
                        continue;
                    }
                    string filepath;
                    if (doc.FullName.Length == 0)
                    {
                        filepath = doc.name;
                    }
                    else
                    {
                        filepath = doc.FullName;
                    }

                    RBCTCOMSERVERLib.IRbctWorkingDatabaseService db = rbctService.GetWorkingDatabaseService();
                    bool setWorkingDoc = (db.SetWorikingDatabaseFromDocumentName(filepath) > 0);
                    if (setWorkingDoc)
                    {
                        if (rcad.IsWorkingDbRbcr() > 0)
                        {
                            RBCTCOMSERVERLib.IRbcrJobSettings js = rcad.GetReinforcementJobSettings();
                            // Only the bar database file is changed, inside the working database
                            // of that document.
                            js.Materials.BarDataBaseFile = DataBase;

                        }

                        return (db.RevokeWorkingDatabase() > 0);
                    }
                }
            }
            catch (Exception e)
            {
                REXLogger.Log(REXLogger.Level.EXCEPTION, "GetDocumentSettings error!", e);
                return false;
            }
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public string GetBarDataBaseFile()
        {
            try
            {
                // Reads from whichever database RCAD currently uses for job settings; any failure,
                // including a null rcad, yields an empty string.
                RBCTCOMSERVERLib.IRbcrJobSettings js = rcad.GetReinforcementJobSettings();
                return js.Materials.BarDataBaseFile;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dbFile"></param>
        public void SetBarDataBaseFile(string dbFile)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public string GetNormReinforce()
        {
            try
            {
                RBCTCOMSERVERLib.IRbcrJobSettings js = rcad.GetReinforcementJobSettings();
                // Follows the same pattern as GetBarDataBaseFile, for the reinforcement code.
                return js.Norms.Reinforce;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public bool CheckActiveDocumentDataBase()
        {
            try
            {
                // Only whether this call throws matters; the settings themselves are not used, so
                // true means RCAD answered for the active document.
                RBCTCOMSERVERLib.IRbcrJobSettings js = rcad.GetReinforcementJobSettings();
            }
            catch (Exception e)
            {
                REXLogger.Log(REXLogger.Level.EXCEPTION, "Error connection to RCAD!", e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get active project
        /// </summary>
        /// <returns></returns>
        public string GetActiveProject()
        {
            // Tests acad rather than cadApp, so this works before Initialize.
            if (acad == null)
            {
                return "";
            }

            if (acad.Documents.Count > 0)
            {
                return ((IRbctAcadDocument)acad.ActiveDocument).name;
            }

            return "";
        }

        /// <summary>
        /// Set active project
        /// </summary>
        /// <param name="name"></param>
        public void SetActiveProject(string name)
        {
            if (cadApp == null)
            {
                return;
            }

            if (acad.Documents.Count > 0)
            {
                
                foreach (IRbctAcadDocument doc in acad.Documents)
                {
                    // Every matching document is activated in turn, so with duplicate names the
                    // last match stays active; the comparison is case-sensitive.
                    if (doc.name == name)
                    {
                        doc.Activate();
                    }
                }
            }
        }

        /// <summary>
        /// Zoom active project
        /// </summary>
        public void ZoomProject()
        {
            if (rcad == null)
            {
                return;
            }
            // Sent as a command string for RCAD to run; it zooms to the drawing extents.
            rcad.SendCommandToExecute("_zoom _e");

        }

        /// <summary>
        /// Regenall
        /// </summary>
        public void Regenall()
        {
            if (rcad == null)
            {
                return;
            }
            // Regenerates all viewports through the same command route.
            rcad.SendCommandToExecute("_regenall");
        }


        /// <summary>
        /// Brings the main window to the front
        /// </summary>
        public void ActivateMainWindow()
        {
            if (cadApp == null)
            {
                return;
            }

            try
            {
                // The window handle is read by late binding; it may be a 32-bit or a 64-bit integer.
                long iHWnd = Convert.ToInt64(acad.AcadApplication.GetType().InvokeMember(
                    "HWND",
                    BindingFlags.GetProperty,
                    null,
                    acad.AcadApplication,
                    null));
                // Any failure, from the late-bound HWND read to the Win32 call, is swallowed, so
                // no error reaches the caller.
                Win32.User32.SetForegroundWindow((IntPtr)iHWnd);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens active templates
        /// </summary>
        /// <param name="TemplatePath"></param>
        /// <returns></returns>
        public bool OpenTemplate(string TemplatePath)
        {
            string name;
            // Convenience overload that discards the new document's name.
            return OpenTemplate(TemplatePath, out name);
        }

        /// <summary>
        /// Open template
        /// </summary>
        /// <param name="TemplatePath"></param>
        /// <param name="Name"></param>
        /// <returns></returns>
        public bool OpenTemplate(string TemplatePath, out string Name)
        {
            Name = "";
            if (cadApp == null)
            {
                return false;
            }
            // Documents.Add creates a new document from the template; if it returns null, no
            // document was created and the method returns false.
            IRbctAcadDocument doc = acad.Documents.Add(TemplatePath);
            if (doc != null)
            {
                doc.Activate();
                doc.SetVariable("QPMODE", 0);
                // The returned name is the new document's name, usable with SetProject or
                // SetActiveProject.
                Name = doc.name;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Open template
        /// </summary>
        /// <param name="TemplatePath"></param>
        /// <param name="TempTemplatePath"></param>
        /// <param name="DataBase"></param>
        /// <param name="Name"></param>
        /// <returns></returns>
        public bool OpenTemplate(string TemplatePath, string TempTemplatePath, string DataBase, out string Name)
        {
            Name = "";

            try
            {
                // Any earlier temporary copy is deleted, because File.Copy without overwrite
                // throws when the target exists.
                if (File.Exists(TempTemplatePath))
                {
                    File.Delete(TempTemplatePath);
                }
            }
            catch
            {
                return false;
            }
            try
            {
                File.Copy(TemplatePath, TempTemplatePath);
            }
            catch
            {
                return false;
            }
            // Writes the bar database into the copy before the new document is created from it;
            // the result of this call is not checked.
            SetFileSettings(TempTemplatePath, "", DataBase);

            bool ret = OpenTemplate(TempTemplatePath, out Name);

            try
            {
                // The copy is removed once the document is open; a failed delete is ignored and
                // does not change the result.
                if (File.Exists(TempTemplatePath))
                {
                    File.Delete(TempTemplatePath);
                }
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Path"></param>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public string SaveActiveDocumentSafly(string Path, string FileName)
        {
            // The default target is Path joined with FileName, and it is used only for an unsaved
            // active document.
            string filePath = System.IO.Path.Combine(Path, FileName);

            if (cadApp == null)
            {
                return "";
            }

            // Without an open document, nothing is saved and an empty string is returned.
            if (acad.Documents.Count > 0)
            {
                IRbctAcadDocument doc = (IRbctAcadDocument)acad.ActiveDocument;
                if (doc.FullName != "")
                {
                    filePath = doc.FullName;
                }
                else
                {
                    // Example: with Plan.dwg and Plan1.dwg present, the loop tries Plan1.dwg, then
                    // Plan2.dwg, and stops at the first free name.
                    int i = 1;
                    while (System.IO.File.Exists(filePath))
                    {
                        filePath = System.IO.Path.Combine(Path, System.IO.Path.GetFileNameWithoutExtension(FileName) + (i).ToString() + System.IO.Path.GetExtension(FileName));
                        i++;
                    }
                }
            
                // Success is judged by the file existing after SaveAs, and the path actually used
                // is returned.
                doc.SaveAs(filePath, 36, Type.Missing);

                if (System.IO.File.Exists(filePath))
                {
                    return filePath;
                }
                return "";
            }
            return "";
        }

        /// <summary>
        /// 
        /// </summary>
        public void CloseActiveDoc()
        {
            try
            {
                if (cadApp == null)
                {
                    return;
                }

                if (acad.Documents.Count > 0)
                {
                    IRbctAcadDocument doc = (IRbctAcadDocument)acad.ActiveDocument;

                    // Any exception while closing is swallowed.
                    doc.Close(false, null);
                }
            }
            catch
            {

            }
        }



        /// <summary>
        /// Save active document if document is from DWT Template
        /// </summary>
        /// <param name="FullPath"></param>
        /// <param name="DeleteOld"></param>
        public bool SaveActiveDocument(string FullPath, bool DeleteOld)
        {
            if (cadApp == null)
            {
                return false;
            }

            if (acad.Documents.Count > 0)
            {
                // With DeleteOld, the old file is removed first, so the later existence test shows
                // whether this save wrote it.
                if (DeleteOld && File.Exists(FullPath))
                {
                    File.Delete(FullPath);
                }

                IRbctAcadDocument doc = (IRbctAcadDocument)acad.ActiveDocument;

                doc.SaveAs(FullPath, 36, Type.Missing);

                if (File.Exists(FullPath))
                {
                    return true;
                }

                return false;
            }
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public bool SetUnits()
        {
            return true;
        }
    }





}
