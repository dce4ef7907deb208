// Stand-in for the extension engine's reading of the host selection (REX.Selection.REXSelection): host elements grouped by the modules that take their kind.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Autodesk.REX.Framework;
using Autodesk.Revit.DB;
using REX.API;

namespace REX.Selection
{
    public class REXSelection
    {
        private readonly Autodesk.Revit.ApplicationServices.Application application;

        /// <summary>
        /// The host application object is the one whose active document holds the selection.
        /// </summary>
        public REXSelection(REXInterfaceType product, object application)
        {
            this.application = application as Autodesk.Revit.ApplicationServices.Application;
        }

        /// <summary>
        /// The drawing modules of the engine's data file (&lt;modules&gt;&lt;module name type categories multiselection rexdata/&gt;),
        /// with the host categories each takes.
        /// </summary>
        private static List<KeyValuePair<REXSelectionModule, string[]>> ReadModules()
        {
            List<KeyValuePair<REXSelectionModule, string[]>> modules = new List<KeyValuePair<REXSelectionModule, string[]>>();
            string path = Path.Combine(new REXEnvironment(global::REX.Common.REXVersionControl.DedicatedVersionName).GetCommonDataLocation(), REXRegionalSettings.FileName);
            if (!File.Exists(path))
                return modules;
            XmlDocument document = new XmlDocument();
            document.Load(path);
            foreach (XmlElement node in document.DocumentElement.SelectNodes("modules/module"))
            {
                REXSelectionModule module = new REXSelectionModule
                {
                    Name = node.GetAttribute("name"),
                    Type = (ElementType)Enum.Parse(typeof(ElementType), node.GetAttribute("type"), true),
                    Multiselection = node.GetAttribute("multiselection") == "true",
                    REXDataExist = node.GetAttribute("rexdata") == "true"
                };
                modules.Add(new KeyValuePair<REXSelectionModule, string[]>(module, node.GetAttribute("categories").Split(';')));
            }
            return modules;
        }

        /// <summary>
        /// The host's selected elements, each with the modules that take its category (only the named module when a name is given);
        /// elements no module takes are listed as removed.
        /// </summary>
        public REXSelectionElements Get(REXSelectionOptions options, string module)
        {
            List<KeyValuePair<REXSelectionModule, string[]>> modules = ReadModules();
            if (!string.IsNullOrEmpty(module))
                modules = modules.FindAll(m => m.Key.Name == module);

            List<REXSelectionElement> taken = new List<REXSelectionElement>();
            List<REXSelectionElement> removed = new List<REXSelectionElement>();
            if (application != null && application.ActiveUIDocument != null)
            {
                foreach (Element element in application.ActiveUIDocument.Selection.Elements)
                {
                    REXSelectionElement selected = new REXSelectionElement { Name = element.Name, ReinforcementExist = element.BarTypeIds.Count > 0 || element.StirrupTypeIds.Count > 0 };
                    selected.Elements.Add(element);
                    selected.ElementID.Add(element.Id.IntegerValue);
                    Parameter mark = element.get_Parameter(BuiltInParameter.ALL_MODEL_MARK);
                    selected.Mark = mark != null ? mark.AsString() : "";
                    string category = element.Category != null ? element.Category.Name : "";
                    foreach (KeyValuePair<REXSelectionModule, string[]> pair in modules)
                    {
                        if (Array.IndexOf(pair.Value, category) >= 0)
                        {
                            selected.Modules.Add(pair.Key);
                            selected.ElementType |= pair.Key.Type;
                        }
                    }
                    if (selected.Modules.Count > 0)
                        taken.Add(selected);
                    else
                        removed.Add(selected);
                }
            }

            List<REXSelectionModule> all = modules.ConvertAll(m => m.Key);
            REXSelectionElements elements = new REXSelectionElements(all, taken);
            elements.RemovedElements = removed;
            return elements;
        }
    }
}
