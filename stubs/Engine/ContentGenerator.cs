// Stand-in for the extension engine's content mapping (REX.ContentGenerator.*): host rebar bar types mapped to bar sizes of the reinforcement databases.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Autodesk.REX.Framework;
using Autodesk.REX.Framework.REXCatalogues;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using REX.ContentGenerator.Families;
using REX.ContentGenerator.Map;

namespace REX.ContentGenerator.Families
{
    public enum ECategoryType
    {
        Rebar
    }

    public class REXFamilyType
    {
        /// <summary>
        /// True when the host type was made from a database entry (its name and diameter are a bar of a database).
        /// </summary>
        public bool Certified;
    }

    public class REXRebarBarTypeParameters
    {
        public string DBName = "";
        public string BarSize = "";
        public string Steel = "";
    }

    public class REXFamilyType_RebarBarType : REXFamilyType
    {
        public REXRebarBarTypeParameters Parameters = new REXRebarBarTypeParameters();
    }
}

namespace REX.ContentGenerator.Map
{
    public class REXRebarTypeSettings
    {
        public bool Visible;
        public bool AllowToAddDatabases;
        public bool AddMappedDatabases;
        public bool SetDefaultsForUnknown;
        public bool MapCertifiedFamilies;
        public List<Element> Elements = new List<Element>();
        /// <summary>
        /// Names of the databases the bar types may be mapped to.
        /// </summary>
        public List<string> Databases = new List<string>();
    }

    public class REXMapDialogSettings
    {
        public bool Menu;
        public bool List;
        public bool ShowWhenNoElementsToMap;
        public bool CheckIfAllMappedBeforeLeave;
        public REXRebarTypeSettings RebarTypeSettings = new REXRebarTypeSettings();
    }

    /// <summary>
    /// Maps each host rebar bar type to a bar size of a reinforcement database: by its certification, the user's map,
    /// or the nearest diameter; the map control and dialog let the user change it.
    /// </summary>
    public class REXContentMapper
    {
        private readonly REXRegionalSettings catalogues;
        // Bar type name -> database name and bar size.
        private readonly Dictionary<string, KeyValuePair<string, string>> map = new Dictionary<string, KeyValuePair<string, string>>();
        private DataGridView control;

        public readonly REXMapDialogSettings DialogSettings = new REXMapDialogSettings();

        internal REXContentMapper(REXRegionalSettings catalogues)
        {
            this.catalogues = catalogues;
        }

        internal REXDatabase FindDatabase(string name)
        {
            REXCatalogue reinforcement = catalogues.Catalogues.GetOne(KnownNames.Reinforcement);
            if (reinforcement == null || string.IsNullOrEmpty(name))
                return null;
            return reinforcement.Databases.GetByNameOne(name) ?? reinforcement.Databases.GetByNameOne(Path.GetFileNameWithoutExtension(name));
        }

        /// <summary>
        /// The database and bar the host type was made from, when it is certified.
        /// </summary>
        internal KeyValuePair<REXDatabase, REXDatabaseBar>? FindCertified(Element element)
        {
            RebarBarType barType = element as RebarBarType;
            REXCatalogue reinforcement = catalogues.Catalogues.GetOne(KnownNames.Reinforcement);
            if (barType == null || reinforcement == null)
                return null;
            foreach (REXDatabase database in reinforcement.Databases)
            {
                REXDatabaseBar bar = database.Bars.Find(b => b.Name == barType.Name && Math.Abs(b.Diameter - barType.BarDiameter) < 1e-6);
                if (bar != null)
                    return new KeyValuePair<REXDatabase, REXDatabaseBar>(database, bar);
            }
            return null;
        }

