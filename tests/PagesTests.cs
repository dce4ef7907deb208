/*
 * Drives the extension's window through its pages. Each test starts the host command on a scripted
 * model, reaches page controls by name and sets values as a user would. It then calls OnSetData to
 * push those values into the extension's data store and checks what was stored. Models are built
 * by formatting Beam into text after BarTypes. The General page's option rules are checked by
 * setting the page's flags and the selection's modes directly and asking the page to recompute.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using App.Selection;
using ProjectRegistry;
using ProjectStorage;
using Rebar.Selection;
using REX.Elements.Resources.Dialogs;
using REX.API;
using ReinforcementDrawing;
using REX.DReinfDrawing.Resources.Dialogs;
using Xunit;

/// <summary>
/// The window's pages (General, Elements, Mapping) doing their work through the extension, and the option-state rules
/// of the General page.
/// </summary>
public class PagesTests
{
    /// <summary>
    /// Three bar types, with ids 11, 12 and 13. The beam text refers to them by id: 12 and 11 as
    /// bars, 13 as stirrups. A test that edits those lists, as the mapping test adds 99, changes
    /// which ids have an element.
    /// </summary>
    internal const string BarTypes = "[RebarBarType 11]\nName = 12M\nBar Diameter = 12\n\n[RebarBarType 12]\nName = 20M\nBar Diameter = 20\n\n"
        + "[RebarBarType 13]\nName = 10M\nBar Diameter = 10\n\n";
    /// <summary>
    /// Placeholders: {0} is the element id, {1} the width, {2} the height (both also used in the
    /// name) and {3} the mark. For example, 101, 300, 600, "B1" gives a 300 x 600mm beam marked B1.
    /// Two beams formatted with the same size and mark count as equivalent and are grouped.
    /// </summary>
    internal const string Beam = "[FamilyInstance {0}]\nName = {1} x {2}mm\nCategory = Structural Framing\nStructural Type = Beam\nBar Types = 12, 11\n"
        + "Stirrup Types = 13\nMark = {3}\nWidth = {1}\nHeight = {2}\nLength = 6000\nStructural Material = C30/37\nSelected = yes\n\n";

    /// <summary>
    /// Runs the host's command and returns the extension behind the window it opened.
    /// </summary>
    internal static RebarDrawingExtension2 Start(EngineRun run)
    {
        return (RebarDrawingExtension2)run.Start().ThisExtension;
    }

    internal static T Page<T>(RebarDrawingExtension2 ext, string name) where T : Control
    {
        // A page is the dialog control of the layout item with that name; the cast fails if the
        // page type does not match.
        return (T)ext.Layout.GetItem(name).Dialog;
    }

    internal static T Find<T>(Control page, string name) where T : Control
    {
        // Passing true makes Controls.Find search nested controls as well. An empty result makes
        // [0] throw, so a renamed control fails the test at this point.
        return (T)page.Controls.Find(name, true)[0];
    }

    [Fact]
    public void General_ChoicesAreWrittenBackAndFoundAgainForTheProject()
    {
        using (EngineRun run = new EngineRun(BarTypes + string.Format(Beam, 101, 300, 600, "B1")))
        {
            RebarDrawingExtension2 ext = Start(run);
            ComboBox country = Find<ComboBox>(Page<SubControlGeneral>(ext, "General"), "comboBoxCountry");
            // The country box starts on United States for this model.
            Assert.Equal("United States", country.Text);

            country.SelectedItem = "United Kingdom";
            // The drawing that the CAD application has open (Engine/Cad/cad.ini).
            Find<ComboBox>(Page<SubControlGeneral>(ext, "General"), "comboBoxProjekt").SelectedItem = "Office.dwg";
            // OnSetData pushes the page's choices into the data store and into the stored project
            // settings.
            ext.OnSetData();

            Assert.Equal("en-GB", ext.GetDataStore().elementSettings.GetRegional());
            // The choices are stored under the product handler's project id, which lets a second
            // start on the same model find them again.
            ProjectSettings stored = ProjectLookup.FindProjectSettings(ext.GetProductHandler().GetProjectId());
            Assert.Equal("en-GB", stored.GetRegional());
            Assert.Equal("Office.dwg", stored.GetProjectName());

            // Started again on the same model, the page shows the stored choice.
            EngineRun.CloseForms();
            RebarDrawingExtension2 again = Start(run);
            Assert.Equal("United Kingdom", Find<ComboBox>(Page<SubControlGeneral>(again, "General"), "comboBoxCountry").Text);
            Assert.Equal("en-GB", again.GetDataStore().elementSettings.GetRegional());

            // A template file chosen before stays chosen when the browse dialog is cancelled.
            again.GetDataStore().elementSettings.SetTemporaryFile(true);
            // The browse dialog opened by PerformClick is modal, so this timer ticks from inside
            // its loop. Each tick closes every open form except the extension's own window.
            // Because the handler never stops the timer, it keeps ticking every 200 ms until it is
            // disposed.
            Timer cancel = new Timer { Interval = 200 };
            cancel.Tick += delegate
            {
                foreach (Form form in EngineRun.OpenForms())
                    if (!(form is REX.Common.REXExtensionForm))
                        form.Close();
            };
            cancel.Start();
            Find<Button>(Page<SubControlGeneral>(again, "General"), "ButtonSelect").PerformClick();
            cancel.Dispose();
            Assert.True(again.GetDataStore().elementSettings.IsTemporaryFile());
        }
    }

    [Fact]
    public void Elements_EquivalentElementsMakeOneGroup()
    {
        using (EngineRun run = new EngineRun(BarTypes + string.Format(Beam, 101, 300, 600, "B1") + string.Format(Beam, 102, 300, 600, "B1")
            + string.Format(Beam, 103, 400, 800, "B2")))
        {
            RebarDrawingExtension2 ext = Start(run);
            // Beams 101 and 102 share size and mark B1 while 103 differs. The result is two groups
            // holding 2 and 1 elements, in model order.
            ext.OnSetData();

            SelectionState beams = ext.GetDataStore().elementSettings.GetSelections()["DReinfBeam"];
            Assert.Equal(2, beams.SelectedItems.Count);
            Assert.Equal(new[] { 2, 1 }, new[] { beams.SelectedItems[0].Elements.Count, beams.SelectedItems[1].Elements.Count });
            Assert.Equal("B1", beams.SelectedItems[0].Elements[0].Mark);
            Assert.Equal("B2", beams.SelectedItems[1].Elements[0].Mark);
        }
    }

    [Fact]
    public void Mapping_ChosenDatabaseBarsAreWrittenIntoTheSettings()
    {
        // Bar type 99 has no element in the model.
        using (EngineRun run = new EngineRun(BarTypes + string.Format(Beam, 101, 300, 600, "B1").Replace("12, 11", "12, 99, 11")))
        {
            RebarDrawingExtension2 ext = Start(run);
            // The grid is the first control in the mapping panel. "as" gives null instead of
            // throwing when that control is something else, and NotNull then fails the test.
            DataGridView grid = Find<Panel>(Page<SubControlMapping>(ext, "Mapping"), "panelMapping").Controls[0] as DataGridView;
            Assert.NotNull(grid);
            // Row 0 is the beam's first bar type, id 12, whose name is 20M.
            Assert.Equal("20M", grid.Rows[0].Cells["Type"].Value);

            // Only this row is set by hand; the other rows keep whatever the page proposes.
            grid.Rows[0].Cells["Bar"].Value = "ASTM A615 / #8";
            ext.OnSetData();

            // The four lists follow the same order. The hand-picked #8 lands on id 12, the entry
            // for 99 stays empty, and ids 11 and 13 are expected to get #4 and #3.
            REX.API.Reinforcement.ReinforcementSettings settings = ext.GetElementSelection().GetReinforcementSettings();
            // The beam's bar types 12, 99, 11 and its stirrup type 13, in that order.
            Assert.Equal(new[] { "#8", "", "#4", "#3" }, settings.RsaBarDiamName.ToArray());
            Assert.Equal(new[] { "Grade 60", "", "Grade 60", "Grade 60" }, settings.RsaBarSteel.ToArray());

            // Stirrup ids alone (the bar list null), one of them without an element.
            settings = new REX.API.Reinforcement.ReinforcementSettings { RstBarRebarBarFamilyId = null };
            settings.RstStirRebarBarFamilyId.AddRange(new[] { 99, 13 });
            // The mapper is used here without the window, given a database name directly. The null
            // bar list does not stop the stirrup names from being filled.
            new App.Rebar.RebarMapper(ext, settings, "ASTM A615").ApplyMapping();
            Assert.Equal(new[] { "", "#3" }, settings.RsaStirDiamName.ToArray());
        }
    }

    [Fact]
    public void Naming_ListsTheSelectionsElementTypes()
    {
        // EngineRun.Column adds a column, so the selection holds one beam and one column, and the
        // Naming page lists both types, beam first.
        using (EngineRun run = new EngineRun(BarTypes + string.Format(Beam, 101, 300, 600, "B1") + EngineRun.Column))
        {
            RebarDrawingExtension2 ext = Start(run);
            Assert.True(ext.Layout.GetItem("Naming").Visible);
            NamingPage page = Assert.IsType<NamingPage>(Find<Panel>(Page<SubControlNaming>(ext, "Naming"), "panelNaming").Controls[0]);
            Assert.Equal(new List<ElementType> { ElementType.Beam, ElementType.Column }, page.ElementTypes);
        }
    }

    [Fact]
    public void General_OptionStates()
    {
        using (EngineRun run = new EngineRun(BarTypes + string.Format(Beam, 101, 300, 600, "B1") + EngineRun.Column))
        {
            RebarDrawingExtension2 ext = Start(run);
            SubControlGeneral general = Page<SubControlGeneral>(ext, "General");
            CheckBox import = Find<CheckBox>(general, "checkBoxAutoDWGImport");
            CheckBox formOnly = Find<CheckBox>(general, "checkBoxFormOnly");
            CheckBox positioning = Find<CheckBox>(general, "checkBoxUserPositioning");
            // The page reads macro mode and the current entry from this object. The test sets them
            // here and then calls UpdateOptionStates to make the page recompute.
            DrawingSettings selections = ext.GetDataStore().elementSettings.GetSelections();

            // DWG import follows the value only while the settings file allows it.
            general.DWGImportEnabled = false;
            Assert.False(import.Enabled);
            general.DWGImportEnabled = true;
            Assert.True(import.Enabled);
            import.Checked = true;
            // Once the settings file turns import off, setting the page flag back to true leaves
            // the box disabled and also clears its tick.
            ext.Settings.General.DWGImport = false;
            general.DWGImportEnabled = true;
            Assert.False(import.Enabled);
            Assert.False(import.Checked);

            // Macro mode: no user positioning, formwork-only left as it is.
            selections.SetMacroMode(true);
            // Every box is set to true first, so the asserts show which ones the recompute
            // changes.
            positioning.Enabled = positioning.Checked = true;
            formOnly.Checked = true;
            formOnly.Enabled = true;
            general.UpdateOptionStates(null);
            Assert.False(positioning.Enabled);
            Assert.False(positioning.Checked);
            Assert.True(formOnly.Checked && formOnly.Enabled);

            // Otherwise positioning is offered; formwork-only is free for a module with element data and
            // multiselection, and forced on for one without.
            selections.SetMacroMode(false);
            // DReinfBeam is the module with multiselection. DReinfColumn, chosen below, is the
            // case without it.
            selections.CurrentEntry = selections["DReinfBeam"];
            general.UpdateOptionStates(null);
            Assert.True(positioning.Enabled);
            Assert.False(positioning.Checked);
            Assert.True(formOnly.Enabled);
            Assert.False(formOnly.Checked);

            selections.CurrentEntry = selections["DReinfColumn"];
            general.UpdateOptionStates(null);
            Assert.False(formOnly.Enabled);
            Assert.True(formOnly.Checked);
        }
    }
}
