/*
 * Drives the reinforcement drawing tool in two ways. End to end, an EngineRun copies the engine,
 * writes a model of bar types and elements, runs the host command and presses OK; the saved
 * drawing and the document's drafting views are then inspected. Stage by stage, a bare extension
 * is built with a seeded selection cache, and its drawer, preparation and import steps are called
 * directly. Each test holds its own EngineRun in a using block, so REX_ENGINE_ROOT points at a
 * private engine copy and is restored on disposal. Several tests delete or overwrite files in that
 * copy to decide which modules count as installed or ready.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using Autodesk.REX.Framework;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using App.Selection;
using DrawingExtensions;
using RBCTCOMSERVERLib;
using RebarDrawingExtension;
using ReinforcementDrawing;
using REX.API;
using REX.Common;
using REX.DReinfDrawing;
using REX.DReinfDrawing.Resources.Strings;
using REX.Selection;
using Xunit;

/// <summary>
/// Generation: OK draws the modules' elements in the CAD application and imports the drawing into a new drafting view;
/// and the rules the path rests on.
/// </summary>
public class GenerationTests
{
    /// <summary>
    /// Bar type blocks with ids 11 and 13. The element blocks name them in their Bar Types and
    /// Stirrup Types lines, so StartAndPressOK puts them in front of every model.
    /// </summary>
    const string BarTypes = "[RebarBarType 11]\nName = 12M\nBar Diameter = 12\n\n[RebarBarType 13]\nName = 10M\nBar Diameter = 10\n\n";
    /// <summary>
    /// The format arguments are {0} element id, {1} width, {2} height and {3} mark. Width and
    /// height feed both the name and the dimensions, so string.Format(Beam, 101, 300, 600, "B1")
    /// yields Name = 300 x 600mm, Width = 300, Height = 600 and Mark = B1.
    /// </summary>
    const string Beam = "[FamilyInstance {0}]\nName = {1} x {2}mm\nCategory = Structural Framing\nStructural Type = Beam\nBar Types = 11\n"
        + "Stirrup Types = 13\nMark = {3}\nWidth = {1}\nHeight = {2}\nLength = 6000\nStructural Material = C30/37\nSelected = yes\n\n";

    /// <summary>
    /// Starts the tool on the model as the host does and presses OK in its window; returns the model as the host holds it
    /// afterwards.
    /// </summary>
    static Document StartAndPressOK(EngineRun engine, string model)
    {
        // Open adds the project block, writes model.txt in the engine copy and replaces
        // engine.Host, so Start runs the command against this document.
        Document document = engine.Open(BarTypes + model);
        // Start asserts that the command succeeded and returns the tool window it finds among the
        // open forms.
        REXExtensionForm form = engine.Start();
        // The user asks for the drawing to come back into the model.
        ((CheckBox)form.Controls.Find("checkBoxAutoDWGImport", true)[0]).Checked = true;
        // The OK command is handed straight to the window's extension; Command must return true
        // for the run to count as accepted.
        REXCommand ok = new REXCommand(REXCommandType.OK);
        Assert.Equal(true, form.ThisExtension.Command(ref ok));
        // Lets queued window messages run before the caller inspects the model, so work posted to
        // the message loop during OK has taken effect.
        Application.DoEvents();
        return document;
    }

    /// <summary>
    /// The drafting views of the document, each with the file of the drawing imported into it.
    /// </summary>
    static Dictionary<string, string> Views(Document document)
    {
        // Maps each drafting view's name to the file path of an import owned by that view, or to
        // null when no import belongs to it.
        Dictionary<string, string> views = new Dictionary<string, string>();
        foreach (Element element in document.Elements)
        {
            ViewDrafting view = element as ViewDrafting;
            if (view == null)
                continue;
            // The null entry is set first so that a view with no import still appears; the import
            // test relies on this for the view that already existed.
            views[view.Name] = null;
            // Every element is scanned again for each view. If two imports belong to one view, the
            // one enumerated last wins, and a repeated view name keeps only the last view's entry.
            foreach (Element other in document.Elements)
            {
                ImportInstance import = other as ImportInstance;
                if (import != null && import.OwnerViewId.Equals(view.Id))
                    views[view.Name] = import.FilePath;
            }
        }
        return views;
    }

    [Fact]
    public void OK_MacroMode_DrawsOneComponentPerBeamGroup_AndImportsTheDrawingIntoANamedView()
    {
        // No model is passed here; StartAndPressOK opens it after prepending the bar types.
        using (EngineRun engine = new EngineRun())
        {
            // Elements 101 and 102 share size 300 x 600 and mark B1, and 103 is 400 x 800 with
            // mark B2. The first expected component reads B1 x2, so beams with the same size and
            // mark form one group.
            Document document = StartAndPressOK(engine, string.Format(Beam, 101, 300, 600, "B1") + string.Format(Beam, 102, 300, 600, "B1")
                + string.Format(Beam, 103, 400, 800, "B2") + EngineRun.Column);

            // In macro mode the multiselection module draws; the column beside the beams is left to its own module.
            string dwg = Path.Combine(engine.Root, "User", "model.dwg");
            // Reads the drawing back from the engine copy's User folder, where the run is expected
            // to save it as model.dwg.
            RbctDatabase drawing = RbctDatabase.Load(dwg);
            // Components are labelled with the module name and a running number, in group order:
            // DReinfBeam 1 for B1 and DReinfBeam 2 for B2.
            Assert.Equal(new[] { "DReinfBeam 1", "DReinfBeam 2" }, drawing.Components.ConvertAll(c => c.Label));
            Assert.Contains("Beam 300 x 600mm B1 x2", drawing.Components[0].Lines);
            Assert.Contains("Section: 400 x 800", drawing.Components[1].Lines);
            // The second group is placed further along X than the first.
            Assert.True(drawing.Components[1].X > drawing.Components[0].X);
            // Exactly one view comes back, named from the first group's category and size and
            // holding the same drawing file, so the column adds no view of its own in this run.
            Assert.Equal(new Dictionary<string, string> { { "Structural Framing 300 x 600mm", dwg } }, Views(document));
        }
    }

    [Fact]
    public void OK_StandardModule_DrawsTheColumnThroughItsCommand()
    {
        using (EngineRun engine = new EngineRun())
        {
            // A lone column, whose module is not a multiselection one, takes the standard path.
            Document document = StartAndPressOK(engine, EngineRun.Column);

            string dwg = Path.Combine(engine.Root, "User", "model.dwg");
            RbctDatabase drawing = RbctDatabase.Load(dwg);
            // Exactly one component is expected, and it is the column.
            RbctComponent column = Assert.Single(drawing.Components);
            Assert.Equal("DReinfColumn 1", column.Label);
            Assert.Contains("Section: 400 x 400", column.Lines);
            // Only the imported files are compared, not the view name.
            Assert.Equal(new[] { dwg }, new List<string>(Views(document).Values));
        }
    }

    // --- The rules the path rests on ---

    static readonly REXSelectionModule Beams = new REXSelectionModule { Name = "DReinfBeam", Type = ElementType.Beam, Multiselection = true };
    /// <summary>
    /// Beams is a multiselection module and Columns is not; the tests pass them to Extension to
    /// choose which kind of selection the drawer sees.
    /// </summary>
    static readonly REXSelectionModule Columns = new REXSelectionModule { Name = "DReinfColumn", Type = ElementType.Column, Multiselection = false };

    /// <summary>
    /// The BIM host's extension with one selected element for each module.
    /// </summary>
    static RebarDrawingExtension2 Extension(params REXSelectionModule[] modules)
    {
        // The context's product type and extension name are set before GetExtension, and the
        // result is cast to the extension class these tests work on.
        FoundationApplication app = new FoundationApplication();
        app.Context2.Product.Type = REXInterfaceType.Rcb;
        app.Context2.Extension.Name = "DReinfDrawing";
        RebarDrawingExtension2 ext = (RebarDrawingExtension2)app.GetExtension();
        List<REXSelectionElement> elements = new List<REXSelectionElement>();
        foreach (REXSelectionModule module in modules)
        {
            // Creates one element per module, typed after that module and carrying only it, so
            // every module has exactly one selected element.
            REXSelectionElement element = new REXSelectionElement { ElementType = module.Type };
            element.Modules.Add(module);
            elements.Add(element);
        }
        // Seeding the selection cache gives the extension a selection without reading any host
        // document.
        ext.GetDataStore().elementSettings.SelectionCache.SetSelection(new REXSelectionElements(new List<REXSelectionModule>(modules), elements));
        return ext;
    }

    static SelectionState Module(RebarDrawingExtension2 ext, string name)
    {
        // Looks up the module's state by name in the data store; the name must be one of the
        // modules passed to Extension.
        return ext.GetDataStore().elementSettings.GetModules()[name];
    }

    static void RunsFor(EngineRun engine, string module, string extension, string version)
    {
        // Overwrites the module's settings.xml in the engine copy with a single run entry for the
        // RCad context, naming an extension and the version the module asks for. The version check
        // reads this entry.
        File.WriteAllText(Path.Combine(engine.Root, "Modules", module, "settings.xml"), "<ROXML><settings><run><context name=\"RCad\" module=\""
            + extension + "\" version=\"" + version + "\" /></run></settings></ROXML>");
    }

    [Fact]
    public void ActivateInstalledModules_CompletesTheModulesWhoseFileIsInstalled()
    {
        using (EngineRun engine = new EngineRun())
        {
            // Removing the column's file leaves only the beam module installed.
            File.Delete(Path.Combine(engine.Root, "Standards", "DReinfColumn", "DReinfColumn.dll"));
            RebarDrawingExtension2 ext = Extension(Beams, Columns);

            // Activation returns true with one of the two modules installed, and marks only that
            // one complete.
            Assert.True(new RcadReinforcementDrawer(ext).ActivateInstalledModules());
            Assert.True(Module(ext, "DReinfBeam").GetIsComplete());
            Assert.False(Module(ext, "DReinfColumn").GetIsComplete());

            File.Delete(Path.Combine(engine.Root, "Standards", "DReinfBeam", "DReinfBeam.dll"));
            // With neither file installed, activation on a freshly built extension returns false.
            Assert.False(new RcadReinforcementDrawer(Extension(Beams, Columns)).ActivateInstalledModules());
        }
    }

    [Theory]
    [InlineData("dreinfdrawing", "1.0.0.0", true, true)]
    [InlineData("DReinfDrawing", "1.0.0.1", false, false)]
    [InlineData("OtherExtension", "1.0", false, false)]
    public void CheckModuleVersions_ReadyWhenTheRunForThisExtensionAsksNoNewerVersion(string extension, string version, bool ready, bool result)
    {
        using (EngineRun engine = new EngineRun())
        {
            RunsFor(engine, "DReinfBeam", extension, version);
            RebarDrawingExtension2 ext = Extension(Beams);

            // CheckModuleVersions returns the same outcome as the module's ready flag in each row.
            Assert.Equal(result, new RcadReinforcementDrawer(ext).CheckModuleVersions());
            Assert.Equal(ready, Module(ext, "DReinfBeam").GetIsReady());
        }
    }

    /// <summary>
    /// Runs RunPreparation and returns the message boxes it showed.
    /// </summary>
    static List<string> RunPreparation(RebarDrawingExtension2 ext, out bool result)
    {
        List<string> boxes = new List<string>();
        // The progress task is cast to IREXProgress2 for RunPreparation. ClosingBoxes records and
        // closes the message boxes shown while it runs, so a dialog does not block the test.
        result = EngineRun.ClosingBoxes(boxes, () => ext.RunPreparation((IREXProgress2)ext.System.SystemBase.Tools.ProgressTask));
        return boxes;
    }

    [Fact]
    public void RunPreparation_StopsAtTheFirstFailingStage()
    {
        using (EngineRun engine = new EngineRun())
        {
            bool result;
            // No module installed: the modules are reported unavailable and their versions are not read.
            File.Delete(Path.Combine(engine.Root, "Standards", "DReinfBeam", "DReinfBeam.dll"));
            // A run entry is written even though the file is gone, so this failure cannot come
            // from the version stage.
            RunsFor(engine, "DReinfBeam", "DReinfDrawing", "1.0");
            RebarDrawingExtension2 ext = Extension(Beams);
            List<string> boxes = RunPreparation(ext, out result);
            Assert.False(result);
            // Only the message text before its first % placeholder is compared, with the escaped
            // \n sequences in the resource turned into real line breaks.
            Assert.StartsWith(Texts.ModulesUnavailableMessage().Split('%')[0].Replace("\\n", "\n"), Assert.Single(boxes));
            Assert.False(Module(ext, "DReinfBeam").GetIsReady());

            // Installed, but asking for a newer tool: the version-mismatch message with both versions; no module is created.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Engine", "Standards", "DReinfBeam", "DReinfBeam.dll"),
                Path.Combine(engine.Root, "Standards", "DReinfBeam", "DReinfBeam.dll"));
            // The restored module now asks for 9.1, which is newer than the tool, so preparation
            // gets past activation and stops at the version check.
            RunsFor(engine, "DReinfBeam", "DReinfDrawing", "9.1");
            ext = Extension(Beams);
            boxes = RunPreparation(ext, out result);
            Assert.False(result);
            string box = Assert.Single(boxes);
            // The box names the tool's assembly version as well as the version the module asked
            // for.
            Assert.Contains(typeof(RebarDrawingExtension2).Assembly.GetName().Version.ToString(), box);
            Assert.Contains("9.1", box);
            // The module is complete, so activation ran, but GetApplication is still null because
            // preparation stopped before a module application was created.
            Assert.True(Module(ext, "DReinfBeam").GetIsComplete());
            Assert.Null(Module(ext, "DReinfBeam").GetApplication());
        }
    }

    [Fact]
    public void DWGImport_NamesTheNewViewAfterTheElement_NumberedWhenTheNameIsTaken()
    {
        using (EngineRun engine = new EngineRun())
        {
            // The model already holds a drafting view named Beam B1, which forces the numbered
            // names below.
            Document document = engine.Open("[ViewDrafting 5]\nName = Beam B1\n");
            string dwg = Path.Combine(engine.Root, "plan.dwg");
            // An empty drawing is saved so that DWGImport has a real file to import.
            new RbctDatabase().Save(dwg);

            RebarDrawingExtension2 ext = Extension(Beams);
            // The CommandData entry is how the extension reaches the host opened above.
            ext.ThisApplication.Context2.Product.Objects["CommandData"] = new ExternalCommandData(engine.Host);
            ext.GetDataStore().elementSettings.SetDwgTransferEnabled(true);
            ext.GetDataStore().elementSettings.DrawingData.ElementName = "Beam B1";
            DrawingExtension process = new DrawingExtension(ext);
            // The private dwgFilePath field is set by reflection, so DWGImport imports plan.dwg
            // without a generation run.
            typeof(DrawingExtension).GetField("dwgFilePath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(process, dwg);

            Assert.True(process.DWGImport());
            Assert.True(process.DWGImport());
            // A name that is taken gets a number appended with no separator, starting at 2: first
            // Beam B12, then Beam B13. The original Beam B1 view keeps no import.
            Assert.Equal(new Dictionary<string, string> { { "Beam B1", null }, { "Beam B12", dwg }, { "Beam B13", dwg } }, Views(document));

            // A name the host rejects with any suffix: the view keeps the name it was created with.
            ext.GetDataStore().elementSettings.DrawingData.ElementName = "Beam: B1";
            // DWGImport still returns true when the name is rejected, and the new view is found
            // under the name it was created with.
            Assert.True(process.DWGImport());
            Assert.Equal(dwg, Views(document)["Drafting View 1"]);
        }
    }
}
