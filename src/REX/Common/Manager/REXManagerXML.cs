using System;
using System.Collections.Generic;
using System.Xml;
using Autodesk.REX.Framework;

namespace REX.Common.Manager
{
    /// <summary>
    /// Main Manager for a XML File with REX menu representation
    /// </summary>
    public class REXManagerXML
    {
        /// <summary>
        /// Represent a root document for a whole REX menu XML
        /// </summary>
        protected const string XML_CMD_KEY_RO = "ROXML";
        ///<summary>
        /// Represent a header section in XML
        ///</summary>
        protected const string XML_CMD_KEY_HEADER = "header";
        ///<summary>
        /// Represent a option section in XML
        ///</summary>
        protected const string XML_CMD_KEY_OPTION = "option";
        ///<summary>
        /// Represent a options section in XML
        ///</summary>
        protected const string XML_CMD_KEY_OPTIONS = "options";
        ///<summary>
        /// Represent an assembly section in XML
        ///</summary>
        protected const string XML_CMD_KEY_ASSEMBLY = "assembly";
        ///<summary>
        /// Represent a name section in XML
        ///</summary>
        protected const string XML_CMD_KEY_NAME = "name";
        ///<summary>
        /// Represent a description section in XML
        ///</summary>
        protected const string XML_CMD_KEY_DESCRIPTION = "description";
        ///<summary>
        /// Represent a full description section in XML
        ///</summary>
        protected const string XML_CMD_KEY_FULL_DESCRIPTION = "description_full";
        ///<summary>
        /// Represent a version section in XML
        ///</summary>
        protected const string XML_CMD_KEY_VERSION = "version";
        ///<summary>
        /// Represent a visible section in XML
        ///</summary>
        protected const string XML_CMD_KEY_VISIBLE = "visible";
        ///<summary>
        /// Represent a path section in XML
        ///</summary>
        protected const string XML_CMD_KEY_PATH = "path";
        ///<summary>
        /// Represent a class section in XML
        ///</summary>
        protected const string XML_CMD_KEY_CLASS = "class";
        ///<summary>
        /// Represent a data section in XML
        ///</summary>
        protected const string XML_CMD_KEY_DATA = "data";
        ///<summary>
        /// Represent a file section in XML
        ///</summary>
        protected const string XML_CMD_KEY_FILE = "file";
        ///<summary>
        /// Represent a direct class section in XML
        ///</summary>
        protected const string XML_CMD_KEY_DIRECTCLASS = "direct_revit_class";
        ///<summary>
        /// Represent an ID section in XML
        ///</summary>
        protected const string XML_CMD_KEY_ID = "id";
        ///<summary>
        /// Represent a condition only based section in XML
        ///</summary>
        protected const string XML_CMD_KEY_CONDITION = "condition";
        ///<summary>
        /// Represent a categories section in XML
        ///</summary>
        protected const string XML_CMD_KEY_CATEGORIES = "categories";
        ///<summary>
        /// Represent a category section in XML
        ///</summary>
        protected const string XML_CMD_KEY_CATEGORY = "category";
        ///<summary>
        /// Represent a name extended section in XML
        ///</summary>
        protected const string XML_CMD_KEY_EXNAME = "exname";
        ///<summary>
        /// Represent a order section in XML
        ///</summary>
        protected const string XML_CMD_KEY_ORDER = "order";
        ///<summary>
        /// Represent a tab section in XML
        ///</summary>
        protected const string XML_CMD_KEY_TAB = "tab";
        ///<summary>
        /// Represent a panel section in XML
        ///</summary>
        protected const string XML_CMD_KEY_PANEL = "panel";
        ///<summary>
        /// Represent a panel insert section in XML
        ///</summary>
        protected const string XML_CMD_KEY_PANELINSERT = "panel_insert";
        ///<summary>
        /// Represent a popup section in XML
        ///</summary>
        protected const string XML_CMD_KEY_TYPE_POPUP = "popup";
        ///<summary>
        /// Represent a button section in XML
        ///</summary>
        protected const string XML_CMD_KEY_TYPE_BUTTON = "button";
        ///<summary>
        /// Represent a hkey section in XML
        ///</summary>
        protected const string XML_CMD_KEY_HKEY = "hkey";
        ///<summary>
        /// Represent a key section in XML
        ///</summary>
        protected const string XML_CMD_KEY_KEY = "key";
        ///<summary>
        /// Represent a vkey section in XML
        ///</summary>
        protected const string XML_CMD_KEY_VKEY = "vkey";
        ///<summary>
        /// Represent a values section in XML
        ///</summary>
        protected const string XML_CMD_KEY_VALUES = "values";
        ///<summary>
        /// Represent a data registry section in XML
        ///</summary>
        protected const string XML_CMD_KEY_DATA_REGISTRY = "data.registry";
        ///<summary>
        /// Represent a data run section in XML
        ///</summary>
        protected const string XML_CMD_KEY_DATA_RUN = "data.run";
        ///<summary>
        /// Represent a program section in XML
        ///</summary>
        protected const string XML_CMD_KEY_PROGRAM = "program";
        ///<summary>
        /// Represent a start section in XML
        ///</summary>
        protected const string XML_CMD_KEY_START = "start";
        ///<summary>
        /// Represent a type section in XML
        ///</summary>
        protected const string XML_CMD_KEY_TYPE = "type";
        ///<summary>
        /// Represent a data shell section in XML
        ///</summary>
        protected const string XML_CMD_KEY_DATA_SHELL = "data.shell";

