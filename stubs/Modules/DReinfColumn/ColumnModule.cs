// Stand-in for the column drawing module (DReinfColumn): the standard module, run once through its "RCad" command for the element the context names.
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
        /// Draws the host's selected columns as one component, named and numbered as the drawing data in the context
        /// says, with the reinforcement settings of the context.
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
            MemberGeometry geometry = null;
            MemberReinforcement bars = null;
            int count = 0;
            foreach (REXSelectionElement element in group.Elements)
            {
                foreach (object host in element.Elements)
                {
                    MemberGeometry g = Members.ReadGeometry(host);
                    if (g == null)
                        continue;
                    if (geometry == null)
                    {
                        object s = null, material = null;
                        string name = null, mark = null;
                        double volume = 0;
                        bool exist = false, rexData = false;
                        List<object> levels = null;
                        geometry = g;
                        bars = Members.ReadReinforcement(host, ref s, ref name, ref mark, ref volume, ref exist, ref rexData, ref levels, ref material);
                    }
                    count++;
                }
            }
            if (geometry == null)
                return false;

            List<string> lines = new List<string>();
            lines.Add("Column " + drawingData.ElementName + " " + drawingData.Position + (count > 1 ? " x" + count : ""));
            lines.Add("Section: " + Members.Size(geometry.Width) + " x " + Members.Size(geometry.Height));
            lines.Add("Height: " + Members.Size(geometry.Length));
            Members.SettingsLines(settings, lines);
            if (drawingData.DrawFormworkOnly || (settings != null && settings.FormworkOnly))
                lines.Add("Formwork only");
            else
            {
                lines.Add("Bars: " + Members.Bars(bars.BarTypeIds, bars.BarTypeNames, settings != null ? settings.RstBarRebarBarFamilyId : null, settings != null ? settings.RsaBarDiamName : null));
                lines.Add("Stirrups: " + Members.Bars(bars.StirrupTypeIds, bars.StirrupTypeNames, settings != null ? settings.RstStirRebarBarFamilyId : null, settings != null ? settings.RsaStirDiamName : null));
            }
            Members.DrawComponent(context, "DReinfColumn", geometry.Width, geometry.Length, lines);
            return true;
        }
    }
}