        /// <summary>
        /// Maps the bar types not mapped yet: certified ones to their own bar (when MapCertifiedFamilies and their database is listed),
        /// the others to the bar of nearest diameter of the first listed database (when SetDefaultsForUnknown).
        /// </summary>
        public void SetDefaults(REXRegionalSettings regionalSettings, ECategoryType category)
        {
            REXRebarTypeSettings settings = DialogSettings.RebarTypeSettings;
            REXDatabase first = settings.Databases.Count > 0 ? FindDatabase(settings.Databases[0]) : null;
            foreach (Element element in settings.Elements)
            {
                if (map.ContainsKey(element.Name))
                    continue;
                KeyValuePair<REXDatabase, REXDatabaseBar>? certified = FindCertified(element);
                if (settings.MapCertifiedFamilies && certified.HasValue && settings.Databases.Exists(d => FindDatabase(d) == certified.Value.Key))
                {
                    map[element.Name] = new KeyValuePair<string, string>(certified.Value.Key.Name, certified.Value.Value.Name);
                }
                else if (settings.SetDefaultsForUnknown && first != null && first.Bars.Count > 0 && element is RebarBarType)
                {
                    double diameter = ((RebarBarType)element).BarDiameter;
                    REXDatabaseBar nearest = first.Bars[0];
                    foreach (REXDatabaseBar bar in first.Bars)
                    {
                        if (Math.Abs(bar.Diameter - diameter) < Math.Abs(nearest.Diameter - diameter))
                            nearest = bar;
                    }
                    map[element.Name] = new KeyValuePair<string, string>(first.Name, nearest.Name);
                }
            }
        }

        /// <summary>
        /// The database bar the host type is mapped to; null when it is not mapped.
        /// </summary>
        public REXFamilyType GetMapElement(Element element, ECategoryType category)
        {
            KeyValuePair<string, string> entry;
            if (!map.TryGetValue(element.Name, out entry))
                return null;
            REXDatabase database = FindDatabase(entry.Key);
            REXFamilyType_RebarBarType type = new REXFamilyType_RebarBarType { Certified = FindCertified(element).HasValue };
            type.Parameters.DBName = entry.Key;
            type.Parameters.BarSize = entry.Value;
            type.Parameters.Steel = database != null ? database.Steel : "";
            return type;
        }

        /// <summary>
        /// Reads a map the user saved: &lt;map&gt;&lt;element name database bar/&gt;&lt;/map&gt;.
        /// </summary>
        public void LoadUserMap(string path)
        {
            XmlDocument document = new XmlDocument();
            document.Load(path);
            foreach (XmlElement node in document.DocumentElement.SelectNodes("element"))
                map[node.GetAttribute("name")] = new KeyValuePair<string, string>(node.GetAttribute("database"), node.GetAttribute("bar"));
        }

        public void SaveUserMap(string path)
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("map");
            document.AppendChild(root);
            foreach (KeyValuePair<string, KeyValuePair<string, string>> entry in map)
            {
                XmlElement node = document.CreateElement("element");
                node.SetAttribute("name", entry.Key);
                node.SetAttribute("database", entry.Value.Key);
                node.SetAttribute("bar", entry.Value.Value);
                root.AppendChild(node);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            document.Save(path);
        }

        /// <summary>
        /// A grid of the bar types with the database bar each is mapped to, chosen from the listed databases' bars.
        /// </summary>
        public object CreateMapControl(ref REXContext context)
        {
            control = BuildGrid();
            RefreshMapControl();
            return control;
        }

        private DataGridView BuildGrid()
        {
            DataGridView grid = new DataGridView { AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Type", HeaderText = "Rebar bar type", ReadOnly = true });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Diameter", HeaderText = "Diameter", ReadOnly = true });
            grid.Columns.Add(new DataGridViewComboBoxColumn { Name = "Bar", HeaderText = "Database bar" });
            return grid;
        }

        private List<string> Choices()
        {
            List<string> choices = new List<string> { "" };
            foreach (string name in DialogSettings.RebarTypeSettings.Databases)
            {
                REXDatabase database = FindDatabase(name);
                if (database != null)
                    database.Bars.ForEach(b => choices.Add(database.Name + " / " + b.Name));
            }
            return choices;
        }

