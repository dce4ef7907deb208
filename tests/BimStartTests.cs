/*
 * Tests the BIM-host start and the settings loading it depends on. The two start tests build an
 * EngineRun from model text and check three things: the result of Execute, the messages and boxes
 * shown, and whether an extension form is open. The LoadSettings tests first build an extension
 * with NewExtension for a given product type, with one selected element per module name. Load then
 * writes user and module settings.xml files under a temporary root that REX_ENGINE_ROOT points to,
 * calls LoadSettings and restores the environment. Each test checks which file wins and which
 * values are appended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using App.Selection;
using Autodesk.REX.Framework;
using Autodesk.Revit.UI;
using ReinforcementDrawing;
using REX.API;
using REX.Common;
using REX.DReinfDrawing;
using REX.DReinfDrawing.Main;
using REX.Selection;
using Xunit;

/// <summary>
/// The BIM host start through DirectRevitAccess.Execute, and the settings-file rules the start rests on.
/// </summary>
public class BimStartTests
{
    /// <summary>
    /// The beam text has no Selected line, so each caller decides whether to append one.
    /// </summary>
    const string Beam = "[FamilyInstance {0}]\nName = 300 x 600mm\nCategory = Structural Framing\nMark = B1\n";

    [Fact]
    public void Start_OnSelection_IgnoresTheWallAndOpensTheWindow()
    {
        // Two beams, a column and a wall are all selected; only the wall's category is expected to
        // be ignored.
        using (EngineRun run = new EngineRun(string.Format(Beam, 101) + "Selected = yes\n\n" + string.Format(Beam, 102) + "Selected = yes\n\n"
            + "[FamilyInstance 201]\nName = 400 x 400mm\nCategory = Structural Columns\nMark = C1\nSelected = yes\n\n"
            + "[Wall 301]\nName = Basic Wall\nCategory = Walls\nSelected = yes\n"))
        {
            Result result = run.Execute();

            Assert.Equal(Result.Succeeded, result);
            // The notice about ignored elements goes to Messages and Boxes stays empty; the
            // no-selection case below uses Boxes instead.
            Assert.Empty(run.Boxes);
            // The resource text holds escaped \n sequences, which are turned into real line breaks
            // to match the shown message.
            Assert.Equal(new[] { REX.DReinfDrawing.Resources.Strings.Texts.ElementsIgnoredMessage().Replace("\\n", "\n") }, run.Messages);
            Assert.Contains(EngineRun.OpenForms(), f => f is REXExtensionForm && f.Visible);
        }
    }

    [Fact]
    public void Start_WithoutSelection_ShowsTheNoSelectionMessageAndEnds()
    {
        // The beam has no Selected line, so the model has no selection at all.
        using (EngineRun run = new EngineRun(string.Format(Beam, 101)))
        {
            Result result = run.Execute();

            Assert.Equal(Result.Failed, result);
            Assert.Equal(new[] { REX.DReinfDrawing.Resources.Strings.Texts.NoSelectionMessage() }, run.Boxes);
            Assert.DoesNotContain(EngineRun.OpenForms(), f => f is REXExtensionForm && f.Visible);
        }
    }

    // --- LoadSettings: the user folder's settings.xml, then the module folder's ---

    static RebarDrawingExtension2 NewExtension(REXInterfaceType product, params string[] modules)
    {
        FoundationApplication app = new FoundationApplication();
        // The product type decides which categories section LoadSettings takes, as the categories
        // test shows.
        app.Context2.Product.Type = product;
        // Load writes settings.xml under a folder with this same name, in both the User and
        // Modules folders.
        app.Context2.Extension.Name = "DReinfDrawing";
        RebarDrawingExtension2 ext = (RebarDrawingExtension2)app.GetExtension();
        // With this regional, the templates test expects a template marked en-GB to take the
        // description United Kingdom.
        ext.System.RegionalSettings.RegionalSettingsBase.Regionals.Add(new REXRegional { Name = "en-GB", Country = "United Kingdom" });
        // One selected element per module, so that each module has its selection state.
        List<REXSelectionModule> taking = new List<REXSelectionModule>();
        List<REXSelectionElement> elements = new List<REXSelectionElement>();
        foreach (string name in modules)
        {
            REXSelectionModule module = new REXSelectionModule { Name = name };
            REXSelectionElement element = new REXSelectionElement();
            element.Modules.Add(module);
            taking.Add(module);
            elements.Add(element);
        }
        // Each module gets a selection state here, and the modules test reads those states back
        // through SelectionCache by module name.
        ext.GetDataStore().elementSettings.SelectionCache.SetSelection(new REXSelectionElements(taking, elements));
        return ext;
    }

    static string Settings(string body)
    {
        // The body is wrapped as ROXML/settings, the root the settings files use.
        return "<?xml version=\"1.0\"?>\n<ROXML><settings>" + body + "</settings></ROXML>";
    }

    /// <summary>
    /// Writes the user and module settings files (null: none) under a fresh engine root and loads them.
    /// </summary>
    static bool Load(DReinfDrawingSettings settings, string user, string module)
    {
        // A GUID in "N" form gives each call its own folder, so no test reads another test's
        // files.
        string root = Path.Combine(Path.GetTempPath(), "rex-settings-" + Guid.NewGuid().ToString("N"));
        // The previous value is kept so the finally block can put it back; if it was null, setting
        // null removes the variable again.
        string previous = Environment.GetEnvironmentVariable("REX_ENGINE_ROOT");
        Environment.SetEnvironmentVariable("REX_ENGINE_ROOT", root);
        try
        {
            // Each file goes to its own folder, so the order of writing does not matter; which
            // file is read first is up to LoadSettings.
            foreach (KeyValuePair<string, string> file in new Dictionary<string, string> { { "User", user }, { "Modules", module } })
            {
                // A null text means that folder gets no settings.xml.
                if (file.Value == null)
                    continue;
                string folder = Path.Combine(root, file.Key, "DReinfDrawing");
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "settings.xml"), file.Value);
            }
            return settings.LoadSettings();
        }
        finally
        {
            // The finally block runs even if LoadSettings throws, so no test leaves
            // REX_ENGINE_ROOT or the temporary folder behind.
            Environment.SetEnvironmentVariable("REX_ENGINE_ROOT", previous);
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }
    }

    [Fact]
    public void LoadSettings_TemplatesFromTheFirstFileThatHasThem_SortedWithCountryDescriptions()
    {
        DReinfDrawingSettings settings = NewExtension(REXInterfaceType.Rcb).Settings;
        string user = Settings("<templates><template name=\"z.dwt\" description=\"Zeta\"/><template name=\"gb.dwt\" regional=\"en-GB\" description=\"Own\"/>"
            + "<template name=\"none.dwt\"/><template name=\"xx.dwt\" regional=\"xx-XX\" description=\"Alpha\"/></templates>");
        string module = Settings("<templates><template name=\"m.dwt\" description=\"Module\"/></templates>");

        Assert.True(Load(settings, user, module));

        // The module file's templates are not read; the one without a description is dropped; a known regional
        // gives its country, an unknown one keeps the attribute.
        Assert.Equal(new[] { "Alpha", "United Kingdom", "Zeta" }, settings.Templates.ConvertAll(t => t.Description));
        // Templates are sorted by their final description, so Alpha < United Kingdom < Zeta puts
        // gb.dwt at index 1.
        Assert.Equal("gb.dwt", settings.Templates[1].Template);

        DReinfDrawingSettings moduleOnly = NewExtension(REXInterfaceType.Rcb).Settings;
        // This user file exists but has no templates, so the single template from the module file
        // is taken.
        Assert.True(Load(moduleOnly, Settings("<general/>"), module));
        Assert.Equal("m.dwt", Assert.Single(moduleOnly.Templates).Template);
    }

    [Fact]
    public void LoadSettings_UserFileReadFirst_ModuleFileSkippedWhenTheUserFileFails()
    {
        string module = Settings("<general><dwg_import enable=\"true\"/></general><rcad><version name=\"m\"/></rcad>");

        DReinfDrawingSettings both = NewExtension(REXInterfaceType.Rcb).Settings;
        Assert.True(Load(both, Settings("<general><dwg_import enable=\"false\"/></general><rcad><version name=\"u\"/></rcad>"), module));
        // Versions from both files are appended, user file first.
        Assert.Equal(new[] { "u", "m" }, both.RCADVersions);
        // The module file is read second and decides dwg_import.
        Assert.True(both.General.DWGImport);

        DReinfDrawingSettings broken = NewExtension(REXInterfaceType.Rcb).Settings;
        // The user text is not well-formed XML, so LoadSettings returns false and the module
        // file's version and dwg_import are never read.
        Assert.False(Load(broken, "<ROXML><settings>", module));
        Assert.Empty(broken.RCADVersions);
        Assert.Null(broken.General.DWGImport);

        DReinfDrawingSettings none = NewExtension(REXInterfaceType.Rcb).Settings;
        // Having no file at all still counts as success, and DWGImport stays null because neither
        // file set it.
        Assert.True(Load(none, null, null));
        Assert.Null(none.General.DWGImport);
    }

    [Fact]
    public void LoadSettings_CategoriesOnlyForTheMatchingProduct_FirstDefinitionWins()
    {
        string categories = "<categories context=\"{0}\"><category name=\"Framing\"><module name=\"DReinfBeam\"/></category></categories>";
        // The Rcb section is written in upper case, so "RCB" still matching an Rcb product shows
        // that the context comparison ignores case.
        string user = Settings(string.Format(categories, REXInterfaceType.Rcb.ToString().ToUpper()) + string.Format(categories, REXInterfaceType.Rcim));
        string module = Settings("<categories context=\"" + REXInterfaceType.Rcb + "\"><category name=\"Framing\"><module name=\"Other\"/></category>"
            + "<category name=\"Columns\"><module name=\"DReinfColumn\"/><module name=\"DReinfColumn2\"/></category></categories>");

        DReinfDrawingSettings bim = NewExtension(REXInterfaceType.Rcb).Settings;
        Assert.True(Load(bim, user, module));
        Assert.Equal(new[] { "Framing", "Columns" }, new List<string>(bim.SupportedCategories.Keys));
        // Framing keeps DReinfBeam from the user file; the module file's Framing, which points to
        // Other, is dropped because the first definition wins.
        Assert.Equal("DReinfBeam", Assert.Single(bim.SupportedCategories["Framing"]).Name);
        // Columns appears only in the module file and keeps both of its modules.
        Assert.Equal(2, bim.SupportedCategories["Columns"].Count);

        DReinfDrawingSettings analysis = NewExtension(REXInterfaceType.Rcim).Settings;
        Assert.True(Load(analysis, user, module));
        // The analysis product takes only the user file's Rcim section; the module file has no
        // section for it.
        Assert.Equal(new[] { "Framing" }, new List<string>(analysis.SupportedCategories.Keys));
    }

    [Fact]
    public void LoadSettings_ModulesRunsAndManualPositioning()
    {
        RebarDrawingExtension2 ext = NewExtension(REXInterfaceType.Rcb, "DReinfBeam", "DReinfColumn", "Plain");
        DReinfDrawingSettings settings = ext.Settings;
        // ModuleName decides which module's selection state takes the manual_positioning of the
        // RCad run below.
        settings.ModuleName = "DReinfColumn";
        string user = Settings("<modules><module name=\"DReinfBeam\" description=\"Beams\" manual_positioning=\"true\"/>"
            + "<module name=\"Plain\" manual_positioning=\"true\"/><module name=\"Unknown\" description=\"x\"/></modules>"
            + "<run><context name=\"RCad\" module=\"DReinfDrawing\" version=\"1.0\" manual_positioning=\"true\"/>"
            + "<context name=\"Other\" module=\"M\" version=\"2.0\" manual_positioning=\"false\"/></run>");

        Assert.True(Load(settings, user, null));

        SelectionState beam = ext.GetDataStore().elementSettings.SelectionCache["DReinfBeam"];
        Assert.Equal("Beams", beam.GetModuleDescription());
        // A described module ignores manual_positioning; an undescribed one takes it.
        Assert.False(beam.GetIsLocked());
        // Plain has no description, so its manual_positioning of true locks it.
        Assert.True(ext.GetDataStore().elementSettings.SelectionCache["Plain"].GetIsLocked());
        // The current run's manual_positioning goes to the module being read (ModuleName); other runs' do not.
        Assert.True(ext.GetDataStore().elementSettings.SelectionCache["DReinfColumn"].GetIsLocked());
        // Both run contexts are kept in file order, whatever their manual_positioning.
        Assert.Equal(new[] { "RCad/DReinfDrawing/1.0", "Other/M/2.0" }, settings.Runs.ConvertAll(r => r.Name + "/" + r.Module + "/" + r.Version));
    }

    [Fact]
    public void LoadSettings_CodesWithRegionals_AppendedFromBothFiles()
    {
        DReinfDrawingSettings settings = NewExtension(REXInterfaceType.Rcb).Settings;
        string code = "<codes><code design=\"{0}\" designid=\"3\" drawing=\"D\" regional=\"en-GB\" template=\"X_*\" shapedb=\"S\" {1}/></codes>";

        // Code A has regionals separated by semicolons; code B has none.
        Assert.True(Load(settings, Settings(string.Format(code, "A", "regionals=\"en-GB;en-IE\"")), Settings(string.Format(code, "B", ""))));

        // Codes from both files are appended, user file first.
        Assert.Equal(new[] { "A", "B" }, settings.Codes.ConvertAll(c => c.Design));
        // The regionals attribute "en-GB;en-IE" is split at the semicolon into two entries.
        Assert.Equal(new[] { "en-GB", "en-IE" }, settings.Codes[0].Regionals);
        Assert.Empty(settings.Codes[1].Regionals);
        // The designid attribute "3" is read as the integer 3.
        Assert.Equal(3, settings.Codes[0].DesignId);
        // The template pattern is kept as written, asterisk included.
        Assert.Equal("X_*", settings.Codes[0].Template);
        Assert.Equal("S", settings.Codes[0].ShapeDB);
    }
}