        ///<summary>
        /// Represent a value program in XML
        ///</summary>
        protected const string XML_VAL_KEY_PROGRAM = "PROGRAM";
        ///<summary>
        /// Represent a value assembly in XML
        ///</summary>
        protected const string XML_VAL_KEY_ASSEMBLY = "ASSEMBLY";

        /// <summary>
        /// Define a signature of Robot program in XML
        /// </summary>
        protected const String ROBOT_SIGNATURE = "ARobot";

        /// <summary>
        /// Type of Node representing category
        /// Purely for inner reasons
        /// </summary>
        protected const int NODE_TYPE_CATEGORY = 0;

        /// <summary>
        /// Type of Node representing module
        /// Purely for inner reasons
        /// </summary>
        protected const int NODE_TYPE_MODULE = 1;

        /// <summary>
        /// Type of Node representing Robot
        /// Purely for inner reasons
        /// </summary>
        protected const int NODE_TYPE_ROBOT = 2;

        /// <summary>
        /// Reference a ROXML document object, which holds a XML with all main nodes and settings
        /// </summary>
        protected XmlDocument docRef;

        /// <summary>
        /// All Extensions, which are Category level shall be put into a Dictionary
        /// </summary>
        protected Dictionary<string, REXManagerXMLItem> items;

        /// <summary>
        /// Construct the main XML manager
        /// </summary>
        public REXManagerXML()
        {
            // Keys are item names; categories and runnable entries share one dictionary, so a
            // category and an entry with the same name collide.
            items = new Dictionary<string, REXManagerXMLItem>();
            docRef = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities referenced by the
            // XML files.
            docRef.XmlResolver = null;
        }

        /// <summary>
        /// Gets dictionary in the XML item
        /// </summary>
        /// <returns>XML Item dictionary</returns>
        public Dictionary<string, REXManagerXMLItem> GetItemsDictionary()
        {
            return items;
        }

        /// <summary>
        /// Virtual function for non implemented function in subclasses
        /// </summary>
        /// <param name="info">Name of the added node</param>
        public virtual void AddNode(string info)
        {

        }

        /// <summary>
        /// Virtual function for non implemented function in subclasses
        /// </summary>
        public virtual void EndLevel()
        {

        }