        private void Fill(DataGridView grid)
        {
            List<string> choices = Choices();
            DataGridViewComboBoxColumn column = (DataGridViewComboBoxColumn)grid.Columns["Bar"];
            column.Items.Clear();
            foreach (string choice in choices)
                column.Items.Add(choice);
            grid.Rows.Clear();
            foreach (Element element in DialogSettings.RebarTypeSettings.Elements)
            {
                KeyValuePair<string, string> entry;
                string mapped = map.TryGetValue(element.Name, out entry) ? entry.Key + " / " + entry.Value : "";
                if (!choices.Contains(mapped))
                    column.Items.Add(mapped);
                RebarBarType barType = element as RebarBarType;
                int row = grid.Rows.Add(element.Name, barType != null ? barType.BarDiameter.ToString() : "", mapped);
                grid.Rows[row].Tag = element;
            }
        }

        /// <summary>
        /// Takes the grid's choices into the map.
        /// </summary>
        private void Apply(DataGridView grid)
        {
            grid.EndEdit();
            foreach (DataGridViewRow row in grid.Rows)
            {
                Element element = (Element)row.Tag;
                string choice = Convert.ToString(row.Cells["Bar"].Value);
                int separator = choice.IndexOf(" / ");
                if (separator > 0)
                    map[element.Name] = new KeyValuePair<string, string>(choice.Substring(0, separator), choice.Substring(separator + 3));
                else
                    map.Remove(element.Name);
            }
        }

        public void RefreshMapControl()
        {
            if (control != null)
                Fill(control);
        }

        public void ApplyMapControl()
        {
            if (control != null)
                Apply(control);
        }

        public void CloseMapControl()
        {
            if (control != null)
                control.Dispose();
            control = null;
        }

        /// <summary>
        /// The mapping in a dialog of its own; true when the user accepts it.
        /// </summary>
        public bool LaunchMapDialog(ref REXContext context)
        {
            using (Form dialog = new Form { Text = "Rebar bar types", ClientSize = new Size(500, 300), StartPosition = FormStartPosition.CenterParent })
            {
                DataGridView grid = BuildGrid();
                grid.Dock = DockStyle.Fill;
                Fill(grid);
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                dialog.Controls.Add(grid);
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                if (dialog.ShowDialog(context.Control.Parent) != DialogResult.OK)
                    return false;
                Apply(grid);
                RefreshMapControl();
                return true;
            }
        }
    }
}

namespace REX.ContentGenerator.Converters
{
    /// <summary>
    /// Reads host families (here rebar bar types) as database content, with the mapper that maps them.
    /// </summary>
    public class RVTFamilyConverter
    {
        public readonly REXContentMapper ContentMapper;

        public RVTFamilyConverter(ExternalCommandData commandData, bool rebars)
        {
            ContentMapper = new REXContentMapper(REXRegionalSettings.Load(new REXEnvironment(global::REX.Common.REXVersionControl.DedicatedVersionName).GetCommonDataLocation()));
        }

        /// <summary>
        /// The host bar type as database content: certified with its database, bar and steel when it was made from a database bar.
        /// </summary>
        public REXFamilyType GetFamily(Element element, ECategoryType category)
        {
            if (!(element is RebarBarType))
                return null;
            KeyValuePair<REXDatabase, REXDatabaseBar>? certified = ContentMapper.FindCertified(element);
            REXFamilyType_RebarBarType type = new REXFamilyType_RebarBarType { Certified = certified.HasValue };
            if (certified.HasValue)
            {
                type.Parameters.DBName = certified.Value.Key.Name;
                type.Parameters.BarSize = certified.Value.Value.Name;
                type.Parameters.Steel = certified.Value.Key.Steel;
            }
            return type;
        }

        public void Close()
        {
            ContentMapper.CloseMapControl();
        }
    }
}
