// Stand-in for the BIM host's model elements (Autodesk.Revit.DB, .DB.Structure): ids, sets, categories, parameters and element kinds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public class ElementId
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1);

        public ElementId(int id)
        {
            IntegerValue = id;
        }

        public int IntegerValue { get; private set; }

        public override bool Equals(object obj)
        {
            ElementId other = obj as ElementId;
            return other != null && other.IntegerValue == IntegerValue;
        }

        public override int GetHashCode()
        {
            return IntegerValue;
        }

        public override string ToString()
        {
            return IntegerValue.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A set of elements, each held once.
    /// </summary>
    public class ElementSet : IEnumerable
    {
        private readonly List<Element> elements = new List<Element>();

        public int Size
        {
            get { return elements.Count; }
        }

        public bool Insert(Element element)
        {
            if (Contains(element))
            {
                return false;
            }
            elements.Add(element);
            return true;
        }

        public bool Contains(Element element)
        {
            return elements.Contains(element);
        }

        public IEnumerator GetEnumerator()
        {
            return elements.GetEnumerator();
        }
    }

    public class Category
    {
        public Category(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// Parameters the host knows by a fixed id; each stands for the parameter of that name.
    /// </summary>
    public enum BuiltInParameter
    {
        ALL_MODEL_MARK
    }

    public class Definition
    {
        public Definition(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// A named value of an element, kept as the text the model file holds.
    /// </summary>
    public class Parameter
    {
        private string value;

        public Parameter(string name, string value)
        {
            Definition = new Definition(name);
            this.value = value;
        }

        public Definition Definition { get; private set; }

        public string AsString()
        {
            return value;
        }

        /// <summary>
        /// The value as a number; 0 when the text is not one.
        /// </summary>
        public double AsDouble()
        {
            double number;
            double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            return number;
        }

        public bool Set(string text)
        {
            value = text;
            return true;
        }
    }

    /// <summary>
    /// One element of the model. Name and Category are what the host shows; every other value is a parameter.
    /// </summary>
    public partial class Element
    {
        private static readonly Dictionary<BuiltInParameter, string> builtInNames = new Dictionary<BuiltInParameter, string>
        {
            { BuiltInParameter.ALL_MODEL_MARK, "Mark" }
        };

        private string name = "";

        public ElementId Id { get; internal set; }

        public Document Document { get; internal set; }

        public virtual string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Null for elements of no category.
        /// </summary>
        public Category Category { get; set; }

        public List<Parameter> Parameters { get; } = new List<Parameter>();

        /// <summary>
        /// The rebar bar types (RebarBarType ids) the element's longitudinal bars and its stirrups use.
        /// </summary>
        public List<ElementId> BarTypeIds { get; } = new List<ElementId>();

        public List<ElementId> StirrupTypeIds { get; } = new List<ElementId>();

        public Parameter get_Parameter(BuiltInParameter parameter)
        {
            return get_Parameter(builtInNames[parameter]);
        }

        /// <summary>
        /// The parameter of that name, or null when the element has none.
        /// </summary>
        public Parameter get_Parameter(string parameterName)
        {
            return Parameters.Find(p => p.Definition.Name == parameterName);
        }
    }

    public class ProjectInfo : Element
    {
    }

    public class FamilyInstance : Element
    {
    }

    public class Wall : Element
    {
    }

    public class Floor : Element
    {
    }

    public class Opening : Element
    {
    }

    public class ContFooting : Element
    {
    }

    /// <summary>
    /// A view; no two views of a document share a name, and a name is not empty and holds none of the characters the host rejects.
    /// </summary>
    public class View : Element
    {
        public override string Name
        {
            get { return base.Name; }
            set
            {
                if (string.IsNullOrEmpty(value) || value.IndexOfAny("\\:{}[]|;<>?`~".ToCharArray()) >= 0)
                {
                    throw new ArgumentException("The name \"" + value + "\" is not a valid view name.");
                }
                if (Document != null && Document.IsViewNameTaken(value, this))
                {
                    throw new ArgumentException("The name \"" + value + "\" is already in use by another view.");
                }
                base.Name = value;
            }
        }
    }

    public class ViewDrafting : View
    {
    }

    /// <summary>
    /// A drawing file imported into the model: the file it came from and the lines it held.
    /// </summary>
    public class ImportInstance : Element
    {
        /// <summary>
        /// The view the drawing shows in only, or InvalidElementId when it belongs to the model.
        /// </summary>
        public ElementId OwnerViewId { get; set; } = ElementId.InvalidElementId;

        public string FilePath { get; set; } = "";

        public List<string> Content { get; } = new List<string>();
    }

    public enum DetailLevels
    {
        Fine
    }

    public enum ImportColorMode
    {
        BlackAndWhite
    }

    public class DWGImportOptions
    {
        public bool ThisViewOnly { get; set; }

        public ImportColorMode ColorMode { get; set; }
    }
}

namespace Autodesk.Revit.DB.Structure
{
    /// <summary>
    /// A rebar bar type: its name and its "Bar Diameter" parameter.
    /// </summary>
    public class RebarBarType : Element
    {
        public double BarDiameter
        {
            get
            {
                Parameter diameter = get_Parameter("Bar Diameter");
                return diameter == null ? 0.0 : diameter.AsDouble();
            }
        }
    }
}
