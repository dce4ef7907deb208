// Stands in for the extension engine's XML attribute helper (REXXMLHelper, also reached as REXXML).
using System;
using System.Globalization;
using System.Xml;

namespace REX.Common
{
    /// <summary>
    /// Reads attributes of XML nodes as text, numbers and flags.
    /// </summary>
    public class REXXMLHelper
    {
        /// <summary>
        /// The attribute of the node with the given name, or null when the node has none.
        /// </summary>
        public static XmlAttribute GetAttribute(XmlNode node, string name)
        {
            if (node == null || node.Attributes == null)
            {
                return null;
            }
            return node.Attributes[name];
        }

        /// <summary>
        /// True when the node has the attribute.
        /// </summary>
        public static bool IsAttribute(XmlNode node, string name)
        {
            return GetAttribute(node, name) != null;
        }

        /// <summary>
        /// The attribute's text, or "" when it is missing.
        /// </summary>
        public static string GetAttributeAsString(XmlNode node, string name)
        {
            XmlAttribute attribute = GetAttribute(node, name);
            return attribute == null ? "" : attribute.Value;
        }

        /// <summary>
        /// The attribute as an integer, or 0 when it is missing or not a number.
        /// </summary>
        public static int GetAttributeAsInteger(XmlNode node, string name)
        {
            int value;
            if (int.TryParse(GetAttributeAsString(node, name).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return 0;
        }

        /// <summary>
        /// The attribute as a flag: "true", "yes" and "1" (any case) are true, everything else false.
        /// </summary>
        public static bool GetAttributeAsBool(XmlNode node, string name)
        {
            string text = GetAttributeAsString(node, name).Trim();
            return string.Equals(text, "true", StringComparison.OrdinalIgnoreCase)
                || string.Equals(text, "yes", StringComparison.OrdinalIgnoreCase)
                || text == "1";
        }
    }
}

namespace REX.Common.XML
{
    /// <summary>
    /// The same XML attribute helper under the name some callers use.
    /// </summary>
    public class REXXML : REX.Common.REXXMLHelper
    {
    }
}
