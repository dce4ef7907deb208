/*
 * Carries a label, selected element, reinforcement settings, selection state and element type as
 * public fields, with no behavior.
 */
using REX.API;
using REX.API.Reinforcement;
using REX.Selection;

namespace RebarSelection
{
	internal class ReinforcementContext
	{
		public string Label;
		public REXSelectionElement SelectedElement;
		public ReinforcementSettings ReinforcementOptions;
		public App.Selection.SelectionState ElementSource;
		public ElementType ElementKind;
	}
}
