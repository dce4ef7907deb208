// Stand-in for the beam drawing module (DReinfBeam): takes several beams at once and draws one component per element group.
using System.Collections.Generic;
using Autodesk.REX.Framework;
using DrawingModules;
using REX.API;
using REX.API.Reinforcement;
using REX.Common;
using REX.Common.Revit.Geometry;
using REX.Selection;

namespace DReinfBeam
{
    /// <summary>
    /// What the engine creates when it loads the module.
    /// </summary>
    public class Application : REXFoundationApplication
    {
        protected override void OnCreateApplication()
        {
            ApplicationRef = new BeamApplication();
        }
    }

    internal class BeamApplication : REXApplication
    {
        private BeamExtension extension;

        public override REXExtension GetExtension()
        {
            return extension ?? (extension = new BeamExtension(this));
        }
    }

    internal class BeamExtension : REXExtension, IExtensionAPI2
    {
        private readonly BeamDrawing drawing;
        private readonly BeamAutomation automation = new BeamAutomation();

        public BeamExtension(REXApplication App) : base(App)
        {
            drawing = new BeamDrawing(this);
        }

        public IAutomation Automation
        {
            get { return automation; }
        }

        public IDraw Draw
        {
            get { return drawing; }
        }

        public override string OnGetText(string id)
        {
            return Members.Text(id);
        }

        /// <summary>
        /// The custom command "APIInterface" gives the module's API; the rest is the engine's.
        /// </summary>
        public override object Command(ref REXCommand e)
        {
            if (e.Type == REXCommandType.Custom && e.Name == "APIInterface")
                return this;
            return base.Command(ref e);
        }
    }

    internal class BeamAutomation : IAutomation
    {
        public REXElementData GetElementData(object element)
        {
            return Members.ReadGeometry(element);
        }

        public int Compare(REXElementData first, REXElementData second)
        {
            return Members.CompareGeometry(first, second);
        }
    }

    internal class BeamDrawing : IDraw
    {
        private readonly BeamExtension extension;

        public BeamDrawing(BeamExtension extension)
        {
            this.extension = extension;
        }

        public REXElementData GetExtendedElementData(object element, ref object reinforcementSettings, ref string name, ref string mark, ref double volume, ref bool reinforcementExist, ref bool rexDataExist, ref List<object> levels, ref object material)
        {
            return Members.ReadReinforcement(element, ref reinforcementSettings, ref name, ref mark, ref volume, ref reinforcementExist, ref rexDataExist, ref levels, ref material);
        }

        public int CompareReinforcement(REXElementData first, REXElementData second)
        {
            return Members.CompareReinforcement(first, second);
        }

        /// <summary>
        /// The boxes of the model's elements; the drawings here do not use them.
        /// </summary>
        public void SetBoxModel(Dictionary<int, REXBoundBoxRevitElement> boxes)
        {
        }

        /// <summary>
        /// Draws the given beams (REXSelectionElement) as one component (grouped) or one each, with the given settings;
        /// label is the label of the (last) component drawn.
        /// </summary>
        public bool Draw(List<object> elements, bool group, object reinforcementSettings, ref string label)
        {
            ReinforcementSettings settings = reinforcementSettings as ReinforcementSettings;
            bool drawn = false;
            for (int i = 0; i < elements.Count; i++)
            {
                List<object> part = group ? elements : new List<object> { elements[i] };
                REXSelectionElement first = part[0] as REXSelectionElement;
                MemberGeometry geometry = first != null ? first.GeometricalData as MemberGeometry : null;
                if (geometry == null)
                    continue;
                List<string> lines = new List<string>();
                lines.Add("Beam " + first.Name + (string.IsNullOrEmpty(first.Mark) ? "" : " " + first.Mark) + (part.Count > 1 ? " x" + part.Count : ""));
                lines.Add("Section: " + Members.Size(geometry.Width) + " x " + Members.Size(geometry.Height));
                lines.Add("Length: " + Members.Size(geometry.Length));
                if (first.Material != null)
                    lines.Add("Material: " + ((MemberMaterial)first.Material).Name);
                Members.SettingsLines(settings, lines);
                MemberReinforcement bars = first.REXData as MemberReinforcement;
                if (settings != null && settings.FormworkOnly)
                    lines.Add("Formwork only");
                else if (bars != null)
                {
                    lines.Add("Bars: " + Members.Bars(bars.BarTypeIds, bars.BarTypeNames, settings != null ? settings.RstBarRebarBarFamilyId : null, settings != null ? settings.RsaBarDiamName : null));
                    lines.Add("Stirrups: " + Members.Bars(bars.StirrupTypeIds, bars.StirrupTypeNames, settings != null ? settings.RstStirRebarBarFamilyId : null, settings != null ? settings.RsaStirDiamName : null));
                }
                label = Members.DrawComponent(extension.ThisContext, "DReinfBeam", geometry.Length, geometry.Height, lines);
                drawn = true;
                if (group)
                    break;
            }
            return drawn;
        }
    }
}
