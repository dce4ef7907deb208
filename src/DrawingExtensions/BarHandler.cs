using System.Collections.Generic;
using Autodesk.REX.Framework;
using App.Selection;
using ProjectIntegration;
using ProjectStorage;
using REX.Common;
using REX.Common.Robot;
using REX.DReinfDrawing.Main;
using REX.Drawing;
using REX.Selection;

namespace DrawingExtensions
{
	/// <summary>
	/// Product handler for the structural-analysis host. The host hands its input to the extension
	/// in the context as reinforcement settings (element ids, names, levels, reinforcement code,
	/// bar and shape database, formwork only); the selection and the drawing data come from it.
	/// Module preparation, the DWG transfer (BIM host only, so false here) and the project id (none
	/// without a BIM host document, so nothing is kept per project) are the ones of
	/// <see cref="DrawingExtension"/>.
	/// </summary>
	internal class BarHandler : DrawingExtension, IProjectExtension
	{
		/// <summary>
		/// Key under which the host puts its application object into the product's objects.
		/// </summary>
		public const string HostObjectKey = "Application";

		private const REXSelectionOptions SelectionOptions = (REXSelectionOptions)1791;

		private RobotReinfSettings input;

		public BarHandler(REXExtension Ext) : base(Ext)
		{
		}

		/// <summary>
		/// The host's input from the context; empty settings when the host put none there.
		/// </summary>
		internal RobotReinfSettings GetInput()
		{
			if (input == null)
			{
				input = new RobotReinfSettings();
				REXContext context = ThisApplication.Context2;
				input.Read(ref context);
			}
			return input;
		}

		/// <summary>
		/// The host's input becomes the reinforcement settings and the options of the selection;
		/// the host's selection keeps only the elements the input names (all, when it names none).
		/// </summary>
		public new bool IdentifySelection()
		{
			RobotReinfSettings settings = GetInput();
			RebarExtension.GetElementSelection().GetReinforcementSettings().Set(settings);
			RebarExtension.GetElementSelection().GetOptions().Set(settings);

			object host = null;
			ThisApplication.Context2.Product.Objects.TryGetValue(HostObjectKey, out host);
			REXSelectionElements elements = new REXSelection(ThisProduct, host).Get(SelectionOptions, "");
			if (elements != null && settings.ElementIDs.Count > 0)
			{
				List<REXSelectionElement> others = new List<REXSelectionElement>();
				foreach (REXSelectionElement element in elements)
				{
					if (element.ElementID.Count == 0 || !(element.ElementID[0] is int) || !settings.ElementIDs.Contains((int)element.ElementID[0]))
						others.Add(element);
				}
				foreach (REXSelectionElement element in others)
				{
					elements.Remove(element);
					elements.RemovedElements.Add(element);
				}
			}
			RebarExtension.GetDataStore().elementSettings.SelectionCache.SetSelection(elements);
			return RebarExtension.GetDataStore().elementSettings.SelectionCache.HasElements;
		}

		/// <summary>
		/// The regional is the host's culture (or a template for the system regional, or en-US);
		/// code, bar database and formwork only are the host's.
		/// </summary>
		public new void InitializeProject()
		{
			RobotReinfSettings settings = GetInput();
			ProjectSettings project = RebarExtension.GetDataStore().elementSettings;
			project.SetRegional("en-US");
			foreach (DReinfDrawingTemplate template in RebarExtension.Settings.Templates)
			{
				if (template.Regional == ThisExtension.System.RegionalSettings.Regional.Name)
				{
					project.SetRegional(template.Regional);
					break;
				}
			}
			if (!string.IsNullOrEmpty(settings.CultureInfoName))
			{
				project.SetRegional(settings.CultureInfoName);
			}
			project.SetRegion(settings.ReinfCode);
			project.SetBarDatabase(settings.BarDbName);
			project.SetFormworkOnly(settings.FormworkOnly);
		}

		/// <summary>
		/// Names the drawing after the host's name of the first element of the named selection.
		/// </summary>
		public new void SetDrawingData(string name, RCADDrawingData drawingData)
		{
			SelectionState selection = RebarExtension.GetDataStore().elementSettings.SelectionCache[name];
			if (selection == null || selection.GetElementCount() == 0)
			{
				return;
			}
			REXSelectionElement element = selection.GetElementTag(0).SelectedElement;
			RobotReinfSettings settings = GetInput();
			if (element.ElementID.Count > 0 && element.ElementID[0] is int)
			{
				int index = settings.ElementIDs.IndexOf((int)element.ElementID[0]);
				if (index >= 0 && index < settings.ElementNames.Count)
				{
					drawingData.ElementName = settings.ElementNames[index];
				}
			}
		}
	}
}
