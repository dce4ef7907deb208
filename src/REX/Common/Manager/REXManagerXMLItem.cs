using System;
using System.Drawing;
using Autodesk.REX.Framework;

namespace REX.Common.Manager
{
    /// <summary>
    /// Class defining an operation to be performed as an Extension in REX
    /// </summary>
    public abstract class REXManagerXMLItem
    {

        #region Private Fields
        /// <summary>
        /// Reference to a Category element, from which is related to actual Extension
        /// can be null
        /// </summary>
        private REXManagerXMLItem m_refCategory;

        /// <summary>
        /// Represent, if an Extension has childrens
        /// </summary>
        private bool m_bHasChildren;

        /// <summary>
        /// If an Extension is 3Party Extension
        /// </summary>
        private bool m_bExternal;


        /// <summary>
        /// Name of an Extension
        /// </summary>
        private string m_sName;

        /// <summary>
        /// Name of an Assembly connected to an Extension
        /// </summary>
        private string m_sAssembly;

        /// <summary>
        /// Icon representing an Extension
        /// </summary>
        private Icon m_refIcon;

        /// <summary>
        /// Basic Description for an extension
        /// </summary>
        private string m_sDescription;

        /// <summary>
        /// FullDescription for an extension
        /// </summary>
        private string m_sFullDescription;

        /// <summary>
        /// Version of an Extension
        /// </summary>
        private string m_sVersion;

        /// <summary>
        /// Order for an Extension
        /// </summary>
        private int m_intOrder;

        /// <summary>
        /// Tab for an Extension in REX menu
        /// </summary>
        private string m_sTab;

        /// <summary>
        /// TabId for an Extension in REX menu
        /// </summary>
        private string m_sTabId;

        /// <summary>
        /// Panel for an Extension in REX menu
        /// </summary>
        private string m_sPanel;

        /// <summary>
        /// If the Extension needs to be in a specific Panel Insert
        /// </summary>
        private string m_sPanelInsert;

        /// <summary>
        /// NameEx for an Extension
        /// </summary>
        private string m_sNameEx;

        /// <summary>
        /// PanelId for an Extension
        /// </summary>
        private string m_sPanelId;

        /// <summary>
        /// Type of an Extension (Button or Popup)
        /// </summary>
        private REXManagerXMLItemType m_eType;

        /// <summary>
        /// Condition written in XML like a boolean condition
        /// </summary>
        private string m_sCondition;

        /// <summary>
        /// If An Extension shall be Visible or Hidden in a REX menu
        /// </summary>
        private bool m_bVisible;
        #endregion

        /// <summary>
        /// Protected because only subclasses such as categories and runnable entries are created;
        /// all fields keep their type defaults until ReadItemAttributes fills them.
        /// </summary>
        protected REXManagerXMLItem()
        {
        }

        #region Getters and Setters

        /// <summary>
        /// Get or Set the Category for an Extension - can be Null
        /// </summary>
        public REXManagerXMLItem Category
        {
            // A category's own Category stays null; readXMLTree sets this only on runnable
            // entries, and they may also have null when they sit directly under the options root.
            get { return m_refCategory; }
            set { m_refCategory = value; }
        }

        /// <summary>
        /// Get or Set if an Extension has Children
        /// </summary>
        public bool HasChildren
        {
            get { return m_bHasChildren; }
            set { m_bHasChildren = value; }
        }

        /// <summary>
        /// Get or Set if the Extension is external
        /// </summary>
        public bool IsExternal
        {
            // readXMLTree first resets this to false and sets it true only when the assembly is
            // reported as an external module.
            get { return m_bExternal; }
            set { m_bExternal = value; }
        }
        

        /// <summary>
        /// Get or Set the Name of an Extension
        /// </summary>
        public string Name
        {
            get
            {
                return m_sName;
            }

            set
            {
                m_sName = value;
            }
        }

        /// <summary>
        /// Get or Set the Assembly for an Extension
        /// </summary>
        public string Assembly
        {
            get
            {
                return m_sAssembly;
            }

            set
            {
                m_sAssembly = value;
            }
        }