        /// <summary>
        /// A procedure which will read basic attributes for Item
        /// </summary>
        /// <param name="item">Item to be filled with the reader</param>
        /// <param name="node">Node to perform reading</param>
        /// <param name="managerXML">True if the node comes from a manager XML, then name, descriptions and version are not read</param>
        protected void ReadItemAttributes( REXManagerXMLItem item, XmlNode node, bool managerXML)
        {
            // When managerXML is true the name, descriptions and version are left untouched, so a
            // localization file cannot rename the entry that it is keyed by.
            if (!managerXML)
            {
                item.Name = REXXMLHelper.GetAttributeAsString(node, XML_CMD_KEY_NAME);
                item.Description = REXXMLHelper.GetAttributeAsString(node, XML_CMD_KEY_DESCRIPTION);
                item.FullDescription = REXXMLHelper.GetAttributeAsString(node, XML_CMD_KEY_FULL_DESCRIPTION);
                item.Version = REXXMLHelper.GetAttributeAsString(node, XML_CMD_KEY_VERSION);
            }
            item.Order = REXXMLHelper.GetAttributeAsInteger(node, XML_CMD_KEY_ORDER);
            // Tab and TabId start equal; only Tab is later replaced by a localized caption.
            item.Tab = item.TabId = REXXMLHelper.GetAttributeAsString(node, XML_CMD_KEY_TAB);
            item.Panel = item.PanelId = REXXMLHelper.GetAttributeAsString(node, XML_CMD_KEY_PANEL);
            item.PanelInsert = REXXMLHelper.GetAttributeAsString(node, XML_CMD_KEY_PANELINSERT);

            // An absent visible attribute means visible; an entry is hidden only when the
            // attribute is present and reads false.
            if (REXXMLHelper.IsAttribute(node, XML_CMD_KEY_VISIBLE))
            {
                item.Visible = REXXMLHelper.GetAttributeAsBool(node, XML_CMD_KEY_VISIBLE);
            }
            else
            {
                item.Visible = true;
            }

            item.NameEx = REXXMLHelper.GetAttributeAsString(node, XML_CMD_KEY_EXNAME);
            item.Condition = REXXMLHelper.GetAttributeAsString(node, XML_CMD_KEY_CONDITION);
            string type = REXXMLHelper.GetAttributeAsString(node, XML_CMD_KEY_TYPE);
            // An empty type attribute keeps the current Type. Enum.Parse is case-sensitive here
            // and throws on text that is not an enum member name.
            if (!(string.IsNullOrEmpty(type)))
            {
                item.Type = (REXManagerXMLItemType)Enum.Parse(typeof(REXManagerXMLItemType), type);
            }
        }

        /// <summary>
        /// Support for check if the Condition of an Item is OK
        /// </summary>
        /// <param name="item">Item to be checked</param>
        /// <returns>True if everything is OK</returns>
        public bool CheckItemCondition(REXManagerXMLItem item)
        {
            // No condition means the item is always shown.
            if (string.IsNullOrEmpty(item.Condition))
            {
                return true;
            }
            string setItem = item.Condition;
            // Example: "registry,HKEY_CURRENT_USER,Software\\A,REG_DWORD,Level,2,<;other,x" gives
            // two sets. Only the first is checked; the second is ignored because it does not start
            // with "registry".
            string[] setArray = setItem.Split(';');
            List<string> subArray;
            foreach ( string set in setArray )
            {
                subArray = new List<string>(set.Split(','));
                // Sets with a single part, or whose first part is not "registry" (the match
                // ignores case), never fail the condition.
                if (subArray.Count > 1)
                {
                    if (String.Compare(subArray[0], "registry", true) == 0)
                    {
                        // The first failing registry set rejects the item; all sets must hold for
                        // it to be shown.
                        if (!CheckRegistryCondition(subArray))
                        {
                            return false;
                        }
                    }
                }
            }
           
            return true;
        }

