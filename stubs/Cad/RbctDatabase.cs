// Stands in for the CAD detailing application's drawing database and its drawing/template file format.
//
// File format (plain text, UTF-8, one item per line; blank lines and lines starting with '#' are skipped):
//   RBCT DRAWING 1                  first line, marks the file as a drawing or template
//   [job]                           present only in reinforcement drawings: the job settings
//   reinforce=<reinforcement code>
//   bardatabase=<bar database file>
//   [variables]                     system variables: name=value
//   [view]                          extents=<x0>,<y0>,<x1>,<y1> of the last zoom to extents
//   [component <label>]             one drawn component, labelled for the drawing generator
//   position=<x>,<y>
//   size=<width>,<height>
//   text=<drawn content>            any number of lines
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace RBCTCOMSERVERLib
{
    /// <summary>
    /// The contents of one drawing: job settings, variables, view and drawn components.
    /// </summary>
    public class RbctDatabase
    {
        /// <summary>The first line of every drawing file.</summary>
        public const string Header = "RBCT DRAWING 1";

        /// <summary>True when the drawing carries reinforcement job settings.</summary>
        public bool IsRbcr { get; set; }

        /// <summary>The reinforcement code of the job.</summary>
        public string Reinforce { get; set; } = "";

        /// <summary>The bar database file of the job.</summary>
        public string BarDataBaseFile { get; set; } = "";

        /// <summary>System variables.</summary>
        public Dictionary<string, string> Variables { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The drawn components in drawing order.</summary>
        public List<RbctComponent> Components { get; } = new List<RbctComponent>();

        /// <summary>Extents of the last zoom to extents (x0, y0, x1, y1), null before any.</summary>
        public double[] ViewExtents { get; set; }

        /// <summary>True when something changed since the drawing was read or written.</summary>
        public bool Modified { get; set; }

        /// <summary>Reads a drawing file; throws when the file is missing or not a drawing.</summary>
        public static RbctDatabase Load(string path)
        {
            string[] lines = File.ReadAllLines(path);
            if (lines.Length == 0 || lines[0].Trim() != Header)
            {
                throw new InvalidDataException("Not a drawing file: " + path);
            }
            RbctDatabase db = new RbctDatabase();
            string section = "";
            RbctComponent component = null;
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                    component = null;
                    if (section == "job")
                    {
                        db.IsRbcr = true;
                    }
                    else if (section.StartsWith("component "))
                    {
                        component = new RbctComponent(section.Substring("component ".Length).Trim());
                        db.Components.Add(component);
                    }
                    continue;
                }
                int equal = lines[i].IndexOf('=');
                if (equal < 0)
                {
                    throw new InvalidDataException("Line " + (i + 1) + " of " + path + " is not name=value.");
                }
                string key = lines[i].Substring(0, equal).Trim();
                string value = lines[i].Substring(equal + 1).Trim();
                if (section == "job")
                {
                    if (key == "reinforce")
                    {
                        db.Reinforce = value;
                    }
                    else if (key == "bardatabase")
                    {
                        db.BarDataBaseFile = value;
                    }
                }
                else if (section == "variables")
                {
                    db.Variables[key] = value;
                }
                else if (section == "view" && key == "extents")
                {
                    db.ViewExtents = Numbers(value, 4);
                }
                else if (component != null)
                {
                    if (key == "position")
                    {
                        double[] xy = Numbers(value, 2);
                        component.X = xy[0];
                        component.Y = xy[1];
                    }
                    else if (key == "size")
                    {
                        double[] size = Numbers(value, 2);
                        component.Width = size[0];
                        component.Height = size[1];
                    }
                    else if (key == "text")
                    {
                        component.Lines.Add(value);
                    }
                }
            }
            return db;
        }

        /// <summary>Writes the drawing to a file.</summary>
        public void Save(string path)
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine(Header);
            if (IsRbcr)
            {
                text.AppendLine("[job]");
                text.AppendLine("reinforce=" + Reinforce);
                text.AppendLine("bardatabase=" + BarDataBaseFile);
            }
            if (Variables.Count > 0)
            {
                text.AppendLine("[variables]");
                foreach (KeyValuePair<string, string> variable in Variables)
                {
                    text.AppendLine(variable.Key + "=" + variable.Value);
                }
            }
            if (ViewExtents != null)
            {
                text.AppendLine("[view]");
                text.AppendLine("extents=" + Text(ViewExtents));
            }
            foreach (RbctComponent component in Components)
            {
                text.AppendLine("[component " + component.Label + "]");
                text.AppendLine("position=" + Text(new double[] { component.X, component.Y }));
                text.AppendLine("size=" + Text(new double[] { component.Width, component.Height }));
                foreach (string line in component.Lines)
                {
                    text.AppendLine("text=" + line);
                }
            }
            File.WriteAllText(path, text.ToString());
            Modified = false;
        }

        /// <summary>A copy of the drawing, as a new document made from a template gets.</summary>
        public RbctDatabase Copy()
        {
            RbctDatabase copy = new RbctDatabase();
            copy.IsRbcr = IsRbcr;
            copy.Reinforce = Reinforce;
            copy.BarDataBaseFile = BarDataBaseFile;
            foreach (KeyValuePair<string, string> variable in Variables)
            {
                copy.Variables[variable.Key] = variable.Value;
            }
            copy.ViewExtents = ViewExtents == null ? null : (double[])ViewExtents.Clone();
            foreach (RbctComponent component in Components)
            {
                RbctComponent c = new RbctComponent(component.Label);
                c.X = component.X;
                c.Y = component.Y;
                c.Width = component.Width;
                c.Height = component.Height;
                c.Lines.AddRange(component.Lines);
                copy.Components.Add(c);
            }
            return copy;
        }

        static double[] Numbers(string value, int count)
        {
            string[] parts = value.Split(',');
            if (parts.Length != count)
            {
                throw new InvalidDataException("Expected " + count + " numbers: " + value);
            }
            double[] numbers = new double[count];
            for (int i = 0; i < count; i++)
            {
                numbers[i] = double.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
            }
            return numbers;
        }

        static string Text(double[] numbers)
        {
            string[] parts = new string[numbers.Length];
            for (int i = 0; i < numbers.Length; i++)
            {
                parts[i] = numbers[i].ToString("R", CultureInfo.InvariantCulture);
            }
            return string.Join(",", parts);
        }
    }

    /// <summary>
    /// One drawn component: a labelled block of the drawing with its place and size.
    /// </summary>
    public class RbctComponent
    {
        public RbctComponent(string label)
        {
            Label = label;
        }

        /// <summary>The label the drawing generator arranges the component by.</summary>
        public string Label { get; private set; }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        /// <summary>The drawn content.</summary>
        public List<string> Lines { get; } = new List<string>();
    }
}
