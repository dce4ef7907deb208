using System.Collections;

namespace REX.Common.Manager
{
    /// <summary>
    /// Class representing the Module not the Category
    /// The hierarchy is Node: Category -> Module -> Extension
    /// </summary>
    public class REXManagerXMLCategory : REXManagerXMLItem
    {
        /// <summary>
        /// Childrens of a Module - all Extensions for a Module
        /// </summary>
        ArrayList m_arrChildNodes;

        /// <summary>
        /// Construct the Module
        /// </summary>
        public REXManagerXMLCategory()
        {
            // A new module reports no children until Add is called.
            HasChildren = false;
            ChildNodes = new ArrayList();
        }

        /// <summary>
        /// Get or Set the Childrens for Module
        /// </summary>
        public ArrayList ChildNodes
        {
            get
            {
                return m_arrChildNodes;
            }

            set
            {
                m_arrChildNodes = value;
            }
        }

        /// <summary>
        /// Add an Extension to the Node
        /// </summary>
        /// <param name="item">Extension to be added</param>
        public void Add(REXManagerXMLItem item)
        {
            // Duplicates are not filtered here; the same item can be added twice.
            ChildNodes.Add(item);

            // The count is always at least 1 after the Add above, so HasChildren becomes true on
            // the first Add and is never reset here.
            if (ChildNodes.Count > 0)
            {
                HasChildren = true;
            }
        }
    }
}
