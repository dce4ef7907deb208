// Stand-in for the BIM host's document (Autodesk.Revit.DB.Document), read from and saved to a plain-text model file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A model: its elements, its project information and its selection. The model file holds one block per element:
    /// a line "[Kind Id]" (Kind is the element's class: ProjectInfo, FamilyInstance, Wall, Floor, Opening, ContFooting,
    /// RebarBarType, ViewDrafting, ImportInstance, Element), then "Key = Value" lines: Name, Category,
    /// Bar Types and Stirrup Types (ids), Selected (yes), Owner View and File (imports), and any other key as a parameter;
    /// an import's drawing lines follow as "> line". Lines starting with '#' are comments.
    /// </summary>
    public class Document
    {
        private readonly List<Element> elements = new List<Element>();

        private Document(string path)
        {
            PathName = path;
            Create = new Autodesk.Revit.Creation.Document(this);
        }

        /// <summary>
        /// The model file the document was read from and is saved to.
        /// </summary>
        public string PathName { get; private set; }

        public ProjectInfo ProjectInformation { get; private set; }

        public Autodesk.Revit.Creation.Document Create { get; private set; }

        /// <summary>
        /// Every element of the model, in the order of the file, then those added.
        /// </summary>
        public IList<Element> Elements
        {
            get { return elements.AsReadOnly(); }
        }

        internal ElementSet SelectedElements { get; } = new ElementSet();

        public Element get_Element(ElementId id)
        {
            return elements.Find(e => e.Id.Equals(id));
        }

        /// <summary>
        /// Reads the drawing file into a new import instance (in the view only, when the options say so). False when the
        /// file is not there.
        /// </summary>
        public bool Import(string file, DWGImportOptions options, View view, out ElementId elementId)
        {
            elementId = null;
            // This stub uses only ThisViewOnly from the options and stores the drawing as its raw
            // text lines, unlike Revit, which applies the other import settings too and turns the
            // drawing into geometry; a missing file gives false with a null id.
            if (!File.Exists(file))
            {
                return false;
            }
            ImportInstance instance = new ImportInstance();
            instance.Name = Path.GetFileName(file);
            instance.FilePath = file;
            instance.Content.AddRange(File.ReadAllLines(file));
            if (options.ThisViewOnly)
            {
                instance.OwnerViewId = view.Id;
            }
            Add(instance);
            elementId = instance.Id;
            return true;
        }

        /// <summary>
        /// Writes the model back into its file, with what was added and the current selection.
        /// </summary>
        public void Save()
        {
            // This stub writes the plain-text model format that Open reads, with elements in list
            // order under their ids, unlike Revit, which saves a binary project file; the current
            // selection is written as "Selected = yes" lines so the next Open restores it.
            StringBuilder text = new StringBuilder();
            foreach (Element element in elements)
            {
                text.Append('[').Append(element.GetType().Name).Append(' ').Append(element.Id).Append("]\n");
                WriteValue(text, "Name", element.Name);
                if (element.Category != null)
                {
                    WriteValue(text, "Category", element.Category.Name);
                }
                WriteValue(text, "Bar Types", string.Join(", ", element.BarTypeIds));
                WriteValue(text, "Stirrup Types", string.Join(", ", element.StirrupTypeIds));
                ImportInstance import = element as ImportInstance;
                if (import != null)
                {
                    WriteValue(text, "Owner View", import.OwnerViewId.ToString());
                    WriteValue(text, "File", import.FilePath);
                }
                foreach (Parameter parameter in element.Parameters)
                {
                    text.Append(parameter.Definition.Name).Append(" = ").Append(parameter.AsString()).Append('\n');
                }
                if (SelectedElements.Contains(element))
                {
                    text.Append("Selected = yes\n");
                }
                if (import != null)
                {
                    foreach (string line in import.Content)
                    {
                        text.Append("> ").Append(line).Append('\n');
                    }
                }
                text.Append('\n');
            }
            File.WriteAllText(PathName, text.ToString());
        }

        private static void WriteValue(StringBuilder text, string key, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                text.Append(key).Append(" = ").Append(value).Append('\n');
            }
        }

        internal static Document Open(string path)
        {
            Document document = new Document(Path.GetFullPath(path));
            Element element = null;
            int lineNumber = 0;
            foreach (string rawLine in File.ReadAllLines(path))
            {
                lineNumber++;
                string line = rawLine.Trim();
                if (element is ImportInstance && rawLine.StartsWith(">"))
                {
                    ((ImportInstance)element).Content.Add(rawLine.Length > 1 && rawLine[1] == ' ' ? rawLine.Substring(2) : rawLine.Substring(1));
                    continue;
                }
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string[] header = line.Substring(1, line.Length - 2).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    element = CreateElement(header[0]);
                    if (element == null || header.Length != 2)
                    {
                        throw new InvalidDataException(path + ":" + lineNumber + ": unknown element \"" + line + "\"");
                    }
                    element.Id = new ElementId(int.Parse(header[1], CultureInfo.InvariantCulture));
                    element.Document = document;
                    document.elements.Add(element);
                    if (element is ProjectInfo)
                    {
                        document.ProjectInformation = (ProjectInfo)element;
                    }
                    continue;
                }
                int equals = line.IndexOf('=');
                if (element == null || equals < 0)
                {
                    throw new InvalidDataException(path + ":" + lineNumber + ": expected \"Key = Value\" in an element block");
                }
                document.ReadValue(element, line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
            }
            return document;
        }

        private static Element CreateElement(string kind)
        {
            switch (kind)
            {
                case "ProjectInfo": return new ProjectInfo();
                case "FamilyInstance": return new FamilyInstance();
                case "Wall": return new Wall();
                case "Floor": return new Floor();
                case "Opening": return new Opening();
                case "ContFooting": return new ContFooting();
                case "RebarBarType": return new RebarBarType();
                case "ViewDrafting": return new ViewDrafting();
                case "ImportInstance": return new ImportInstance();
                case "Element": return new Element();
                default: return null;
            }
        }

        private void ReadValue(Element element, string key, string value)
        {
            switch (key)
            {
                case "Name":
                    element.Name = value;
                    break;
                case "Category":
                    element.Category = new Category(value);
                    break;
                case "Bar Types":
                    element.BarTypeIds.AddRange(ReadIds(value));
                    break;
                case "Stirrup Types":
                    element.StirrupTypeIds.AddRange(ReadIds(value));
                    break;
                case "Owner View":
                    ((ImportInstance)element).OwnerViewId = new ElementId(int.Parse(value, CultureInfo.InvariantCulture));
                    break;
                case "File":
                    ((ImportInstance)element).FilePath = value;
                    break;
                case "Selected":
                    if (value == "yes")
                    {
                        SelectedElements.Insert(element);
                    }
                    break;
                default:
                    element.Parameters.Add(new Parameter(key, value));
                    break;
            }
        }

        private static List<ElementId> ReadIds(string value)
        {
            List<ElementId> ids = new List<ElementId>();
            foreach (string id in value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                ids.Add(new ElementId(int.Parse(id.Trim(), CultureInfo.InvariantCulture)));
            }
            return ids;
        }

        /// <summary>
        /// Adds a new element under the next free id.
        /// </summary>
        internal void Add(Element element)
        {
            // This stub gives the new element one more than the highest id in the model, so a file
            // with ids 1, 2 and 7 makes the next element 8.
            int id = 0;
            foreach (Element existing in elements)
            {
                id = Math.Max(id, existing.Id.IntegerValue);
            }
            element.Id = new ElementId(id + 1);
            element.Document = this;
            elements.Add(element);
        }

        internal bool IsViewNameTaken(string name, View except)
        {
            return elements.Exists(e => e is View && e != except && e.Name == name);
        }
    }
}
