using System.Reflection;
using System.Windows.Forms;
using ReinforcementDrawing;
using REX.DReinfDrawing;
using REX.DReinfDrawing.Resources.Dialogs;
using REX.Drawing;
using Xunit;

/// <summary>
/// Tool data job: the data and results blocks saved through the menu's Save path and loaded back.
/// </summary>
public class ToolDataTests
{
    static void ClickSave(RebarDrawingExtension2 extension)
    {
        MainControl control = extension.GetMainControl();
        ToolStripMenuItem save = (ToolStripMenuItem)typeof(MainControl).GetField("MenuItemSave", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
        save.PerformClick();
    }

    [Fact]
    public void SavedToolDataLoadsBackAndBlocksBeforeVersion1LeaveCurrentValues()
    {
        RebarDrawingExtension2 extension = (RebarDrawingExtension2)new FoundationApplication().GetExtension();
        RCADDrawingData drawing = extension.GetDataStore().elementSettings.L5yjXvArc();
        drawing.AxisVertical = "C";
        drawing.CultureInfoName = "fr-FR";
        extension.GetResultsStore().PrimaryValue = 2.5;
        extension.GetResultsStore().SecondaryValue = 7.0;
        ClickSave(extension);

        drawing.AxisVertical = "A";
        drawing.CultureInfoName = "en-US";
        extension.GetResultsStore().PrimaryValue = 0.0;
        extension.GetResultsStore().SecondaryValue = 0.0;
        Assert.True(extension.System.LoadFromFile(false));
        Assert.Equal("C", drawing.AxisVertical);
        Assert.Equal("fr-FR", drawing.CultureInfoName);
        Assert.Equal(2.5, extension.GetResultsStore().PrimaryValue);
        Assert.Equal(7.0, extension.GetResultsStore().SecondaryValue);

        // Blocks written as version 0 carry nothing the current code reads.
        extension.GetDataStore().VersionCurrent = 0;
        extension.GetResultsStore().VersionCurrent = 0;
        ClickSave(extension);
        extension.GetDataStore().VersionCurrent = 1;
        extension.GetResultsStore().VersionCurrent = 1;
        drawing.AxisVertical = "D";
        extension.GetResultsStore().PrimaryValue = 4.0;
        Assert.True(extension.System.LoadFromFile(false));
        Assert.Equal("D", drawing.AxisVertical);
        Assert.Equal(4.0, extension.GetResultsStore().PrimaryValue);
    }
}
