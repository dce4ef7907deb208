using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.REX.Framework;
using Autodesk.Revit.UI;
using DrawingExtensions;
using ReinforcementDrawing;
using REX.Common;
using REX.Common.Robot;
using Xunit;

/// <summary>
/// The analysis host's start: the engine creates REX.DReinfDrawing.Application with the host's input in the context.
/// </summary>
public class AnalysisStartTests
{
    const string Model =
        "[ProjectInfo 1]\nName = Project Information\n\n" +
        "[RebarBarType 11]\nName = 12M\nBar Diameter = 12\n\n" +
        "[FamilyInstance 101]\nName = 300 x 600mm\nCategory = Structural Framing\nStructural Type = Beam\nBar Types = 11\nMark = B1\nWidth = 300\nHeight = 600\nLength = 6000\nStructural Material = Concrete C30/37\nSelected = yes\n\n" +
        "[FamilyInstance 102]\nName = 300 x 600mm\nCategory = Structural Framing\nStructural Type = Beam\nBar Types = 11\nMark = B1\nWidth = 300\nHeight = 600\nLength = 6000\nStructural Material = Concrete C30/37\nSelected = yes\n\n" +
        "[FamilyInstance 201]\nName = 400 x 400mm\nCategory = Structural Columns\nStructural Type = Column\nMark = C1\nWidth = 400\nDepth = 400\nLength = 3500\nStructural Material = Concrete C30/37\nSelected = yes\n";

    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        foreach (string folder in Directory.GetDirectories(from))
            Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
    }

    [Fact]
    public void AnalysisHostStart_TakesTheHostInputAndLeavesOutNaming()
    {
        string root = Path.Combine(Path.GetTempPath(), "joins-" + Guid.NewGuid().ToString("N"));
        Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Engine"), root);
        string old = Environment.GetEnvironmentVariable("REX_ENGINE_ROOT");
        Environment.SetEnvironmentVariable("REX_ENGINE_ROOT", root);
        REXExtension.MessageLog = new List<string>();
        try
        {
            string model = Path.Combine(root, "model.txt");
            File.WriteAllText(model, Model);
            UIApplication host = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            host.OpenAndActivateDocument(model);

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
            ctx.Product.Type = REXInterfaceType.Rcim;
            ctx.Product.Objects[BarHandler.HostObjectKey] = host.Application;
            Assert.True(input.Write(ref ctx));

            REX.DReinfDrawing.Application application = new REX.DReinfDrawing.Application();
            Assert.True(application.Create(ref ctx));

            RebarDrawingExtension2 ext = (RebarDrawingExtension2)application.ApplicationRef.GetExtension();
            Assert.IsType<BarHandler>(ext.GetProductHandler());
            Assert.Equal(2, ext.GetDataStore().elementSettings.GetSelections().SelectedElements.Count);
            Assert.Equal("BS 8666", ext.GetElementSelection().GetOptions().ShapeDbName);
            Assert.Equal("BS 8110", ext.GetDataStore().elementSettings.GetRegion());
            Assert.Equal("en-GB", ext.GetDataStore().elementSettings.GetRegional());
            Assert.NotNull(ext.Layout.GetItem("Mapping"));
            Assert.Null(ext.Layout.GetItem("Naming"));
            // DWG transfer is the BIM host's only.
            Assert.False(ext.ExportDwg());
            ext.OnClose();
        }
        finally
        {
            REXExtension.MessageLog = null;
            Environment.SetEnvironmentVariable("REX_ENGINE_ROOT", old);
            try { Directory.Delete(root, true); } catch (IOException) { }
        }
    }
}
