// Stand-in for the extension engine's selection model (REX.Selection): selected elements, their modules and the grouping by module.
using System;
using System.Collections;
using System.Collections.Generic;
using REX.API;

namespace REX.Selection
{
    /// <summary>
    /// Flags the caller passes to REXSelection.Get; the stand-in keeps them with the result.
    /// </summary>
    [Flags]
    public enum REXSelectionOptions
    {
    }

    /// <summary>
    /// A drawing module that takes elements of its kind.
    /// </summary>
    public class REXSelectionModule
    {
        public string Name;
        public ElementType Type;
        public bool Multiselection;
        public bool REXDataExist;
    }

    /// <summary>
    /// One selected element: the host objects it stands for, the modules that take it and what the modules computed for it.
    /// </summary>
    public class REXSelectionElement : IElement
    {
        public List<object> Elements = new List<object>();
        public List<REXSelectionModule> Modules = new List<REXSelectionModule>();
        public object Tag;
        public object Material;
        public object ReinfMappingData;
        public List<object> ListLevels;

        public List<object> ElementID { get; set; } = new List<object>();
        public ElementType ElementType { get; set; }
        public string Name { get; set; }
        public string Mark { get; set; }
        public bool ReinforcementExist { get; set; }
        public double ReinforcementVolume { get; set; }
        public bool REXDataExist { get; set; }
        public object GeometricalData { get; set; }
        public object REXData { get; set; }
    }

    /// <summary>
    /// A list of selected elements, with the elements of the host selection that no module takes.
    /// </summary>
    public class REXSelectionElements : IEnumerable<REXSelectionElement>
    {
        private readonly List<REXSelectionElement> elements;
        private readonly List<REXSelectionModule> modules;

        public List<REXSelectionElement> RemovedElements = new List<REXSelectionElement>();

        public REXSelectionElements(List<REXSelectionModule> Modules, IEnumerable<REXSelectionElement> Elements)
        {
            modules = Modules;
            elements = new List<REXSelectionElement>(Elements);
        }

        public int Count
        {
            get { return elements.Count; }
        }

        /// <summary>
        /// An int key is a position; any other key is a host object, giving the element that stands for it.
        /// </summary>
        public REXSelectionElement this[object key]
        {
            get
            {
                if (key is int)
                    return elements[(int)key];
                return elements.Find(e => e.Elements.Contains(key));
            }
        }

        public bool REXDataExist
        {
            get { return elements.Exists(e => e.REXDataExist); }
        }

        public bool ReinforcementExist
        {
            get { return elements.Exists(e => e.ReinforcementExist); }
        }

        public bool Remove(REXSelectionElement element)
        {
            return elements.Remove(element);
        }

        public void RemoveAt(int index)
        {
            elements.RemoveAt(index);
        }

        /// <summary>
        /// One group per module, in the modules' order, holding the elements that module takes; modules that take none get no group.
        /// </summary>
        public REXSelectionGroup GetGroupByModule()
        {
            REXSelectionGroup groups = new REXSelectionGroup();
            foreach (REXSelectionModule module in modules)
            {
                List<REXSelectionElement> taken = elements.FindAll(e => e.Modules.Contains(module));
                if (taken.Count > 0)
                    groups.Add(module.Name, new REXSelectionGroupData(module, new REXSelectionElements(modules, taken)));
            }
            return groups;
        }

        public IEnumerator<REXSelectionElement> GetEnumerator()
        {
            return elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return elements.GetEnumerator();
        }
    }

    /// <summary>
    /// The elements one module takes.
    /// </summary>
    public class REXSelectionGroupData
    {
        public object Tag;
        public REXSelectionModule Module;
        public REXSelectionElements Elements;

        public REXSelectionGroupData(REXSelectionModule module, REXSelectionElements elements)
        {
            Module = module;
            Elements = elements;
        }
    }

    /// <summary>
    /// The groups of a selection, by module name and by position.
    /// </summary>
    public class REXSelectionGroup
    {
        private readonly List<string> keys = new List<string>();
        private readonly List<REXSelectionGroupData> groups = new List<REXSelectionGroupData>();

        public int Count
        {
            get { return groups.Count; }
        }

        public REXSelectionGroupData this[string module]
        {
            get
            {
                int index = keys.IndexOf(module);
                return index < 0 ? null : groups[index];
            }
        }

        public REXSelectionGroupData this[int index]
        {
            get { return groups[index]; }
        }

        public string GetKey(int index)
        {
            return keys[index];
        }

        public void Add(string module, REXSelectionGroupData data)
        {
            keys.Add(module);
            groups.Add(data);
        }

        /// <summary>
        /// Removes every group kept under that module name.
        /// </summary>
        public bool Remove(string module)
        {
            bool removed = false;
            for (int i = keys.Count - 1; i >= 0; i--)
            {
                if (keys[i] == module)
                {
                    keys.RemoveAt(i);
                    groups.RemoveAt(i);
                    removed = true;
                }
            }
            return removed;
        }
    }
}
