/*
 * Drives the CAD session wrapper through a scripted engine. Each test builds a Cad fixture, which
 * writes a configuration file and three templates under a fresh engine root and then starts the
 * session. It then opens templates as documents and checks what the wrapper reports about the
 * active document, its job settings and the files it saves. The last tests cover the command
 * objects: the order of status events, a busy flag during a run, nested and failing runs, and a
 * wait command that returns only once its command has been ended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RBCTCOMSERVERLib;
using REX.Common.RCad;
using Xunit;

public class LibraryRCadTests
{
    /// <summary>
    /// Every template begins with this line. The save test checks that a document written to disk
    /// still begins with it once carriage returns are removed.
    /// </summary>
    const string Header = "RBCT DRAWING 1\n";

    /// <summary>A CAD session on a fresh engine root, with templates of two codes and a plain one.</summary>
    sealed class Cad : IDisposable
    {
        /// <summary>
        /// Each fixture gets its own engine root, so tests never see each other's files; the engine
        /// is disposed with the fixture.
        /// </summary>
        public readonly LibraryTempEngine Engine = new LibraryTempEngine();
        public readonly RbctApplication Session;
        public readonly RCadApp App;

        /// <summary>
        /// The configuration and templates are written before the session is created and Initialize
        /// is called. The relative templates entry is expected to resolve to Cad/Templates under
        /// the engine root, as the first test asserts. The ec2 and aci templates carry a [job]
        /// section with a code and a bar database; plain.dwt has none, which keeps it out of the
        /// filtered project lists.
        /// </summary>
        public Cad()
        {
            Engine.Write("Cad/cad.ini", "version=2010\ntemplates=Templates\n");
            Engine.Write("Cad/Templates/ec2.dwt", Header + "[job]\nreinforce=EC2\nbardatabase=BS\n");
            Engine.Write("Cad/Templates/aci.dwt", Header + "[job]\nreinforce=ACI318\nbardatabase=ASTM\n");
            Engine.Write("Cad/Templates/plain.dwt", Header + "[variables]\nLUNITS=2\n");
            Session = new RbctApplication();
            App = new RCadApp(Session.AutoCAD, Session.RCad);
            App.Initialize();
        }

        public string Template(string name)
        {
            // Resolves a template name against the folder the wrapper reports, so tests do not
            // depend on the engine root's layout.
            return Path.Combine(App.GetRBCRTemplatesPath(), name);
        }

        /// <summary>
        /// Opens a template as a new document and returns the name the wrapper gives it. A failed
        /// open fails the test here instead of passing an unset name on.
        /// </summary>
        public string Open(string template)
        {
            string name;
            Assert.True(App.OpenTemplate(Template(template), out name));
            return name;
        }

        public void Dispose()
        {
            Engine.Dispose();
        }
    }

    [Fact]
    public void DocumentsAndTheirJobSettings()
    {
        using (Cad cad = new Cad())
        {
            Assert.Equal(Path.Combine(cad.Engine.Root, "Cad", "Templates"), cad.App.GetRBCRTemplatesPath());
            // With no document open, the queries return empty strings and false rather than
            // throwing.
            Assert.Equal("", cad.App.GetActiveProject());
            Assert.False(cad.App.CheckActiveDocumentDataBase());
            Assert.Equal("", cad.App.GetNormReinforce());

            // The document opened last becomes the active one, so aci is active after these two
            // calls and its bar database, ASTM, is reported.
            string ec2 = cad.Open("ec2.dwt");
            string aci = cad.Open("aci.dwt");
            Assert.Equal(aci, cad.App.GetActiveProject());
            Assert.Equal("ASTM", cad.App.GetBarDataBaseFile());

            // SetProject switches the active document by name, and the norm then follows ec2. A
            // name that no open document has returns false.
            Assert.True(cad.App.SetProject(ec2));
            Assert.Equal("EC2", cad.App.GetNormReinforce());
            Assert.False(cad.App.SetProject("missing.dwg"));

            string code, db;
            // The name lookup ignores case: the upper-cased name still finds the aci document.
            Assert.True(cad.App.GetDocumentSettings(aci.ToUpper(), out code, out db));
            Assert.Equal("ACI318", code);
            Assert.Equal("ASTM", db);
            // The code argument is expected to have no effect. After switching back to aci, the
            // database reads ASTM-2 while the code stays ACI318.
            Assert.True(cad.App.SetDocumentSettings(aci, "ignored", "ASTM-2"));
            // ec2 is active since the SetProject call above, so aci is made active again before
            // its values are read back.
            cad.App.SetActiveProject(aci);
            Assert.Equal("ASTM-2", cad.App.GetBarDataBaseFile());
            Assert.Equal("ACI318", cad.App.GetNormReinforce());
            Assert.False(cad.App.GetDocumentSettings("missing.dwg", out code, out db));
            Assert.False(cad.App.IsBusy);

            // Closing the active document hands activity back to the document opened before it:
            // closing aci leaves ec2 active, and closing ec2 leaves an empty name.
            cad.App.CloseActiveDoc();
            Assert.Equal(ec2, cad.App.GetActiveProject());
            cad.App.CloseActiveDoc();
            Assert.Equal("", cad.App.GetActiveProject());
        }
    }

    [Fact]
    public void ProjectListsFilteredByBarDatabaseAndCode()
    {
        using (Cad cad = new Cad())
        {
            string ec2 = cad.Open("ec2.dwt");
            string aci = cad.Open("aci.dwt");
            string plain = cad.Open("plain.dwt");
            // aci is made active so the test can later show that listing projects leaves the
            // active document as it was.
            cad.App.SetActiveProject(aci);

            // Without arguments, every open document is listed in opening order. The overload with
            // false and two nulls drops plain.dwt, which has no job settings.
            Assert.Equal(new List<string> { ec2, aci, plain }, cad.App.GetProjectList());
            Assert.Equal(new List<string> { ec2, aci }, cad.App.GetProjectList(false, null, null));
            // Both filters compare ignoring case: "bs" and "ec2" match ec2.dwt's BS and EC2. No
            // document has both BS and ACI318, so that pair gives an empty list.
            Assert.Equal(new List<string> { ec2 }, cad.App.GetProjectList(false, "bs", "ec2"));
            Assert.Empty(cad.App.GetProjectList(false, "BS", "ACI318"));
            Assert.Equal(aci, cad.App.GetActiveProject());
            // The plain document is refused as a project, matching the filtered lists that leave
            // it out.
            Assert.False(cad.App.SetProject(plain));
        }
    }

    [Fact]
    public void FileSettingsAndTemplateOpenedThroughTemporaryCopy()
    {
        using (Cad cad = new Cad())
        {
            string code, db;
            // GetFileSettings reads a file's code and bar database from disk without opening it. A
            // path with no file behind it returns false.
            Assert.True(cad.App.GetFileSettings(cad.Template("ec2.dwt"), out code, out db));
            Assert.Equal("EC2", code);
            Assert.Equal("BS", db);
            Assert.False(cad.App.GetFileSettings(cad.Template("missing.dwt"), out code, out db));

            string temp = Path.Combine(cad.Engine.Root, "temp.dwt");
            string name;
            // This overload opens the template through the given temporary copy, with DIN as the
            // bar database. The new document becomes active and reports DIN, the copy is gone
            // afterwards, and the template on disk still holds BS.
            Assert.True(cad.App.OpenTemplate(cad.Template("ec2.dwt"), temp, "DIN", out name));
            Assert.Equal(name, cad.App.GetActiveProject());
            Assert.Equal("DIN", cad.App.GetBarDataBaseFile());
            Assert.False(File.Exists(temp));
            Assert.True(cad.App.GetFileSettings(cad.Template("ec2.dwt"), out code, out db));
            Assert.Equal("BS", db);

            // SetFileSettings writes into the file itself. With an empty code the database is
            // still changed, as the read-back below shows.
            Assert.True(cad.App.SetFileSettings(cad.Template("aci.dwt"), "", "ASTM-3"));
            Assert.True(cad.App.GetFileSettings(cad.Template("aci.dwt"), out code, out db));
            Assert.Equal("ASTM-3", db);
        }
    }

    [Fact]
    public void SavesUnderFreeNumberedName()
    {
        using (Cad cad = new Cad())
        {
            string folder = Path.Combine(cad.Engine.Root, "User");
            // plan.dwg is already taken, so a safe save has to pick another name. With no document
            // open, the call returns an empty string.
            cad.Engine.Write("User/plan.dwg", "taken");
            Assert.Equal("", cad.App.SaveActiveDocumentSafly(folder, "plan.dwg"));

            cad.Open("ec2.dwt");
            // The first free numbered name is plan1.dwg. The active project then reports only the
            // file name, not the full path.
            string saved = cad.App.SaveActiveDocumentSafly(folder, "plan.dwg");
            Assert.Equal(Path.Combine(folder, "plan1.dwg"), saved);
            Assert.Equal("plan1.dwg", cad.App.GetActiveProject());
            // A document that has already been saved keeps its path: saving it again under another
            // name returns the same file.
            Assert.Equal(saved, cad.App.SaveActiveDocumentSafly(folder, "other.dwg"));

            string code, db;
            // The saved file keeps the template's job settings and also contains QPMODE=0.
            Assert.True(cad.App.GetFileSettings(saved, out code, out db));
            Assert.Equal("EC2", code);
            Assert.Contains("QPMODE=0", File.ReadAllText(saved));

            cad.Open("aci.dwt");
            // Numbering skips names already in use: plan1.dwg now exists, so the second document
            // gets plan2.dwg.
            Assert.Equal(Path.Combine(folder, "plan2.dwg"), cad.App.SaveActiveDocumentSafly(folder, "plan.dwg"));
            string fixedPath = Path.Combine(folder, "fixed.dwg");
            cad.Engine.Write("User/fixed.dwg", "old");
            // Passing true writes over the existing fixed.dwg; its old content is replaced by a
            // drawing that starts with Header.
            Assert.True(cad.App.SaveActiveDocument(fixedPath, true));
            Assert.StartsWith(Header, File.ReadAllText(fixedPath).Replace("\r", ""));
        }
    }

    [Fact]
    public void CommandCallbacksReachTheCommandObject()
    {
        using (Cad cad = new Cad())
        {
            List<string> seen = new List<string>();
            bool busyInside = false;
            // The event arguments arrive by ref. Each status change is recorded by the name of its
            // result.
            cad.App.RCadCmd.StatusChanged += (object s, ref RCadCommandEventArgs e) => seen.Add(e.Result.ToString());
            // Started runs while the command is in progress. It records IsBusy and starts a second
            // command through the session; that command is expected to report Cancelled while
            // RunArexCmd still returns 0.
            cad.App.RCadCmd.Started += (object s, ref RCadCommandEventArgs e) =>
            {
                seen.Add("Run");
                busyInside = cad.App.IsBusy;
                RCadCommand nested = new RCadCommand();
                nested.StatusChanged += (object n, ref RCadCommandEventArgs ne) => seen.Add("nested " + ne.Result);
                Assert.Equal(0, cad.Session.RCad.RunArexCmd(nested));
            };

            Assert.True(cad.App.RunCmd());
            // The expected order is WillStart before Started, the nested command's Cancelled
            // inside the run, and Ended last. IsBusy is true only during the run.
            Assert.Equal(new[] { "WillStart", "Run", "nested Cancelled", "Ended" }, seen);
            Assert.True(busyInside);
            Assert.False(cad.App.IsBusy);

            RCadCommand failing = new RCadCommand();
            List<RCadCommandEventArgs.CmdResult> results = new List<RCadCommandEventArgs.CmdResult>();
            // An exception thrown from Started is expected not to escape RunArexCmd: the call
            // returns 0 and the command reports WillStart and then Failed.
            failing.Started += (object s, ref RCadCommandEventArgs e) => { throw new InvalidOperationException(); };
            failing.StatusChanged += (object s, ref RCadCommandEventArgs e) => results.Add(e.Result);
            Assert.Equal(0, cad.Session.RCad.RunArexCmd(failing));
            Assert.Equal(new List<RCadCommandEventArgs.CmdResult> { RCadCommandEventArgs.CmdResult.WillStart, RCadCommandEventArgs.CmdResult.Failed }, results);
            // A wrapper built without application objects refuses to run a command.
            Assert.False(new RCadApp(null, null).RunCmd());
        }
    }

    [Fact]
    public void WaitCommandWaitsUntilTheCadEndsIt()
    {
        using (Cad cad = new Cad())
        {
            RCadWaitCommand wait = cad.App.RCadWaitCommnd;
            int runs = 0;
            wait.Started += (object s, ref RCadCommandEventArgs e) => runs++;
            // A Windows Forms timer ticks only through the thread's message loop, so this tick can
            // fire only while WaitForEndCommand keeps messages flowing. The handler stops the
            // timer first, so it runs the wait command just once.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 10;
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                cad.Session.RCad.RunArexCmd(wait);
            };
            timer.Start();

            wait.WaitForEndCommand();

            // Started is expected to have fired twice by the time the wait returns, one of those
            // times from the timer's run.
            Assert.Equal(2, runs);
            timer.Dispose();
        }
    }

    /// <summary>
    /// Waits for the command the way the caller does; a stuck wait is ended after a few seconds and counts as a failure.
    /// </summary>
    static bool EndsByItself(RCadWaitCommand wait)
    {
        // rescued is set only by the rescue timer. After 3000 ms that timer ends the wait, so a
        // wait that never ends fails the test instead of hanging it.
        bool rescued = false;
        System.Windows.Forms.Timer rescue = new System.Windows.Forms.Timer { Interval = 3000 };
        rescue.Tick += (s, e) => { rescue.Stop(); rescued = true; wait.CmdEnded(); };
        rescue.Start();
        wait.WaitForEndCommand();
        rescue.Dispose();
        // True only when the wait ended before the rescue timer fired.
        return !rescued;
    }

    [Fact]
    public void WaitCommandEndsOnAnEndDuringItsRunAndOnFailure()
    {
        // Ending the command from inside its own Started handler is expected to release the wait.
        // Failing it does the same, as the second case shows.
        RCadWaitCommand ended = new RCadWaitCommand();
        ended.Started += (object s, ref RCadCommandEventArgs e) => ended.CmdEnded();
        Assert.True(EndsByItself(ended));

        RCadWaitCommand failed = new RCadWaitCommand();
        failed.Started += (object s, ref RCadCommandEventArgs e) => failed.CmdFailed();
        Assert.True(EndsByItself(failed));
    }
}
