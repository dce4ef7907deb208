using System;
using Autodesk.REX.Framework;

namespace REX.Common.Manager
{
    /// <summary>
    /// Struct-like class for a handling of Info in an Extension which is necessary in Startup in REX
    /// </summary>
    public class REXManagerXMLItemInfo
    {
        /// <summary>
        /// Name for an Extension
        /// </summary>
        private string m_sName;
        ///<summary>
        /// Description for an Extension
        ///</summary>
        private string m_sDescription;
        /// <summary>
        /// FullDescription for an Extension
        /// </summary>
        private string m_sFullDescription;
        /// <summary>
        /// Version for an Extension
        /// </summary>
        private string m_sVersion;
        /// <summary>
        /// ImageIndex for an Extension
        /// </summary>
        private int m_intImageIndex;
        /// <summary>
        /// ItemId for an Extension
        /// </summary>
        private string m_sItemId;
        /// <summary>
        /// LeftImage for an Extension
        /// </summary>
        private int m_intLeftImage;

        /// <summary>
        /// ImageIndex starts at -1 rather than 0 until a caller assigns one; LeftImage keeps the
        /// default of 0.
        /// </summary>
        public REXManagerXMLItemInfo()
        {
            m_intImageIndex = -1;
        }

        /// <summary>
        /// Get or Set the Name for an Extension
        /// </summary>
        public string Name
        {
            get { return m_sName; }
            set { m_sName = value; }
        }

        /// <summary>
        /// Get or Set the Description for an Extension
        /// </summary>
        public string Description
        {
            get { return m_sDescription; }
            set { m_sDescription = value; }
        }

        /// <summary>
        /// Get or Set the FullDescription for an Extension
        /// </summary>
        public string FullDescription
        {
            get { return m_sFullDescription; }
            set { m_sFullDescription = value; }
        }

        /// <summary>
        /// Get or Set the Version for an Extension
        /// </summary>
        public string Version
        {
            get { return m_sVersion; }
            set { m_sVersion = value; }
        }

        /// <summary>
        /// Get or Set the ImageIndex for an Extension
        /// </summary>
        public int ImageIndex
        {
            get { return m_intImageIndex; }
            set { m_intImageIndex = value; }
        }

        /// <summary>
        /// Return a state a condition of Extension, can be implemented in subclasses
        /// </summary>
        /// <param name="prot">If the Validation is done, protection needs to be performed</param>
        public virtual REXManagerXMLItemStatus ValidateInfo(bool prot, REXEnvironment Env)
        {
            // The base class performs no check, so neither argument is used here.
            return REXManagerXMLItemStatus.NotImplemented;
        }

        /// <summary>
        /// Get or Set the ItemId for an Extension
        /// </summary>
        public string ItemID
        {
            get { return m_sItemId; }
            set { m_sItemId = value; }
        }

        /// <summary>
        /// Get or Set the LeftImage for an Extension
        /// </summary>
        public int LeftImage
        {
            // Unlike ImageIndex, this has no explicit start value, so it reads 0 until set.
            get { return m_intLeftImage; }
            set { m_intLeftImage = value; }
        }
    }
}
