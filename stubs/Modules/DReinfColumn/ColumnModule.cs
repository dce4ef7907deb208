// Stand-in for the column drawing module (DReinfColumn): the standard module, run once through its "RCad" command; it draws the selected columns of the
// host, one component per group of equal columns.
using System.Collections.Generic;
using Autodesk.REX.Framework;
using DrawingModules;
using REX.API.Reinforcement;
using REX.Common;
using REX.Drawing;
using REX.Selection;

namespace DReinfColumn
{
    /// <summary>
    /// What the engine creates when it loads the module.
    /// </summary>
    public class Application : REXFoundationApplication
    {
        protected override void OnCreateApplication()
        {
            ApplicationRef = new ColumnApplication();
        }
    }

    internal class ColumnApplication : REXApplication
    {
        private ColumnExtension extension;

        public override REXExtension GetExtension()
        {
            return extension ?? (extension = new ColumnExtension(this));
        }
    }

    internal class ColumnExtension : REXExtension
    {
        public ColumnExtension(REXApplication App) : base(App)
        {
        }

        public override string OnGetText(string id)
        {
            return Members.Text(id);
        }

        /// <summary>
        /// DoCommand "RCad" draws; the rest is the engine's.
        /// </summary>
        public override object Command(ref REXCommand e)
        {
            if (e.Type == REXCommandType.DoCommand && (e.CommandObject as string) == "RCad")
                return DrawColumns();
            return base.Command(ref e);
        }

        /// <summary>
        /// Draws the host's selected columns of the context's module, one component per group of equal columns (name,
        /// mark, size and bar types) with its count, with the reinforcement settings and drawing data of the context.
        /// </summary>
        private bool DrawColumns()
        {
            REXContext context = ThisContext;
            RCADDrawingData drawingData = new RCADDrawingData();
            if (!drawingData.Read(ref context))
                return false;
            ReinforcementSettings settings = new ReinforcementSettings();
            if (!settings.Read(ref context))
                settings = null;

            REXSelectionGroupData group = new REXSelection(ThisProduct, Revit.Application()).Get(0, "").GetGroupByModule()[context.Extension.Name];
            if (group == null)
                return false;
            List<ColumnGroup> columns = new List<ColumnGroup>();
            foreach (REXSelectionElement element in group.Elements)
            {
                foreach (object host in element.Elements)
                {
                    MemberGeometry geometry = Members.ReadGeometry(host);
                    if (geometry == null)
                        continue;
                    object s = null, material = null;
                    string name = null, mark = null;
                    double volume = 0;
                    bool exist = false, rexData = false;
                    List<object> levels = null;
                    MemberReinforcement bars = Members.ReadReinforcement(host, ref s, ref name, ref mark, ref volume, ref exist, ref rexData, ref levels, ref material);
                    ColumnGroup same = columns.Find(c => c.Name == name && c.Mark == mark && Members.CompareGeometry(c.Geometry, geometry) == 0
                        && Members.CompareReinforcement(c.Bars, bars) == 0);
                    if (same != null)
                        same.Count++;
                    else
                        columns.Add(new ColumnGroup { Name = name, Mark = mark, Geometry = geometry, Bars = bars, Count = 1 });
                }
            }

            foreach (ColumnGroup column in columns)
            {
                List<string> lines = new List<string>();
                lines.Add("Column " + column.Name + (string.IsNullOrEmpty(column.Mark) ? "" : " " + column.Mark) + (column.Count > 1 ? " x" + column.Count : ""));
                lines.Add("Section: " + Members.Size(column.Geometry.Width) + " x " + Members.Size(column.Geometry.Height));
                lines.Add("Height: " + Members.Size(column.Geometry.Length));
                Members.SettingsLines(settings, lines);
                if (drawingData.DrawFormworkOnly || (settings != null && settings.FormworkOnly))
                    lines.Add("Formwork only");
                else
                {
                    lines.Add("Bars: " + Members.Bars(column.Bars.BarTypeIds, column.Bars.BarTypeNames, settings != null ? settings.RstBarRebarBarFamilyId : null, settings != null ? settings.RsaBarDiamName : null));
                    lines.Add("Stirrups: " + Members.Bars(column.Bars.StirrupTypeIds, column.Bars.StirrupTypeNames, settings != null ? settings.RstStirRebarBarFamilyId : null, settings != null ? settings.RsaStirDiamName : null));
                }
                if (drawingData.UserPositioning)
                    lines.Add("Placed by hand");
                Members.DrawComponent(context, "DReinfColumn", column.Geometry.Width, column.Geometry.Length, lines);
            }
            return columns.Count > 0;
        }
    }

    /// <summary>
    /// Equal columns drawn as one component.
    /// </summary>
    internal class ColumnGroup
    {
        public string Name;
        public string Mark;
        public MemberGeometry Geometry;
        public MemberReinforcement Bars;
        public int Count;
    }
}
