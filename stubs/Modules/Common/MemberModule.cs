// Stand-in for what the drawing modules share: the element data they read from a host element and the labelled component they draw into the CAD document.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Autodesk.REX.Framework;
using Autodesk.Revit.DB;
using RBCTCOMSERVERLib;
using REX.API;
using REX.API.Reinforcement;

namespace DrawingModules
{
    /// <summary>
    /// The geometry of one member: its section (width x depth) and length, from the host element.
    /// </summary>
    internal class MemberGeometry : REXElementData
    {
        public double Width;
        public double Height;
        public double Length;
    }

    /// <summary>
    /// The reinforcement a member carries: the host's bar types of its longitudinal bars and stirrups.
    /// </summary>
    internal class MemberReinforcement : REXElementData
    {
        public List<int> BarTypeIds = new List<int>();
        public List<int> StirrupTypeIds = new List<int>();
        public List<string> BarTypeNames = new List<string>();
        public List<string> StirrupTypeNames = new List<string>();
        public List<double> BarDiameters = new List<double>();
        public List<double> StirrupDiameters = new List<double>();
    }

    /// <summary>
    /// The material of a member as the host names it.
    /// </summary>
    public class MemberMaterial
    {
        public MemberMaterial(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// Reads members from host elements and draws them into the active CAD document.
    /// </summary>
    internal static class Members
    {
        // Longitudinal bars per member and the stirrup spacing the volume is computed with.
        const int BarsPerMember = 4;
        const double StirrupSpacing = 200.0;

        static System.Resources.ResourceManager texts;

        /// <summary>
        /// A string of the module's resources, &lt;module&gt;.Resources.Strings.RCADTXT.
        /// </summary>
        public static string Text(string id)
        {
            if (texts == null)
                texts = new System.Resources.ResourceManager(typeof(Members).Assembly.GetName().Name + ".Resources.Strings.RCADTXT", typeof(Members).Assembly);
            return texts.GetString(id);
        }

        public static double Number(Element element, string name)
        {
            Parameter parameter = element.get_Parameter(name);
            return parameter == null ? 0.0 : parameter.AsDouble();
        }

        public static string Text(Element element, string name)
        {
            Parameter parameter = element.get_Parameter(name);
            return parameter == null || parameter.AsString() == null ? "" : parameter.AsString();
        }

        /// <summary>
        /// The section (Width and, for a column, Depth, else Height) and Length of a host element; null for anything that
        /// is not a host element with a size.
        /// </summary>
        public static MemberGeometry ReadGeometry(object element)
        {
            Element host = element as Element;
            if (host == null)
                return null;
            MemberGeometry geometry = new MemberGeometry();
            geometry.Width = Number(host, "Width");
            geometry.Height = Number(host, host.get_Parameter("Depth") != null ? "Depth" : "Height");
            geometry.Length = Number(host, "Length");
            if (geometry.Width <= 0 || geometry.Height <= 0 || geometry.Length <= 0)
                return null;
            return geometry;
        }

        public static int CompareGeometry(REXElementData first, REXElementData second)
        {
            MemberGeometry a = (MemberGeometry)first;
            MemberGeometry b = (MemberGeometry)second;
            int c = a.Width.CompareTo(b.Width);
            if (c == 0)
                c = a.Height.CompareTo(b.Height);
            if (c == 0)
                c = a.Length.CompareTo(b.Length);
            return c;
        }

        /// <summary>
        /// The host element's reinforcement: name, mark, material and the bar types it uses, which also go into the
        /// settings as the rebar family ids the mapping works on.
        /// </summary>
        public static MemberReinforcement ReadReinforcement(object element, ref object reinforcementSettings, ref string name, ref string mark, ref double volume, ref bool reinforcementExist, ref bool rexDataExist, ref List<object> levels, ref object material)
        {
            Element host = element as Element;
            MemberGeometry geometry = ReadGeometry(element);
            if (geometry == null)
                return null;
            MemberReinforcement data = new MemberReinforcement();
            foreach (ElementId id in host.BarTypeIds)
                AddBarType(host, id, data.BarTypeIds, data.BarTypeNames, data.BarDiameters);
            foreach (ElementId id in host.StirrupTypeIds)
                AddBarType(host, id, data.StirrupTypeIds, data.StirrupTypeNames, data.StirrupDiameters);

            ReinforcementSettings settings = reinforcementSettings as ReinforcementSettings;
            if (settings != null)
            {
                settings.RstBarRebarBarFamilyId = new List<int>(data.BarTypeIds);
                settings.RstStirRebarBarFamilyId = new List<int>(data.StirrupTypeIds);
            }

            name = host.Name;
            mark = Text(host, "Mark");
            string materialName = Text(host, "Structural Material");
            material = materialName == "" ? null : new MemberMaterial(materialName);
            levels = new List<object>();
            reinforcementExist = data.BarTypeIds.Count > 0 || data.StirrupTypeIds.Count > 0;
            rexDataExist = true;
            volume = Volume(geometry, data);
            return data;
        }

        static void AddBarType(Element host, ElementId id, List<int> ids, List<string> names, List<double> diameters)
        {
            Element barType = host.Document != null ? host.Document.get_Element(id) : null;
            ids.Add(id.IntegerValue);
            names.Add(barType != null ? barType.Name : id.ToString());
            diameters.Add(barType is Autodesk.Revit.DB.Structure.RebarBarType ? ((Autodesk.Revit.DB.Structure.RebarBarType)barType).BarDiameter : 0.0);
        }

        /// <summary>
        /// Steel volume: the longitudinal bars along the length, and one stirrup round the section per spacing.
        /// </summary>
        static double Volume(MemberGeometry geometry, MemberReinforcement data)
        {
            double volume = 0;
            foreach (double d in data.BarDiameters)
                volume += BarsPerMember * Area(d) * geometry.Length;
            int stirrups = (int)Math.Floor(geometry.Length / StirrupSpacing) + 1;
            foreach (double d in data.StirrupDiameters)
                volume += stirrups * Area(d) * 2 * (geometry.Width + geometry.Height);
            return volume;
        }

        static double Area(double diameter)
        {
            return Math.PI * diameter * diameter / 4;
        }

        public static int CompareReinforcement(REXElementData first, REXElementData second)
        {
            MemberReinforcement a = (MemberReinforcement)first;
            MemberReinforcement b = (MemberReinforcement)second;
            int c = string.Join(",", a.BarTypeIds).CompareTo(string.Join(",", b.BarTypeIds));
            if (c == 0)
                c = string.Join(",", a.StirrupTypeIds).CompareTo(string.Join(",", b.StirrupTypeIds));
            return c;
        }

        /// <summary>
        /// The bar sizes to draw: the database size the mapping gave a host bar type, else the host's own name.
        /// </summary>
        public static string Bars(List<int> ids, List<string> names, List<int> mappedIds, List<string> mappedSizes)
        {
            List<string> bars = new List<string>();
            for (int i = 0; i < ids.Count; i++)
            {
                int k = mappedIds == null ? -1 : mappedIds.IndexOf(ids[i]);
                bars.Add(k >= 0 && mappedSizes != null && k < mappedSizes.Count && mappedSizes[k] != "" ? mappedSizes[k] : names[i]);
            }
            return string.Join(", ", bars);
        }

        /// <summary>
        /// Adds one component to the active document of the CAD application the context holds, labelled
        /// "&lt;prefix&gt; &lt;n&gt;" with the first number not yet used in that document; returns the label.
        /// </summary>
        public static string DrawComponent(REXContext context, string prefix, double width, double height, List<string> lines)
        {
            object cad;
            if (!context.Product.Objects.TryGetValue("RCadACad", out cad))
                throw new InvalidOperationException("No CAD application in the module's context.");
            RbctAcadDocument document = ((RbctAutoCAD)cad).ActiveDocument as RbctAcadDocument;
            if (document == null)
                throw new InvalidOperationException("No CAD document is open.");
            int number = 1;
            while (document.Database.Components.Exists(c => c.Label == prefix + " " + number))
                number++;
            RbctComponent component = new RbctComponent(prefix + " " + number);
            component.Width = width;
            component.Height = height;
            component.Lines.AddRange(lines);
            document.Database.Components.Add(component);
            document.Database.Modified = true;
            return component.Label;
        }

        public static string Size(double value)
        {
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The lines the settings add to every drawing: code, bar database, formwork only.
        /// </summary>
        public static void SettingsLines(ReinforcementSettings settings, List<string> lines)
        {
            if (settings == null)
                return;
            if (!string.IsNullOrEmpty(settings.ReinfCode))
                lines.Add("Code: " + settings.ReinfCode);
            if (!string.IsNullOrEmpty(settings.BarDbName))
                lines.Add("Bar database: " + settings.BarDbName);
        }
    }
}