        /// <summary>
        /// Support for checking main registry conditions
        /// </summary>
        /// <param name="data">Condition parts: registry, hive, key, type, value name, value, operator</param>
        /// <returns>True if the condition is fulfilled</returns>
        public bool CheckRegistryCondition(List<string> data)
        {
            // Seven parts are needed: registry, hive, key, type, value name, value, operator.
            // Fewer parts count as not fulfilled.
            if (data.Count < 7)
            {
                return false;
            }
            string hKey = data[1];
            string key = data[2];
            string type = data[3];
            string varKey = data[4];
            string varValue = data[5];
            string cond = data[6];

            // Any hive text other than exactly "HKEY_LOCAL_MACHINE" falls back to the current user
            // hive.
            Microsoft.Win32.RegistryKey regHKey = Microsoft.Win32.Registry.CurrentUser;
            if (hKey == "HKEY_LOCAL_MACHINE")
            {
                regHKey = Microsoft.Win32.Registry.LocalMachine;
            }

            // A missing key or a missing value counts as the condition not being fulfilled.
            regHKey = regHKey.OpenSubKey(key);
            if (regHKey == null)
            {
                return false;
            }

            object val = regHKey.GetValue(varKey);
            regHKey.Close();
            if (val == null)
            {
                return false;
            }

            try
            {
                // The XML value is the left operand. For example, "5,<" is true when the registry
                // holds 7, because 5 < 7.
                if (type == "REG_DWORD")
                {
                    // The cast expects the value to be stored as a 32-bit integer, and int.Parse
                    // needs a plain integer text. A failure of either is caught below and gives
                    // false.
                    int check = (int)val;
                    int value = int.Parse(varValue);
                    if (cond == "=")
                    {
                        return (value == check);
                    }
                    if (cond == "<")
                    {
                        return (value < check);
                    }
                    if (cond == ">")
                    {
                        return (value > check);
                    }
                    if (cond == ">=")
                    {
                        return (value >= check);
                    }
                    if (cond == "<=")
                    {
                        return (value <= check);
                    }
                    if (cond == "!=")
                    {
                        return (value != check);
                    }
                }
                else if (type == "REG_SZ")
                {
                    // String comparisons use the current culture through string.Compare. The cast
                    // fails into the catch block when the stored value is not a string.
                    string check = (string)val;
                    string value = varValue;
                    if (cond == "=")
                    {
                        return (value == check);
                    }
                    if (cond == "<")
                    {
                        return (string.Compare(value, check) < 0);
                    }
                    if (cond == ">")
                    {
                        return (string.Compare(value, check) > 0);
                    }
                    if (cond == ">=")
                    {
                        // Equal strings, or a value that sorts after the stored string, both
                        // satisfy ">=".
                        return ((value == check) | (string.Compare(value, check) > 0));
                    }
                    if (cond == "<=")
                    {
                        return ((value == check) | (string.Compare(value, check) < 0));
                    }
                    if (cond == "!=")
                    {
                        return (value != check);
                    }
                }
                else
                {
                    // Only REG_DWORD and REG_SZ are understood; any other type name counts as not
                    // fulfilled.
                    return false;
                }
            }
            catch (Exception e)
            {
                REXLogger.Log("", e);
                return false;
            }
            // Reached when the type is known but the operator is none of the six listed, so an
            // unrecognized operator counts as fulfilled.
            return true;
        }

        /// <summary>
        /// Main read method for Extension in XML format
        /// </summary>
        /// <param name="fileName">File with an extension</param>
        /// <param name="fileNameManager">File with a translation of an Extension</param>
        /// <returns>True if reading was OK</returns>
        public virtual bool ReadExtensionsXMLData(string fileName, string fileNameManager, string fileNameManagerResources)
        {
            // The menu tree must be loaded first, because both localization passes only update
            // items that are already in the dictionary.
            bool ret = ReadXMLTree(fileName);

            // The two localization results are ignored; only the menu tree's result is returned.
            ReadManagerXML(fileNameManager);
            // Runs after the first file, so its tab and panel keys match captions already replaced
            // by that file, as well as any identifiers it left unchanged.
            ReadManagerXML(fileNameManagerResources);

            return ret;
        }