        /// <summary>
        /// Get or Set the Icon for an Extension
        /// </summary>
        public Icon Icon
        {
            get
            {
                return m_refIcon;
            }

            set
            {
                m_refIcon = value;
            }
        }

        /// <summary>
        /// Get or Set the Description for an Extension
        /// </summary>
        public string Description
        {
            get
            {
                return m_sDescription;
            }

            set
            {
                m_sDescription = value;
            }
        }

        /// <summary>
        /// Get or Set the FullDescription for an Extension
        /// </summary>
        public string FullDescription
        {
            get
            {
                return m_sFullDescription;
            }

            set
            {
                m_sFullDescription = value;
            }
        }
	
        /// <summary>
        /// Get or Set the Version for an Extension
        /// </summary>
        public string Version
        {
            get
            {
                return m_sVersion;
            }
            set
            {
                m_sVersion = value;
            }
        }
	
        /// <summary>
        /// Get or Set the Order for an Extension
        /// </summary>
        public int Order
        {
            // Read from the order attribute; this class only stores it and does no sorting here.
            get
            {
                return m_intOrder;
            }
	
            set
            {
                m_intOrder = value;
            }
        }
	
        /// <summary>
        /// Get or Set the Tab for an Extension
        /// </summary>
        public string Tab
        {
            // Tab starts equal to TabId, but ReadManagerXML may replace it with a localized
            // caption while TabId keeps the identifier from the menu XML.
            get
            {
                return m_sTab;
            }
	
            set
            {
                m_sTab = value;
            }
        }

        /// <summary>
        /// Get or Set the TabId for an Extension
        /// </summary>
        public string TabId
        {
            get
            {
                return m_sTabId;
            }
            set
            {
                m_sTabId = value;
            }
        }

        /// <summary>
        /// Get or Set the Panel for an Extension
        /// </summary>
        public string Panel
        {
            // Like Tab, Panel may be swapped for a localized caption while PanelId keeps the
            // original identifier.
            get
            {
                return m_sPanel;
            }
	
            set
            {
                m_sPanel = value;
            }
        }

        /// <summary>
        /// Get or Set the PanelId for an Extension
        /// </summary>
        public string PanelId
        {
            get
            {
                return m_sPanelId;
            }

            set
            {
                m_sPanelId = value;
            }
        }

        /// <summary>
        /// Get or Set the PanelInsert for an Extension
        /// </summary>
        public string PanelInsert
        {
            get
            {
                return m_sPanelInsert;
            }
	
            set
            {
                m_sPanelInsert = value;
            }
        }

        /// <summary>
        /// Get or Set the NameEx for an Extension
        /// </summary>
        public string NameEx
        {
            get
            {
                return m_sNameEx;
            }

            set
            {
                m_sNameEx = value;
            }
        }
	
        /// <summary>
        /// Get or Set the Type of an Extension (Button or Popup)
        /// </summary>
        public REXManagerXMLItemType Type
        {
            get
            {
                return m_eType;
            }
	
            set
            {
                m_eType = value;
            }
        }

        /// <summary>
        /// Get or Set the Condition in XML presented as boolean
        /// </summary>
        public string Condition
        {
            // Semicolon-separated condition sets, each comma-separated; CheckItemCondition
            // evaluates only the sets that start with "registry".
            get
            {
                return m_sCondition;
            }

            set
            {
                m_sCondition = value;
            }
        }

        /// <summary>
        /// Get or Set if the Extension is Visible or Hidden in REX menu
        /// </summary>
        public bool Visible
        {
            // Defaults to true in ReadItemAttributes when the XML has no visible attribute.
            get
            {
                return m_bVisible;
            }

            set
            {
                m_bVisible = value;
            }
        }

        /// <summary>
        /// Get the Assembly Name
        /// </summary>
        public string AssemblyName
        {
            // Falls back to Name when Assembly is null or empty, so an entry with no assembly
            // attribute is looked up by its menu name.
            get
            {
                if (string.IsNullOrEmpty(this.Assembly))
                {
                    return Name;
                }
                return Assembly;
            }
        }
        #endregion

    }
}
