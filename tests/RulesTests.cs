/*
 * Checks the extension's own rules without a window. Each test builds an extension directly from a
 * foundation application and sets up catalogues, codes, templates or a selection in code. It then
 * calls one rule and reads the outcome back. The helpers build catalogue databases linked from bar
 * to shape, selection elements that carry one id each, and a selection whose groups are all marked
 * ready and complete. The product type chosen when the extension is built (Rcim or Rcb) changes
 * several rules, so each test names the type it uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Autodesk.REX.Framework;
using Autodesk.REX.Framework.REXCatalogues;
using App.Selection;
using Rebar.Selection;
using RebarDrawingExtension;
using RebarSelection;
using ReinforcementDrawing;
using REX.API;
using REX.API.Reinforcement;
using REX.Common.RCad;
using REX.DReinfDrawing;
using REX.DReinfDrawing.Main;
using REX.Selection;
using Xunit;

/// <summary>
/// The rules the project's own classes carry for drawing: code and database resolution, template
/// lookup, element equivalence, rebar ids and the selection pruning before drawing.
/// </summary>
public class RulesTests
{
    /// <summary>
    /// Each call builds a separate application, so extensions made by different calls do not share
    /// a data store. The product type and extension name are set before GetExtension is called.
    /// </summary>
    static RebarDrawingExtension2 NewExtension(REXInterfaceType product)
    {
        FoundationApplication app = new FoundationApplication();
        app.Context2.Product.Type = product;
        app.Context2.Extension.Name = "DReinfDrawing";
        return (RebarDrawingExtension2)app.GetExtension();
    }

    /// <summary>
    /// Related links a bar database to its shape database, and regions list the cultures the
    /// database serves. The database is added to the catalogue passed in and also returned, so it
    /// can serve as another database's Related.
    /// </summary>
    static REXDatabase Database(REXCatalogue catalogue, string name, REXDatabase related, params string[] regions)
    {
        REXDatabase db = new REXDatabase { Name = name, Related = related };
        db.Regions.AddRange(regions);
        catalogue.Databases.Add(db);
        return db;
    }

    /// <summary>
    /// Catalogues: shape databases S-UK and S-US; bar databases B-UK (-> S-UK, en-GB) and B-US (-> S-US, en-US).
    /// </summary>
    static void AddCatalogues(RebarDrawingExtension2 ext)
    {
        REXCatalogue shapes = new REXCatalogue { Name = KnownNames.Shape };
        REXCatalogue bars = new REXCatalogue { Name = KnownNames.Reinforcement };
        REXDatabase uk = Database(shapes, "S-UK", null);
        REXDatabase us = Database(shapes, "S-US", null);
        Database(bars, "B-UK", uk, "en-GB");
        Database(bars, "B-US", us, "en-US", "en-CA");
        ext.System.RegionalSettings.Catalogues.Add(shapes);
        ext.System.RegionalSettings.Catalogues.Add(bars);
        // Databases come from the catalogues only: no CAD project or file is involved.
        ext.GetDataStore().elementSettings.SetUsesTemplateSettings(false);
    }

    /// <summary>
    /// IsCodeDefined is not public, so it is reached through reflection. If it is renamed,
    /// GetMethod returns null and the call fails at run time rather than at compile time. Any
    /// exception thrown inside it arrives wrapped in a TargetInvocationException.
    /// </summary>
    static bool IsCodeDefined(RebarDrawingExtension2 ext, string code, string shapeDb)
    {
        MethodInfo method = typeof(RebarDrawingExtension2).GetMethod("IsCodeDefined", BindingFlags.NonPublic | BindingFlags.Instance);
        return (bool)method.Invoke(ext, new object[] { code, shapeDb });
    }

    [Fact]
    public void IsCodeDefined_MatchesCodeAndShapeDatabase()
    {
        RebarDrawingExtension2 ext = NewExtension(REXInterfaceType.Rcim);
        // One code, EC2 for design and BS8666 for drawing, is defined for shape database S-UK. The
        // options point at S-UK and B-UK.
        ext.Settings.Codes.Add(new DReinfDrawingCode { Design = "EC2", Drawing = "BS8666", ShapeDB = "S-UK", Regional = "en-GB", Regionals = new List<string>() });
        ext.GetElementSelection().GetOptions().ShapeDbName = "S-UK";
        ext.GetElementSelection().GetOptions().BarDbName = "B-UK";

        // Direct match on the drawing or the design code, ignoring case.
        Assert.True(IsCodeDefined(ext, "bs8666", "other.mdb"));
        Assert.True(IsCodeDefined(ext, "ec2", "other.mdb"));
        Assert.False(IsCodeDefined(ext, "ACI", "other.mdb"));
        // The same database as the options' bar database is accepted without lookup.
        Assert.True(IsCodeDefined(ext, "ACI", "B-UK"));

        // Regional lookup through the code's template (regional en-GB among the drawing code's
        // regionals): it still needs a code for the options' shape database.
        ext.GetElementSelection().GetOptions().ShapeDbName = "S-US";
        ext.GetDataStore().elementSettings.DrawingCode = new DReinfDrawingCode { Regionals = new List<string> { "en-GB", "en-US" } };
        ext.Settings.Templates.Add(new DReinfDrawingTemplate { Code = "BS8666", Regional = "en-GB", Description = "UK" });
        // The BS8666 template's regional en-GB is among the drawing code's regionals, but the only
        // BS8666 code is for S-UK while the options now name S-US, so the result is false. Adding
        // a second code for S-US makes it true.
        Assert.False(IsCodeDefined(ext, "BS8666", "other.mdb"));
        ext.Settings.Codes.Add(new DReinfDrawingCode { Design = "EC2", Drawing = "BS8666", ShapeDB = "S-US", Regional = "en-US", Regionals = new List<string>() });
        Assert.True(IsCodeDefined(ext, "BS8666", "other.mdb"));
    }

    [Fact]
    public void ResolveDatabases_BarDatabaseGivesShapeDatabaseAndUnitSystem()
    {
        RebarDrawingExtension2 ext = NewExtension(REXInterfaceType.Rcim);
        AddCatalogues(ext);
        ext.GetDataStore().elementSettings.SetBarDatabase("B-US");

        // B-US is related to S-US, so the shape database follows it. The unit system becomes
        // en-US, the first of B-US's regions, not en-CA.
        Assert.True(ext.ResolveDatabases());
        Assert.Equal("S-US", ext.GetElementSelection().GetOptions().ShapeDbName);
        Assert.Equal("en-US", ext.GetDataStore().elementSettings.GetUnitSystem());

        // A bar database no catalogue holds fails.
        RebarDrawingExtension2 unknown = NewExtension(REXInterfaceType.Rcim);
        AddCatalogues(unknown);
        unknown.GetDataStore().elementSettings.SetBarDatabase("B-XX");
        // With B-XX stored, no catalogue offers a bar database to follow, so resolution fails.
        Assert.False(unknown.ResolveDatabases());
    }

    [Fact]
    public void ResolveDatabases_AnalysisProductRules()
    {
        // A bar database chosen in the options wins over the stored one; the shape database stays.
        RebarDrawingExtension2 ext = NewExtension(REXInterfaceType.Rcim);
        AddCatalogues(ext);
        ext.GetDataStore().elementSettings.SetBarDatabase("B-UK");
        ext.GetElementSelection().GetOptions().BarDbName = "B-US";
        ext.GetElementSelection().GetOptions().ShapeDbName = "S-UK";
        // B-US is related to S-US, yet the options' S-UK is kept. Only the bar database is taken
        // from the options, and it overwrites the stored B-UK.
        Assert.True(ext.ResolveDatabases());
        Assert.Equal("B-US", ext.GetDataStore().elementSettings.GetBarDatabase());
        Assert.Equal("S-UK", ext.GetElementSelection().GetOptions().ShapeDbName);

        // Only a shape database: the bar database related to it, and the unit system from the options' culture.
        RebarDrawingExtension2 shape = NewExtension(REXInterfaceType.Rcim);
        AddCatalogues(shape);
        // The lower-case "s-uk" still finds S-UK, so the lookup ignores case. B-UK, the bar
        // database related to S-UK, becomes the options' bar database.
        shape.GetElementSelection().GetOptions().ShapeDbName = "s-uk";
        shape.GetElementSelection().GetOptions().CultureInfoName = "en-GB";
        Assert.True(shape.ResolveDatabases());
        Assert.Equal("B-UK", shape.GetElementSelection().GetOptions().BarDbName);
        Assert.Equal("en-GB", shape.GetDataStore().elementSettings.GetUnitSystem());
    }

    [Fact]
    public void ResolveDatabases_BimProductClearsOptionNames()
    {
        RebarDrawingExtension2 none = NewExtension(REXInterfaceType.Rcb);
        AddCatalogues(none);
        // No related database stored.
        Assert.False(none.ResolveDatabases());

        RebarDrawingExtension2 ext = NewExtension(REXInterfaceType.Rcb);
        AddCatalogues(ext);
        // Both option names differ from the stored B-UK, so the asserts below can tell clearing
        // apart from keeping.
        ext.GetDataStore().elementSettings.SetBarDatabase("B-UK");
        ext.GetElementSelection().GetOptions().BarDbName = "B-US";
        ext.GetElementSelection().GetOptions().ShapeDbName = "S-US";
        Assert.True(ext.ResolveDatabases());
        // The option names are cleared, the shape follows the stored bar database, the unit system is left.
        Assert.Equal("", ext.GetElementSelection().GetOptions().BarDbName);
        Assert.Equal("S-UK", ext.GetElementSelection().GetOptions().ShapeDbName);
        Assert.Equal("", ext.GetDataStore().elementSettings.GetUnitSystem());
    }

    [Fact]
    public void GetTemplatePath_CodePatternMetricFileAndBundledFallback()
    {
        // A unique root under the temp folder. Its cad.ini names the templates folder by absolute
        // path, so the CAD session finds the files written below.
        string root = Path.Combine(Path.GetTempPath(), "joins-" + Guid.NewGuid().ToString("N"));
        string templates = Path.Combine(root, "Cad", "Templates");
        Directory.CreateDirectory(templates);
        File.WriteAllText(Path.Combine(root, "Cad", "cad.ini"), "version=1\ntemplates=" + templates + "\n");
        // The engine root is taken from REX_ENGINE_ROOT. The old value is saved so that the
        // finally block restores it, and deletes the root, even when an assertion fails.
        string old = Environment.GetEnvironmentVariable("REX_ENGINE_ROOT");
        Environment.SetEnvironmentVariable("REX_ENGINE_ROOT", root);
        try
        {
            RebarDrawingExtension2 ext = NewExtension(REXInterfaceType.Rcb);
            // Metric units select the metric variants: the bundled REX_metric.dwt, and the
            // "-001_metric" file for en-US.
            ext.ThisApplication.Context2.Control.UnitsSystem = REXUnitsSystemType.Metric;
            // One template per regional. The US template's base name, US-001, is the one the
            // metric rule changes.
            ext.Settings.Templates.Add(new DReinfDrawingTemplate { Regional = "en-US", Template = "US-001.dwt", Description = "USA" });
            ext.Settings.Templates.Add(new DReinfDrawingTemplate { Regional = "en-GB", Template = "UK.dwt", Description = "UK" });

            // Without the CAD application: the bundled template for the host's units.
            string bundled = ext.GetTemplatePath("en-GB", null);
            Assert.StartsWith(ext.GetDataStore().environment.GetModulePath(REXEnvironment.PathType.BundleTemplates, "DReinfDrawing"), bundled);
            Assert.EndsWith("REX_metric.dwt", bundled);

            // The CAD session is attached only after the bundled case has been checked. The
            // template files are written next, so the lookups below can find them.
            RBCTCOMSERVERLib.RbctApplication cad = new RBCTCOMSERVERLib.RbctApplication();
            ext.CadApp = new RCadApp(cad.AutoCAD, cad.RCad);
            File.WriteAllText(Path.Combine(templates, "UK.dwt"), "");
            File.WriteAllText(Path.Combine(templates, "X_UK.dwt"), "");
            File.WriteAllText(Path.Combine(templates, "us-001_metric.dwt"), "");

            // For en-GB the template UK.dwt exists in the CAD folder, so its path is returned
            // instead of the bundled file.
            Assert.Equal(Path.Combine(templates, "UK.dwt"), ext.GetTemplatePath("en-GB", null));
            // The code's pattern: "*" is the template's base name, the extension is the template's.
            Assert.Equal(Path.Combine(templates, "X_UK.dwt"), ext.GetTemplatePath("en-GB", new DReinfDrawingCode { Template = "X_*" }));
            // Metric en-US takes the "-001_metric" file.
            Assert.Equal(Path.Combine(templates, "us-001_metric.dwt"), ext.GetTemplatePath("en-US", null));
            // A template file that does not exist falls back to the bundled one.
            Assert.EndsWith("REX_metric.dwt", ext.GetTemplatePath("en-GB", new DReinfDrawingCode { Template = "Y_*" }));
        }
        finally
        {
            Environment.SetEnvironmentVariable("REX_ENGINE_ROOT", old);
            Directory.Delete(root, true);
        }
    }

    /// <summary>
    /// A stub that fills both module roles. Compare and CompareReinforcement return 0 only for the
    /// same instance, so the equivalence test relies on elements sharing REXElementData objects.
    /// GetExtendedElementData returns null and Draw reports success.
    /// </summary>
    class Module : IAutomation, IDraw
    {
        public REXElementData GetElementData(object element) { return new REXElementData(); }
        public int Compare(REXElementData first, REXElementData second) { return first == second ? 0 : 1; }
        public REXElementData GetExtendedElementData(object element, ref object reinforcementSettings, ref string name, ref string mark, ref double volume, ref bool reinforcementExist, ref bool rexDataExist, ref List<object> levels, ref object material) { return null; }
        public int CompareReinforcement(REXElementData first, REXElementData second) { return first == second ? 0 : 1; }
        public void SetBoxModel(Dictionary<int, REX.Common.Revit.Geometry.REXBoundBoxRevitElement> boxes) { }
        public bool Draw(List<object> elements, bool group, object reinforcementSettings, ref string label) { return true; }
    }

    /// <summary>
    /// Elements each get a new Material; the equivalence test swaps these to compare elements whose
    /// materials differ.
    /// </summary>
    class Material
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Shared module definitions: Beams allows multiselection and Columns does not. Every selection
    /// built by Select offers both modules.
    /// </summary>
    static REXSelectionModule Beams = new REXSelectionModule { Name = "DReinfBeam", Type = ElementType.Beam, Multiselection = true };
    static REXSelectionModule Columns = new REXSelectionModule { Name = "DReinfColumn", Type = ElementType.Column, Multiselection = false };

    /// <summary>
    /// The id goes into both ElementID and Elements. The mark M and material C30 are the same for
    /// every element, so only the id, type, name and modules differ.
    /// </summary>
    static REXSelectionElement Element(int id, ElementType type, string name, params REXSelectionModule[] modules)
    {
        REXSelectionElement element = new REXSelectionElement { ElementType = type, Name = name, Mark = "M", Material = new Material { Name = "C30" } };
        element.ElementID.Add(id);
        element.Elements.Add(id);
        element.Modules.AddRange(modules);
        return element;
    }

    /// <summary>
    /// A selection of the given elements, each module ready and complete.
    /// </summary>
    static DrawingSettings Select(RebarDrawingExtension2 ext, params REXSelectionElement[] elements)
    {
        // Replaces the data store's selection with these elements, grouped by module. Each group
        // is marked ready and complete, and each element's tag is fetched once; the returned tags
        // are not kept.
        DrawingSettings settings = ext.GetDataStore().elementSettings.GetSelections();
        settings.SetSelection(new REXSelectionElements(new List<REXSelectionModule> { Beams, Columns }, elements));
        for (int i = 0; i < settings.GroupCount; i++)
        {
            settings[i].SetIsReady(true);
            settings[i].SetIsComplete(true);
            for (int j = 0; j < settings[i].GetElementCount(); j++)
                settings[i].GetElementTag(j);
        }
        return settings;
    }

    [Fact]
    public void AreElementsEquivalent_ByIdsOrByProperties()
    {
        // Analysis product: the ids alone decide.
        RebarDrawingExtension2 rsa = NewExtension(REXInterfaceType.Rcim);
        // Id 3 with different types and names counts as equivalent; ids 3 and 4 with the same type
        // and name do not.
        Assert.True(rsa.GetDataStore().elementSettings.GetSelections().AreElementsEquivalent(Element(3, ElementType.Beam, "A"), Element(3, ElementType.Column, "B")));
        Assert.False(rsa.GetDataStore().elementSettings.GetSelections().AreElementsEquivalent(Element(3, ElementType.Beam, "A"), Element(4, ElementType.Beam, "A")));

        RebarDrawingExtension2 ext = NewExtension(REXInterfaceType.Rcb);
        REXSelectionElement a = Element(1, ElementType.Beam, "B1", Beams);
        REXSelectionElement b = Element(2, ElementType.Beam, "B1", Beams);
        REXSelectionElement c = Element(3, ElementType.Beam, "B1", Beams);
        DrawingSettings settings = Select(ext, a, b, c);
        // The stub serves as both the automation and the drawing module of the beam group, so
        // comparisons go through its Compare methods.
        Module module = new Module();
        settings["DReinfBeam"].SetAutomation(module);
        settings["DReinfBeam"].SetDrawing(module);
        REXElementData geometry = new REXElementData();
        REXElementData reinforcement = new REXElementData();
        // All three elements share one geometry object and one reinforcement object. The stub's
        // Compare therefore returns 0, and a and b count as equivalent.
        foreach (REXSelectionElement e in new[] { a, b, c })
        {
            e.GeometricalData = geometry;
            e.REXData = reinforcement;
            e.REXDataExist = true;
        }
        Assert.True(settings.AreElementsEquivalent(a, b));

        // Each change below breaks equivalence on its own and is then undone: the mark, the
        // material, the geometry instance and the reinforcement instance.
        c.Mark = "N";
        Assert.False(settings.AreElementsEquivalent(a, c));
        c.Mark = "M";
        c.Material = new Material { Name = "C40" };
        Assert.False(settings.AreElementsEquivalent(a, c));
        c.Material = a.Material;
        c.GeometricalData = new REXElementData();
        Assert.False(settings.AreElementsEquivalent(a, c));
        c.GeometricalData = geometry;
        c.REXData = new REXElementData();
        Assert.False(settings.AreElementsEquivalent(a, c));
        // Without drawing data on both, matching geometry is enough.
        c.REXDataExist = false;
        a.REXDataExist = false;
        Assert.True(settings.AreElementsEquivalent(a, c));
        // A module not ready to process never groups.
        settings["DReinfBeam"].SetIsReady(false);
        Assert.False(settings.AreElementsEquivalent(a, b));
    }

    [Fact]
    public void GetRebarFamilyIds_BarsFirstThenNewStirrups()
    {
        RebarDrawingExtension2 ext = NewExtension(REXInterfaceType.Rcb);
        DrawingSettings settings = Select(ext, Element(1, ElementType.Beam, "B1", Beams), Element(2, ElementType.Beam, "B2", Beams));
        ReinforcementSettings first = new ReinforcementSettings();
        first.RstBarRebarBarFamilyId.AddRange(new[] { 5, 9 });
        first.RstStirRebarBarFamilyId.AddRange(new[] { 9, 12 });
        ReinforcementSettings second = new ReinforcementSettings();
        second.RstBarRebarBarFamilyId.AddRange(new[] { 7, 5 });
        second.RstStirRebarBarFamilyId.AddRange(new[] { 12, 3 });
        settings[0].GetElementTag(0).ReinforcementOptions = first;
        settings[0].GetElementTag(1).ReinforcementOptions = second;

        // Bar ids come first, then stirrup ids, and each id appears only once. First gives 5 and
        // 9, second adds 7 (5 is already there), then stirrups add 12 and 3 (9 and the second 12
        // are repeats): 5, 9, 7, 12, 3.
        Assert.Equal(new List<int> { 5, 9, 7, 12, 3 }, settings.GetRebarFamilyIds());
        // Both beams sit in group 0, so deactivating it leaves no ids at all.
        settings[0].SetIsActive(false);
        Assert.Empty(settings.GetRebarFamilyIds());
    }

    [Fact]
    public void PruneSelection_DropsModulesNotReadyAndElementsOfOtherKinds()
    {
        RebarDrawingExtension2 ext = NewExtension(REXInterfaceType.Rcb);
        REXSelectionElement beam = Element(1, ElementType.Beam, "B1", Beams);
        REXSelectionElement column = Element(2, ElementType.Column, "C1", Columns);
        DrawingSettings settings = Select(ext, beam, column);
        RcadReinforcementDrawer drawer = new RcadReinforcementDrawer(ext);

        // With the column module not ready, pruning returns true and keeps only the beam group.
        settings["DReinfColumn"].SetIsReady(false);
        Assert.True(drawer.PruneSelection());
        Assert.Equal(1, settings.GroupCount);
        Assert.Equal("DReinfBeam", settings[0].GetTitle());
        Assert.Equal(0, (int)column.ElementType);
        // SelectedElements is expected to hold only the beam.
        Assert.Equal(1, settings.SelectedElements.Count);

        // An element whose kind the module no longer takes leaves the group; an empty group goes.
        beam.ElementType = ElementType.Column;
        // The beam's new kind no longer matches the Beams module, so its group empties and is
        // removed. PruneSelection returns false once no group is left.
        Assert.False(drawer.PruneSelection());
        Assert.Equal(0, settings.GroupCount);
    }

    [Fact]
    public void UpdateSelectionState_MacroModeFollowsMultiselection()
    {
        RebarDrawingExtension2 ext = NewExtension(REXInterfaceType.Rcb);
        DrawingSettings settings = Select(ext, Element(1, ElementType.Beam, "B1", Beams), Element(2, ElementType.Column, "C1", Columns));
        RcadReinforcementDrawer drawer = new RcadReinforcementDrawer(ext);
        // The beam module allows multiselection, so macro mode is switched on.
        Assert.True(drawer.UpdateSelectionState());
        Assert.True(settings.GetMacroMode());

        // Without a multiselection module every element gets the selection's reinforcement settings.
        RebarDrawingExtension2 single = NewExtension(REXInterfaceType.Rcb);
        DrawingSettings columns = Select(single, Element(2, ElementType.Column, "C1", Columns));
        // A selection with only the column module leaves macro mode off.
        Assert.True(new RcadReinforcementDrawer(single).UpdateSelectionState());
        Assert.False(columns.GetMacroMode());
        // Assert.Same checks identity: the element's options are the very object the selection
        // holds, not an equal copy.
        Assert.Same(single.GetElementSelection().GetReinforcementSettings(), columns[0].GetElementTag(0).ReinforcementOptions);
    }
}
