// Stand-in for the extension engine's geometry helpers (REX.Common.Geometry, REX.Common.Revit.Geometry).
using System.Collections.Generic;

namespace REX.Common.Geometry
{
    public static class REXGeometry
    {
        /// <summary>
        /// Tolerance under which two doubles count as equal.
        /// </summary>
        public const double EpsilonDouble = 1e-9;
    }
}

namespace REX.Common.Revit.Geometry
{
    /// <summary>
    /// The box around one host element, enlarged by the tolerance it was built with.
    /// </summary>
    public class REXBoundBoxRevitElement
    {
        public int ElementId;
        public double[] Min = new double[3];
        public double[] Max = new double[3];
    }
}

namespace REX.Common.Revit.Geometry
{
    public static class REXGeometryRvt
    {
        /// <summary>
        /// The document's elements that are of one of the given types.
        /// </summary>
        public static IList<Autodesk.Revit.DB.Element> FilterElements(Autodesk.Revit.DB.Document document, System.Type[] types)
        {
            List<Autodesk.Revit.DB.Element> found = new List<Autodesk.Revit.DB.Element>();
            foreach (Autodesk.Revit.DB.Element element in document.Elements)
            {
                if (System.Array.Exists(types, t => t.IsInstanceOfType(element)))
                    found.Add(element);
            }
            return found;
        }
    }

    public static class REXBoundBoxExtended
    {
        /// <summary>
        /// A box per element (at most maxCount) from its "Length", "Width" and "Height" parameters, set on its origin and
        /// enlarged by the tolerance; elements without a size get none. The boxes are keyed by element id.
        /// </summary>
        public static void BuildElementsBoundingBox(IList<Autodesk.Revit.DB.Element> elements, int maxCount, double tolerance, double minTolerance, Autodesk.Revit.DB.DetailLevels detailLevel, ref Dictionary<int, REXBoundBoxRevitElement> boxes)
        {
            if (boxes == null)
                boxes = new Dictionary<int, REXBoundBoxRevitElement>();
            string[] sizes = { "Length", "Width", "Height" };
            foreach (Autodesk.Revit.DB.Element element in elements)
            {
                if (boxes.Count >= maxCount)
                    break;
                REXBoundBoxRevitElement box = new REXBoundBoxRevitElement { ElementId = element.Id.IntegerValue };
                bool sized = false;
                for (int i = 0; i < 3; i++)
                {
                    Autodesk.Revit.DB.Parameter size = element.get_Parameter(sizes[i]);
                    double extent = size != null ? size.AsDouble() : 0.0;
                    sized |= extent > 0.0;
                    box.Min[i] = -System.Math.Max(tolerance, minTolerance);
                    box.Max[i] = extent + System.Math.Max(tolerance, minTolerance);
                }
                if (sized)
                    boxes[box.ElementId] = box;
            }
        }
    }
}