        /// <summary>
        /// Main reader of a translation for XML Extension
        /// </summary>
        /// <param name="fileName">File with a translation</param>
        /// <returns>True if reading was OK</returns>
        public virtual bool ReadManagerXML(string fileName)
        {

            try
            {
                // A missing localization file is not an error; nothing changes and the call
                // reports success.
                if (!System.IO.File.Exists(fileName))
                {
                    return true;
                }
                // Index 0 maps tab identifiers to captions and index 1 does the same for panels.
                List<Dictionary<string, string>> tabPanelDescription = new List<Dictionary<string, string>>();
                tabPanelDescription.Add(new Dictionary<string, string>());
                tabPanelDescription.Add(new Dictionary<string, string>());

                // This reuses the shared document and replaces whatever was loaded earlier.
                docRef.Load(fileName);
                if (docRef.HasChildNodes)
                {
                    for (int i = 0; i < docRef.ChildNodes.Count; i++)
                    {
                        if (docRef.ChildNodes[i].Name == XML_CMD_KEY_RO)
                        {
                            XmlNode item = docRef.ChildNodes[i];
                            if (item.HasChildNodes)
                            {
                                for (int j = 0; j < item.ChildNodes.Count; j++)
                                {
                                    ReadManagerXML(item.ChildNodes[j], tabPanelDescription);
                                }
                            }
                        }
                    }
                }

                // Each tab key is compared with the current Tab text, so every item showing that
                // identifier gets the same caption.
                if (tabPanelDescription[0].Count > 0)
                {
                    foreach (string key in tabPanelDescription[0].Keys)
                    {
                        foreach (REXManagerXMLItem it in items.Values)
                        {
                            if (it.Tab == key)
                            {
                                it.Tab = tabPanelDescription[0][key];
                            }
                        }
                    }
                }

                if (tabPanelDescription[1].Count > 0)
                {
                    foreach (string key in tabPanelDescription[1].Keys)
                    {
                        foreach (REXManagerXMLItem it in items.Values)
                        {
                            if (it.Panel == key)
                            {
                                it.Panel = tabPanelDescription[1][key];
                            }
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                REXLogger.Log(REXErrors.ErrorCode.REX_ERROR_CL_EXCEPTION, e.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Single Node for a translation
        /// </summary>
        /// <param name="node">Node to be read</param>
        /// <param name="descriptions">Descriptions dictionary</param>
        /// <returns>True if Node was read correctly</returns>
        protected virtual bool ReadManagerXML(XmlNode node,List<Dictionary<string,string>> descriptions)
        {
            if (node.HasChildNodes)
            {
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    if (node.ChildNodes[i].Name == XML_CMD_KEY_CATEGORY)
                    {
                        string name = REXXMLHelper.GetAttributeAsString(node.ChildNodes[i], XML_CMD_KEY_NAME);
                        if (!string.IsNullOrEmpty(name))
                        {
                            // Only categories already read from the menu tree take order, tab,
                            // panel, visibility and condition from this file; runnable entries and
                            // unknown names are skipped.
                            if (items.ContainsKey(name))
                            {
                                if (items[name] is REXManagerXMLCategory)
                                {
                                    ReadItemAttributes(items[name], node.ChildNodes[i],true);
                                }
                            }
                        }
                    }

                    if (node.ChildNodes[i].Name == XML_CMD_KEY_TAB)
                    {
                        string name = REXXMLHelper.GetAttributeAsString(node.ChildNodes[i], XML_CMD_KEY_NAME);
                        string description = REXXMLHelper.GetAttributeAsString(node.ChildNodes[i], XML_CMD_KEY_DESCRIPTION);

                        // The first caption for a name wins; later duplicates and empty captions
                        // are ignored.
                        if ((!descriptions[0].ContainsKey(name)) && (!string.IsNullOrEmpty(description)))
                        {
                            descriptions[0].Add(name, description);
                        }
                    }
                    if (node.ChildNodes[i].Name == XML_CMD_KEY_PANEL)
                    {
                        string name = REXXMLHelper.GetAttributeAsString(node.ChildNodes[i], XML_CMD_KEY_NAME);
                        string description = REXXMLHelper.GetAttributeAsString(node.ChildNodes[i], XML_CMD_KEY_DESCRIPTION);

                        if ((!descriptions[1].ContainsKey(name)) && (!string.IsNullOrEmpty(description)))
                        {
                            descriptions[1].Add(name, description);
                        }
                    }

                    // Recurses into every child, including categories, so tab and panel elements
                    // are found at any depth.
                    ReadManagerXML(node.ChildNodes[i], descriptions);
                }
            }
            return true;
        }

        /// <summary>
        /// A single init of a reading process
        /// </summary>
        /// <param name="fileName">XML File name with menu</param>
        /// <returns>TRUE if reading process was OK</returns>
        public virtual bool ReadXMLTree(string fileName)
        {
            try
            {
                // Only top-level options elements are read; other root elements are ignored.
                docRef.Load(fileName);
                if (docRef.HasChildNodes)
                {
                    for (int i = 0; i < docRef.ChildNodes.Count; i++)
                    {
                        if (docRef.ChildNodes[i].Name == XML_CMD_KEY_OPTIONS)
                        {
                            XmlNode item = docRef.ChildNodes[i];
                            if (item.HasChildNodes)
                            {
                                for (int j = 0; j < item.ChildNodes.Count; j++)
                                {
                                    readXMLTree(item.ChildNodes[j], null);
                                }
                            }
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                REXLogger.Log(REXErrors.ErrorCode.REX_ERROR_CL_EXCEPTION, e.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// More generic way to read a XMLTree - will read some Extensions node but not for specific reasons
        /// </summary>
        /// <param name="node">Node to be read</param>
        /// <param name="category">Category for read Node - can be null</param>
        /// <returns>True if read was OK</returns>
        protected virtual bool readXMLTree(XmlNode node, REXManagerXMLCategory category)
        {
            // A node with no data child, including an empty leaf, is treated as a category.
            if (isNodeModuleCategory(node))
            {
                REXManagerXMLCategory category1 = new REXManagerXMLCategory();
                ReadItemAttributes(category1, node,false);

                // A category whose condition fails is dropped together with its whole subtree.
                if (!CheckItemCondition(category1))
                {
                    return true;
                }

                // On a duplicate name, the first category stays in the dictionary, but the
                // children below are still read with the new category as their parent.
                if (!(items.ContainsKey(category1.Name)))
                {
                    items.Add(category1.Name, category1);
                    AddNode(category1.Name);
                }
                else
                {
                    REXLogger.Log(REXErrors.ErrorCode.REX_ERROR_CL_EXCEPTION, "Duplicate keys");
                }

                if (node.HasChildNodes)
                {
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        readXMLTree(node.ChildNodes[i], category1);
                    }
                    // EndLevel is called only when AddNode's category actually had children, so
                    // the calls pair with nested levels only.
                    EndLevel();
                }
            }
            else
            {
                REXManagerXMLItemRunnable item;

                // Shell entries are those whose data.run type is exactly "PROGRAM"; everything
                // else becomes a plain extension.
                if (isNodeShell(node))
                {
                    item = new REXManagerXMLItemShell();
                }
                else
                {
                    item = new REXManagerXMLItemExtension();
                }
                
                item.Category = category;
                // The parent is reset to non-external for every child and set back to external
                // below when the child is external, so the flag follows the last child that was
                // read.
                item.IsExternal = false;
                
                if (item.Category != null)
                {
                    item.Category.IsExternal = false;
                }
               

                ReadItemAttributes(item, node,false);

                // The condition is checked before any data is read, so a rejected entry never
                // reaches the dictionary.
                if (!CheckItemCondition(item))
                {
                    return true;
                }

                item.ItemID = REXXMLHelper.GetAttributeAsString(node, XML_CMD_KEY_ID);
                
                System.Version ver;
                if (item.Name != null && item.Name != "")
                {
                    ver = REXAccessibility.GetModuleVersion(item.AssemblyName);
                    if (ver != null)
                    {
                        item.Version = ver.ToString(2);
                    }

                    // External modules are moved to a fixed tab and panel, overriding the XML and
                    // later localization keys, and their parent category is moved with them.
                    if (REXAccessibility.IsExternalModule(item.AssemblyName))
                    {
                        item.IsExternal = true;
                         item.PanelId = item.Panel = "External Extensions";
                         item.TabId = item.Tab = "Extensions";
                        item.ProtectionState = REXManagerXMLItemStatus.ProtectionMedium;
                        item.Icon = REXAccessibility.GetModuleIcon(item.Name);
                        if (item.Category != null)
                        {
                            item.Category.IsExternal = true;
                            item.Category.Panel = item.Category.PanelId = "External Extensions";
                            item.Category.Tab = item.Category.TabId = "Extensions";
                        }

                    }
                }

                if (node.HasChildNodes)
                {
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        if (node.ChildNodes[i].Name == XML_CMD_KEY_DATA)
                        {
                            // Registry and shell values are collected per data element and used
                            // only for shell entries below.
                            string key = "", subKey = "", valueKey = "", values = "", path = "";
                            XmlNode no = node.ChildNodes[i];
                            if (no.HasChildNodes)
                            {
                                foreach (XmlNode n1 in no.ChildNodes)
                                {
                                    // Within one data element a later data.registry or data.shell
                                    // overrides earlier attributes of the same name.
                                    if (n1.Name == XML_CMD_KEY_DATA_REGISTRY)
                                    {
                                        for (int j = 0; j < n1.Attributes.Count; j++)
                                        {
                                            XmlAttribute attr = n1.Attributes[j];
                                            if (attr.Name == XML_CMD_KEY_HKEY)
                                            {
                                                key = attr.Value;
                                            }

                                            else if (attr.Name == XML_CMD_KEY_KEY)
                                            {
                                                subKey = attr.Value;
                                            }

                                            else if (attr.Name == XML_CMD_KEY_VKEY)
                                            {
                                                valueKey = attr.Value;
                                            }

                                            else if (attr.Name == XML_CMD_KEY_VALUES)
                                            {
                                                values = attr.Value;
                                            }

                                        }
                                    }
                                    else if (n1.Name == XML_CMD_KEY_DATA_SHELL)
                                    {
                                        for (int j = 0; j < n1.Attributes.Count; j++)
                                        {
                                            XmlAttribute attr = n1.Attributes[j];
                                            if (attr.Name == XML_CMD_KEY_PROGRAM)
                                            {
                                                path = attr.Value;
                                            }
                                        }
                                    }
                                    else if (n1.Name == XML_CMD_KEY_DATA_RUN)
                                    {
                                        if (n1.Attributes.Count > 0)
                                        {
                                        	foreach (XmlAttribute attr  in n1.Attributes)
                                            {
                                                if (attr.Name == XML_CMD_KEY_PATH)
                                                {
                                                    item.Path = attr.Value;
                                                }

                                                else if (attr.Name == XML_CMD_KEY_CLASS)
                                                {
                                                    item.Class = attr.Value;
                                                }

                                                else if (attr.Name == XML_CMD_KEY_ASSEMBLY)
                                                {
                                                    item.Assembly = attr.Value;
                                                }

                                                else if (attr.Name == XML_CMD_KEY_FILE)
                                                {
                                                    item.File = attr.Value;
                                                }
                                                else if (attr.Name == XML_CMD_KEY_DIRECTCLASS)
                                                {
                                                    item.DirectClass = attr.Value;
                                                }
                                                
                                            }
                                        }
                                    }
                                }
                            }

                            // The exact type is compared, so a subclass of the shell type would
                            // not get a path.
                            if (item.GetType().Equals(typeof(REXManagerXMLItemShell)))
                            {
                                String version = "";
                                ((REXManagerXMLItemShell)item).ShellPath = REXManagerXMLItemShell.CreatePath(key, subKey, valueKey, values, path, out version);
                                ((REXManagerXMLItemShell)item).Version = version;
                            }
                        }

                    }
                }

                // A later entry with the same name is only logged and discarded; the first one
                // read stays.
                if (!items.ContainsKey(item.Name))
                {
                    items.Add(item.Name, item);
                    AddNode(item.Name);
                }
                else
                {
                    REXLogger.Log(REXErrors.ErrorCode.REX_ERROR_CL_EXCEPTION, "Duplicate keys");
                }
            }

            return true;
        }

        /// <summary>
        /// Utility function to Determine type of Node
        /// </summary>
        /// <param name="node">Node to be checked</param>
        /// <returns>True if node has no data</returns>
        protected bool isNodeModuleCategory(XmlNode node)
        {
            // Only direct children are inspected; a data element deeper down does not count.
            if (node.HasChildNodes)
            {
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    if (node.ChildNodes[i].Name == XML_CMD_KEY_DATA)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Utility function to Determine type of Node
        /// </summary>
        /// <param name="node">Node to be checked</param>
        /// <returns>True if node has data defined - Module</returns>
        protected bool isNodeModule(XmlNode node)
        {
            if (node.HasChildNodes)
            {
                foreach (XmlNode n in node.ChildNodes)
                {
                    if (n.Name == XML_CMD_KEY_DATA)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Utility function to Determine type of Node
        /// </summary>
        /// <param name="node">Node to be checked</param>
        /// <returns>String Type </returns>
        protected string getRunType(XmlNode node)
        {
            // The first type attribute found on any data.run under any data child is returned; ""
            // means none was found.
            if (node.HasChildNodes)
            {
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    if (node.ChildNodes[i].Name == XML_CMD_KEY_DATA)
                    {
                        XmlNode n = node.ChildNodes[i];
                        if ( n.HasChildNodes )
                        {
                            foreach ( XmlNode n1 in  n.ChildNodes )
                            {
                                if (n1.Name == XML_CMD_KEY_DATA_RUN)
                                {
                                    if (n1.Attributes.Count > 0)
                                    {
                                        foreach (XmlAttribute attr in n1.Attributes)
                                        {
                                            if (attr.Name == XML_CMD_KEY_TYPE )
                                            {
                                                return attr.Value;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Utility function to Determine type of Node
        /// </summary>
        /// <param name="node">Node to be checked</param>
        /// <returns>True if node is Shell Extension</returns>
        protected bool isNodeShell(XmlNode node)
        {
            // The match is case-sensitive, so "program" does not select a shell entry.
            if (getRunType(node) == XML_VAL_KEY_PROGRAM)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Method to read the version written in the main REX XML
        /// </summary>
        /// <param name="filename">XML File Name</param>
        /// <returns>Version in XML</returns>
        public double ReadXMLVersion(string filename)
        {
            double version = 0;

            try
            {
                docRef.Load(filename);

                foreach (XmlNode node in docRef.ChildNodes)
                {
                    if (node.Name == XML_CMD_KEY_OPTIONS)
                    {
                        foreach (XmlAttribute attr in node.Attributes)
                        {
                            if (attr.Name == XML_CMD_KEY_VERSION)
                            {
                                // The '.' in the XML is replaced by the current culture's
                                // separator before parsing. For example, "2.5" becomes "2,5" under
                                // a comma culture and still parses to 2.5.
                                string dSep = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                                try
                                {
                                    string x = attr.Value;
                                    x = x.Replace(".", dSep);
                                    return double.Parse(x);
                                }
                                catch (Exception )
                                {
                                    return 0;
                                }
                            }
                        }
                    }
                }

            }
            catch (XmlException)
            {
            }
            // 0 means no options element with a usable version attribute was found.
            return version;
        }
    }
}
