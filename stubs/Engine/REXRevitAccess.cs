// Stand-in for the extension engine's access to the BIM host: its command data, application, active document and parameters.
using Autodesk.REX.Framework;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using REX.API;

namespace REX.Common
{
    public class REXRevitAccess : REXExtensionObject
    {
        public readonly REXRevitParameters Parameters = new REXRevitParameters();

        public REXRevitAccess(REXExtension Ext) : base(Ext)
        {
        }

        /// <summary>
        /// The host's command data that REXDirectRevitAccess put into the context; null outside the BIM host.
        /// </summary>
        public ExternalCommandData CommandData()
        {
            object data;
            return ThisContext.Product.Objects.TryGetValue("CommandData", out data) ? data as ExternalCommandData : null;
        }

        public Autodesk.Revit.ApplicationServices.Application Application()
        {
            ExternalCommandData data = CommandData();
            return data != null ? data.Application.Application : null;
        }

        public Document ActiveDocument
        {
            get
            {
                ExternalCommandData data = CommandData();
                if (data == null || data.Application.ActiveUIDocument == null)
                    return null;
                return data.Application.ActiveUIDocument.Document;
            }
        }
    }

    /// <summary>
    /// The engine's values kept as parameters of host elements.
    /// </summary>
    public class REXRevitParameters
    {
        private static string NameOf(REXParameter.ParameterType type)
        {
            return "REX " + type;
        }

        public string GetValue(Element element, REXParameter.ParameterType type)
        {
            return GetValue(element, NameOf(type));
        }

        public bool SetValue(Element element, REXParameter.ParameterType type, ref string value)
        {
            return SetValue(element, NameOf(type), ref value);
        }

        /// <summary>
        /// The parameter's text, "" when the element has no such parameter.
        /// </summary>
        public string GetValue(Element element, string name)
        {
            Parameter parameter = element.get_Parameter(name);
            return parameter != null ? parameter.AsString() ?? "" : "";
        }

        /// <summary>
        /// Sets the parameter, adding it to the element when it has none of that name.
        /// </summary>
        public bool SetValue(Element element, string name, ref string value)
        {
            Parameter parameter = element.get_Parameter(name);
            if (parameter != null)
                return parameter.Set(value);
            element.Parameters.Add(new Parameter(name, value));
            return true;
        }
    }

    /// <summary>
    /// Starts an extension from the BIM host's external command.
    /// </summary>
    public class REXDirectRevitAccess
    {
        /// <summary>
        /// Puts the host's command data and elements into the context, for the BIM host product.
        /// </summary>
        public void PresetContext(ref ExternalCommandData commandData, ref string message, ref ElementSet elements, ref REXContext ctx)
        {
            ctx.Product.Type = REXInterfaceType.Revit;
            ctx.Product.Objects["CommandData"] = commandData;
            ctx.Product.Objects["Elements"] = elements;
        }
    }
}
