using System;
using System.Collections.Generic;
using REX.API;

namespace Rebar.Elements
{
    /// <summary>
    /// Grupa odpovídající REXSelectionGroupData se specifickými vlastnostmi
    /// </summary>
    class GroupEntry : IElementGroup
    {
        #region Private fields
        /// <summary>
        /// Jméno
        /// </summary>
        string name;
        /// <summary>
        /// Kolekce elementů
        /// </summary>
        List<IElement> elements;
        /// <summary>
        /// Podskupina
        /// </summary>
        int groupId = 0;
        /// <summary>
        /// Typ elementu
        /// </summary>
        ElementType elementType;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="Type">Typ elementu ve skupině</param>
        /// <param name="Name">Jméno</param>
        public GroupEntry(ElementType Type, String Name)
        {
            // Later additions must match this type.
            name = Name;
            elements = new List<IElement>();

            elementType = Type;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="Group">Skupina</param>
        public GroupEntry(IElementGroup Group)
        {
            name = Group.Name;
            // The element list is copied, so adding or removing here leaves the source group's
            // collection unchanged.
            elements = new List<IElement>(Group.Elements);

            // For an empty source group, the type stays at the enum default of 0, and only
            // elements of that type are accepted.
            if (Group.Elements.Count > 0)
                elementType = Group.Elements[0].ElementType;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Metoda pro přidání elementu do skupiny
        /// </summary>
        /// <param name="Element">Element pro přidání</param>
        /// <returns>Je-li metoda provedene bez chyb</returns>
        public bool TryAddElement(IElement Element)
        {
            // A null element or one of another type returns false instead of throwing. The same
            // element can be added more than once.
            if (Element != null && Element.ElementType == elementType)
            {
                elements.Add(Element);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Metoda pro odstranění elementu ze skupiny
        /// </summary>
        /// <param name="Element">Element pro odstranění</param>
        /// <returns>Je-li metoda provedene bez chyb</returns>
        public bool RemoveElement(IElement Element)
        {
            // If an element was added several times, only its first occurrence is removed.
            if (elements.Contains(Element))
            {
                elements.Remove(Element);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Elementy ve skupině
        /// </summary>
        /// <returns>Vrací elementy ve skupině</returns>
        public System.Collections.ObjectModel.ReadOnlyCollection<IElement> Elements
        {
            // This is a read-only view of the live list: callers see later additions but cannot
            // modify the list through it.
            get { return elements.AsReadOnly(); }
        }

        /// <summary>
        /// Jméno skupiny
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Podskupina
        /// </summary>
        public int GroupId
        {
            // Always 0, because nothing here assigns it.
            get { return groupId; }
        }

        #endregion
    }
}
