/*
 * Runs the analysis-host start from start to finish. An EngineRun holds a model of two equal beams
 * and one column. The host's input, which names only the two beams, is written into a fresh
 * REXContext, and REX.DReinfDrawing.Application is created from that context. The test then reads
 * back what the extension took from the input, sends OK to the shown window and checks the
 * components in the CAD document.
 */
using System.Windows.Forms;
using Autodesk.REX.Framework;
using DrawingExtensions;
using RBCTCOMSERVERLib;
using ReinforcementDrawing;
using REX.Common;
using REX.Common.Robot;
using Xunit;

/// <summary>
/// The analysis host's start: the engine creates REX.DReinfDrawing.Application with the host's input in the context,
/// and OK draws the handed-on beams in the CAD application's document.
/// </summary>
public class AnalysisStartTests
{
    /// <summary>
    /// Beams 101 and 102 have the same name, mark, size, bar type and material, so their drawings
    /// should come out alike; column 201 is marked selected but is never named in the input.
    /// </summary>
    const string Model =
        "[RebarBarType 11]\nName = 12M\nBar Diameter = 12\n\n" +
        "[FamilyInstance 101]\nName = 300 x 600mm\nCategory = Structural Framing\nStructural Type = Beam\nBar Types = 11\nMark = B1\nWidth = 300\nHeight = 600\nLength = 6000\nStructural Material = Concrete C30/37\nSelected = yes\n\n" +
        "[FamilyInstance 102]\nName = 300 x 600mm\nCategory = Structural Framing\nStructural Type = Beam\nBar Types = 11\nMark = B1\nWidth = 300\nHeight = 600\nLength = 6000\nStructural Material = Concrete C30/37\nSelected = yes\n\n" +
        "[FamilyInstance 201]\nName = 400 x 400mm\nCategory = Structural Columns\nStructural Type = Column\nMark = C1\nWidth = 400\nDepth = 400\nLength = 3500\nStructural Material = Concrete C30/37\nSelected = yes\n";

    [Fact]
    public void AnalysisHostStart_TakesTheHostInputLeavesOutNaming_AndOKDrawsInTheCadDocument()
    {
        // The using block disposes the EngineRun, and with it the model, when the test ends.
        using (EngineRun engine = new EngineRun(Model))
        {
            // The analysis host's input for its selected beams (the column it does not hand on).
            RobotReinfSettings input = new RobotReinfSettings();
            input.FromRobot = true;
            input.ReinfCode = "BS 8110";
            input.BarDbName = "BS 4449";
            input.ShapeDbName = "BS 8666";
            input.CultureInfoName = "en-GB";
            input.ElementIDs.AddRange(new[] { 101, 102 });
            input.ElementNames.AddRange(new[] { "Beam 101", "Beam 102" });
            REXContext ctx = new REXContext();
            // Rcim marks the product as the analysis host, and the layout checks below depend on
            // that.
            ctx.Product.Type = REXInterfaceType.Rcim;
            // BarHandler reads the host application from this key of the product's objects.
            ctx.Product.Objects[BarHandler.HostObjectKey] = engine.Host.Application;
            // The input goes into the context before the application is created, because Create
            // reads it from there.
            Assert.True(input.Write(ref ctx));

            REX.DReinfDrawing.Application application = new REX.DReinfDrawing.Application();
            Assert.True(application.Create(ref ctx));

            RebarDrawingExtension2 ext = (RebarDrawingExtension2)application.ApplicationRef.GetExtension();
            Assert.IsType<BarHandler>(ext.GetProductHandler());
            // Only the two ids in ElementIDs become selections, even though the model marks column
            // 201 as selected too.
            Assert.Equal(2, ext.GetDataStore().elementSettings.GetSelections().SelectedElements.Count);
            Assert.Equal("BS 8666", ext.GetElementSelection().GetOptions().ShapeDbName);
            // The region comes from ReinfCode and the regional setting from CultureInfoName.
            Assert.Equal("BS 8110", ext.GetDataStore().elementSettings.GetRegion());
            Assert.Equal("en-GB", ext.GetDataStore().elementSettings.GetRegional());
            Assert.NotNull(ext.Layout.GetItem("Mapping"));
            // Under the analysis host the layout has a Mapping item but no Naming item.
            Assert.Null(ext.Layout.GetItem("Naming"));

            application.Show();
            REXCommand ok = new REXCommand(REXCommandType.OK);
            // Command returns an object, so the boxed result is compared with true.
            Assert.Equal(true, ext.Command(ref ok));
            // This handles the window messages still queued after OK before the window's state is
            // checked.
            Application.DoEvents();

            // The window closed after the run, which ends as a success; the analysis product groups its beams by id.
            Assert.Equal(REXResultType.Success, ctx.Extension.Result);
            Assert.False(((Form)ext.GetForm()).Visible);
            RbctAcadDocument drawing = (RbctAcadDocument)((RbctAutoCADClass)ext.ASD.AutoCAD).ActiveDocument;
            // The test expects two labelled components rather than one grouped component with a
            // count in its title.
            Assert.Equal(new[] { "DReinfBeam 1", "DReinfBeam 2" }, drawing.Database.Components.ConvertAll(c => c.Label));
            // The two beams match in every drawn property, so their components get the same lines.
            Assert.Equal(drawing.Database.Components[0].Lines, drawing.Database.Components[1].Lines);
            Assert.Contains("Section: 300 x 600", drawing.Database.Components[0].Lines);
            // DWG transfer is the BIM host's only.
            Assert.False(ext.ExportDwg());
            Assert.False(ext.ImportDwg());
        }
    }
}
