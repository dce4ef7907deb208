// Stand-in for the extension engine's regional settings and reinforcement/shape database catalogues, read from the engine's data file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Autodesk.REX.Framework.REXCatalogues;

namespace Autodesk.REX.Framework.REXCatalogues
{
    public enum KnownNames
    {
        Reinforcement,
        Shape
    }
}

namespace Autodesk.REX.Framework
{
    public class REXRegional
    {
        public string Name;
        public string Country;
    }

    /// <summary>
    /// A bar size of a reinforcement database.
    /// </summary>
    public class REXDatabaseBar
    {
        public string Name;
        public double Diameter;
    }

    public class REXDatabase
    {
        public string Name;
        public REXDatabase Related;
        public List<string> Regions = new List<string>();
        public string Steel;
        public List<REXDatabaseBar> Bars = new List<REXDatabaseBar>();
    }

    public class REXDatabaseList : IEnumerable<REXDatabase>
    {
        private readonly List<REXDatabase> databases = new List<REXDatabase>();

        public void Add(REXDatabase database)
        {
            databases.Add(database);
        }

        /// <summary>
        /// Every database of that name, ignoring case.
        /// </summary>
        public List<REXDatabase> GetByName(string name)
        {
            return databases.FindAll(d => string.Compare(d.Name, name, true) == 0);
        }

        public REXDatabase GetByNameOne(string name)
        {
            return databases.Find(d => string.Compare(d.Name, name, true) == 0);
        }

        public IEnumerator<REXDatabase> GetEnumerator()
        {
            return databases.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return databases.GetEnumerator();
        }
    }

    public class REXCatalogue
    {
        public KnownNames Name;
        public REXDatabaseList Databases = new REXDatabaseList();
    }

    public class REXCatalogueList
    {
        private readonly List<REXCatalogue> catalogues = new List<REXCatalogue>();

        public void Add(REXCatalogue catalogue)
        {
            catalogues.Add(catalogue);
        }

        public REXCatalogue GetOne(KnownNames name)
        {
            return catalogues.Find(c => c.Name == name);
        }
    }

    public class REXRegionalSettingsBase
    {
        public List<REXRegional> Regionals = new List<REXRegional>();
    }

    /// <summary>
    /// The user's regional, the known regionals and the database catalogues, read from
    /// &lt;common data&gt;/EngineSettings.xml.
    /// </summary>
    public class REXRegionalSettings
    {
        public const string FileName = "EngineSettings.xml";

        public REXRegional Regional;
        public REXRegionalSettingsBase RegionalSettingsBase = new REXRegionalSettingsBase();
        public REXCatalogueList Catalogues = new REXCatalogueList();

        public static REXRegionalSettings Load(string commonDataFolder)
        {
            REXRegionalSettings settings = new REXRegionalSettings();
            string path = Path.Combine(commonDataFolder, FileName);
            XmlDocument document = new XmlDocument();
            if (File.Exists(path))
                document.Load(path);
            else
                document.LoadXml("<engine/>");
            XmlElement root = document.DocumentElement;

            foreach (XmlElement node in root.SelectNodes("regionals/regional"))
                settings.RegionalSettingsBase.Regionals.Add(new REXRegional { Name = node.GetAttribute("name"), Country = node.GetAttribute("country") });

            string current = root.SelectSingleNode("regionals") is XmlElement regionals ? regionals.GetAttribute("current") : "";
            settings.Regional = settings.RegionalSettingsBase.Regionals.Find(r => r.Name == current)
                ?? new REXRegional { Name = current, Country = current };

            // Related names are resolved once every catalogue is read, since a bar database names a shape database.
            Dictionary<REXDatabase, string> related = new Dictionary<REXDatabase, string>();
            foreach (XmlElement node in root.SelectNodes("catalogues/catalogue"))
            {
                REXCatalogue catalogue = new REXCatalogue { Name = (KnownNames)Enum.Parse(typeof(KnownNames), node.GetAttribute("name"), true) };
                foreach (XmlElement dbNode in node.SelectNodes("database"))
                {
                    REXDatabase database = new REXDatabase { Name = dbNode.GetAttribute("name"), Steel = dbNode.GetAttribute("steel") };
                    foreach (string region in dbNode.GetAttribute("regions").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                        database.Regions.Add(region.Trim());
                    foreach (XmlElement barNode in dbNode.SelectNodes("bar"))
                        database.Bars.Add(new REXDatabaseBar { Name = barNode.GetAttribute("name"), Diameter = double.Parse(barNode.GetAttribute("diameter"), CultureInfo.InvariantCulture) });
                    if (dbNode.HasAttribute("related"))
                        related[database] = dbNode.GetAttribute("related");
                    catalogue.Databases.Add(database);
                }
                settings.Catalogues.Add(catalogue);
            }
            REXCatalogue shapes = settings.Catalogues.GetOne(KnownNames.Shape);
            foreach (KeyValuePair<REXDatabase, string> pair in related)
                pair.Key.Related = shapes != null ? shapes.Databases.GetByNameOne(pair.Value) : null;

            return settings;
        }
    }
}
