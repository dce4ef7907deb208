using System.Reflection;
using System.Windows.Forms;
using ProjectRegistry;
using ReinforcementDrawing;
using REX.DReinfDrawing.Resources.Dialogs;
using Xunit;

/// <summary>
/// Tool data: the window's choices saved through the menu's Save into the model and brought back by the next start.
/// </summary>
public class ToolDataTests
{
    static void ClickSave(RebarDrawingExtension2 extension)
    {
        MainControl control = extension.GetMainControl();
        ToolStripMenuItem save = (ToolStripMenuItem)typeof(MainControl).GetField("MenuItemSave", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
        save.PerformClick();
    }

    static CheckBox FormworkOnly(RebarDrawingExtension2 extension)
    {
        return PagesTests.Find<CheckBox>(PagesTests.Page<SubControlGeneral>(extension, "General"), "checkBoxFormOnly");
    }

    /// <summary>
    /// Closes the window and starts the tool again on the saved model, as a new host process does.
    /// </summary>
    static RebarDrawingExtension2 StartAgain(EngineRun run)
    {
        EngineRun.CloseForms();
        ProjectLookup.Projects.Clear();
        return PagesTests.Start(run);
    }

    [Fact]
    public void SavedChoicesComeBackAtTheNextStartAndBlocksBeforeVersion1AreSkipped()
    {
        using (EngineRun run = new EngineRun(PagesTests.BarTypes + string.Format(PagesTests.Beam, 101, 300, 600, "B1")))
        {
            RebarDrawingExtension2 extension = PagesTests.Start(run);
            Assert.False(FormworkOnly(extension).Checked);
            FormworkOnly(extension).Checked = true;
            extension.GetResultsStore().PrimaryValue = 2.5;
            ClickSave(extension);
            FormworkOnly(extension).Checked = false;

            RebarDrawingExtension2 again = StartAgain(run);
            Assert.True(FormworkOnly(again).Checked);
            Assert.True(again.GetDataStore().elementSettings.DrawingData.DrawFormworkOnly);
            Assert.Equal(2.5, again.GetResultsStore().PrimaryValue);

            // Blocks written as version 0 carry nothing the current code reads.
            again.GetDataStore().VersionCurrent = 0;
            again.GetResultsStore().VersionCurrent = 0;
            ClickSave(again);
            RebarDrawingExtension2 third = StartAgain(run);
            Assert.False(FormworkOnly(third).Checked);
            Assert.Equal(0.0, third.GetResultsStore().PrimaryValue);
        }
    }
}
