// Stand-in for the extension engine's module API (REX.API): element kinds, element data and the module interfaces.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.REX.Framework;
using REX.Common.Revit.Geometry;

namespace REX.API
{
    /// <summary>
    /// Element kinds as bit flags; a module takes the elements of its kind.
    /// </summary>
    [Flags]
    public enum ElementType
    {
        Beam = 1,
        Column = 2
    }

    /// <summary>
    /// Geometry and reinforcement data a module computes for one element; modules derive their own data from it.
    /// </summary>
    public class REXElementData
    {
    }

    public interface IElement
    {
        List<object> ElementID { get; }
        ElementType ElementType { get; }
        string Name { get; }
        string Mark { get; }
        bool ReinforcementExist { get; }
        double ReinforcementVolume { get; }
        bool REXDataExist { get; }
        object GeometricalData { get; }
        object REXData { get; }
    }

    public interface IElementGroup
    {
        string Name { get; }
        ReadOnlyCollection<IElement> Elements { get; }
    }

    /// <summary>
    /// The element data a module reads from a host element, and the comparison of two such data.
    /// </summary>
    public interface IAutomation
    {
        REXElementData GetElementData(object element);
        int Compare(REXElementData first, REXElementData second);
    }

    /// <summary>
    /// A module's drawing side: the extended element data, the comparison of reinforcement and the drawing itself.
    /// </summary>
    public interface IDraw
    {
        REXElementData GetExtendedElementData(object element, ref object reinforcementSettings, ref string name, ref string mark, ref double volume, ref bool reinforcementExist, ref bool rexDataExist, ref List<object> levels, ref object material);
        int CompareReinforcement(REXElementData first, REXElementData second);
        void SetBoxModel(Dictionary<int, REXBoundBoxRevitElement> boxes);
        bool Draw(List<object> elements, bool group, object reinforcementSettings, ref string label);
    }

    /// <summary>
    /// What a module's application returns for the custom command "APIInterface".
    /// </summary>
    public interface IExtensionAPI2
    {
        IAutomation Automation { get; }
        IDraw Draw { get; }
    }

    public interface IREXApplication
    {
        object Command(ref REXCommand command);
    }

    public interface IREXApplication2 : IREXApplication
    {
        bool Create(ref REXContext context);
    }

    public interface IREXExtension
    {
    }

    public interface IREXExtension2 : IREXExtension
    {
        string OnGetExtensionName(REXExtensionNameContext context);
    }

    public interface IREXExtension3 : IREXExtension2
    {
    }

    public class REXParameter
    {
        public enum ParameterType
        {
            ProjectId
        }
    }
}
