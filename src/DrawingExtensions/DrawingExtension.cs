/*
 * Connects a rebar drawing extension to the host model: it fills the selection cache, loads
 * per-project settings keyed by a project id kept in the document's project information, prepares
 * each selected element with data from another extension's API, and round-trips the drawing
 * through a DWG file. Two fields carry state between calls. IdentifySelection builds
 * boundingBoxes, which PrepareModule later hands to the drawing object, so it must run first.
 * DWGExport stores dwgFilePath, which DWGImport reads, so export must come before import. Most
 * shared data lives in the data store reached through RebarExtension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.REX.Framework;
using Autodesk.Revit.DB;
using App.Selection;
using ProjectIntegration;
using ProjectRegistry;
using ProjectStorage;
using RebarSelection;
using ReinforcementDrawing;
using REX.API;
using REX.API.Reinforcement;
using REX.Common;
using REX.Common.Revit.Geometry;
using REX.DReinfDrawing.Main;
using Strings = REX.DReinfDrawing.Resources.Strings;
using REX.Drawing;
using REX.Selection;

namespace DrawingExtensions
{
	internal class DrawingExtension : REXExtensionObject, IProjectExtension, IREXExtension, IREXExtension2, IREXExtension3
	{
		/// <summary>
		/// Selection flags passed to REXSelection.Get in IdentifySelection.
		/// </summary>
		private const REXSelectionOptions SelectionOptions = (REXSelectionOptions)1791;

		/// <summary>
		/// Null when the model has no elements of the filtered types; in that case
		/// ApplyBoundingBoxes skips passing it on.
		/// </summary>
		private Dictionary<int, REXBoundBoxRevitElement> boundingBoxes;
		/// <summary>
		/// Set by DWGExport and read by DWGImport; a null or empty value makes DWGImport skip the
		/// import.
		/// </summary>
		private string dwgFilePath;
		private string extensionName;

		public DrawingExtension(REXExtension Ext) : base(Ext)
		{
		}

		/// <summary>
		/// The cast throws InvalidCastException if ThisExtension is not a RebarDrawingExtension2.
		/// </summary>
		internal RebarDrawingExtension2 RebarExtension
		{
			get
			{
				return (RebarDrawingExtension2)ThisExtension;
			}
		}

		/// <summary>
		/// Copies the host element's label and mark into drawingData. If the cached selection or
		/// its tag is null, drawingData is left unchanged. Example: a category named "Walls" and an
		/// element named "Basic Wall" give "Walls Basic Wall"; with no category the result is just
		/// "Basic Wall".
		/// </summary>
		public void SetDrawingData(string name, RCADDrawingData drawingData)
		{
			SelectionState selection = RebarExtension.GetDataStore().elementSettings.SelectionCache[name];
			if (selection == null)
			{
				return;
			}
			object tag = selection.GetTag();
			if (tag != null)
			{
				// The tag must hold an Element; any other type makes this cast throw.
				Element element = (Element)tag;
				string elementName = "";
				if (element.Category != null)
				{
					elementName = element.Category.Name + " ";
				}
				elementName += element.Name;
				drawingData.ElementName = elementName;
				Parameter markParameter = element.get_Parameter(BuiltInParameter.ALL_MODEL_MARK);
				if (markParameter != null)
				{
					string mark = markParameter.AsString();
					// A null or empty mark keeps whatever Position drawingData already had.
					if (!string.IsNullOrEmpty(mark))
					{
						drawingData.Position = mark;
					}
				}
			}
		}

		/// <summary>
		/// Returns an empty string when no document is open, the same value as a document with no
		/// id yet.
		/// </summary>
		public string GetProjectId()
		{
			if (ThisExtension.Revit.ActiveDocument != null)
			{
				return ThisExtension.Revit.Parameters.GetValue(ThisExtension.Revit.ActiveDocument.ProjectInformation, REXParameter.ParameterType.ProjectId);
			}
			return "";
		}

		/// <summary>
		/// Collects every element of the listed types in the active document and builds their
		/// bounding boxes into the field.
		/// </summary>
		private void BuildBoundingBoxes()
		{
			Document document = ThisExtension.Revit.ActiveDocument;
			System.Type[] types = new System.Type[]
			{
				typeof(FamilyInstance),
				typeof(Wall),
				typeof(Opening),
				typeof(Floor),
				typeof(ContFooting)
			};
			IList<Element> elements = REXGeometryRvt.FilterElements(document, types);
			DetailLevels detailLevel = DetailLevels.Fine;
			double tolerance = 2.0;
			// Cleared first so boxes from an earlier call are never reused when the model now has
			// no matching elements.
			boundingBoxes = null;
			if (elements.Count != 0)
			{
				// The second tolerance is a tenth of the first: 0.1 × 2.0 = 0.2.
				REXBoundBoxExtended.BuildElementsBoundingBox(elements, 200, tolerance, 0.1 * tolerance, detailLevel, ref boundingBoxes);
			}
		}

		/// <summary>
		/// Rebuilds the bounding boxes and replaces the cached selection with the current host
		/// selection. Returns whether the cache now holds any elements.
		/// </summary>
		public bool IdentifySelection()
		{
			BuildBoundingBoxes();
			REXSelection selection = new REXSelection(ThisProduct, ThisExtension.Revit.Application());
			RebarExtension.GetDataStore().elementSettings.SelectionCache.SetSelection(selection.Get(SelectionOptions, ""));
			return RebarExtension.GetDataStore().elementSettings.SelectionCache.HasElements;
		}

		public void InitializeProject()
		{
			// Settings are applied in rising priority: en-US first, then the first template
			// matching the system regional name, then stored project settings. A later step
			// overrides an earlier one.
			RebarExtension.GetDataStore().elementSettings.SetRegional("en-US");
			foreach (DReinfDrawingTemplate template in RebarExtension.Settings.Templates)
			{
				if (template.Regional == ThisExtension.System.RegionalSettings.Regional.Name)
				{
					RebarExtension.GetDataStore().elementSettings.SetRegional(template.Regional);
					break;
				}
			}
			if (ThisExtension.Revit.ActiveDocument != null)
			{
				string projectId = ThisExtension.Revit.Parameters.GetValue(ThisExtension.Revit.ActiveDocument.ProjectInformation, REXParameter.ParameterType.ProjectId);
				// A document without an id gets a new GUID written back. Later GetProjectId and
				// GetProjectSettings calls then read the same id.
				if (projectId == "")
				{
					projectId = Guid.NewGuid().ToString();
					ThisExtension.Revit.Parameters.SetValue(ThisExtension.Revit.ActiveDocument.ProjectInformation, REXParameter.ParameterType.ProjectId, ref projectId);
				}
				ProjectSettings settings = ProjectLookup.FindProjectSettings(projectId);
				if (settings != null)
				{
					RebarExtension.GetDataStore().elementSettings.SetRegional(settings.GetRegional());
					RebarExtension.GetDataStore().elementSettings.SetLayout(settings.GetLayout());
					RebarExtension.GetDataStore().elementSettings.SetBarOptions(settings.GetBarOptions());
					RebarExtension.GetDataStore().elementSettings.SetTableOptions(settings.GetTableOptions());
					RebarExtension.GetDataStore().elementSettings.SetDimensionOptions(settings.GetDimensionOptions());
					RebarExtension.GetDataStore().elementSettings.DrawingData.Set(settings.DrawingData);
				}
			}
			else
			{
				// With no open document, only the error is recorded, and the regional setting
				// stays as chosen above.
				RebarExtension.System.SystemBase.Errors.AddError("ErrCreate", "", null);
			}
		}

		/// <summary>
		/// Unlike InitializeProject, this never creates an id. It returns null when there is no
		/// document or the id is empty.
		/// </summary>
		public ProjectSettings GetProjectSettings()
		{
			if (ThisExtension.Revit.ActiveDocument != null)
			{
				string projectId = RebarExtension.Revit.Parameters.GetValue(ThisExtension.Revit.ActiveDocument.ProjectInformation, REXParameter.ParameterType.ProjectId);
				if (projectId != "")
				{
					return ProjectLookup.FindProjectSettings(projectId);
				}
			}
			return null;
		}

		/// <summary>
		/// Asks the selection's application for its API through a custom command and takes
		/// automation and drawing objects from it. Then, per element, it stores geometrical data
		/// and extended reinforcement data on the element's context. Returns false only when
		/// neither object is set. Per-element exceptions are logged, and the method still returns
		/// true.
		/// </summary>
		public bool PrepareModule(SelectionState selection)
		{
			REXCommand command = new REXCommand(REXCommandType.Custom, "APIInterface");
			IExtensionAPI2 api = ((IREXApplication)selection.GetApplication().Extension).Command(ref command) as IExtensionAPI2;
			if (api != null)
			{
				selection.SetAutomation(api.Automation);
				selection.SetDrawing(api.Draw);
			}
			if (selection.GetAutomation() == null && selection.GetDrawing() == null)
			{
				return false;
			}
			ApplyBoundingBoxes(selection);

			// These are passed by ref and declared outside the loop. Each call therefore receives
			// the values the previous element's call left behind.
			string name = null;
			string mark = null;
			double volume = 0.0;
			bool rexDataExist = false;
			bool reinforcementExist = false;
			List<object> levels = null;
			object material = null;
			for (int i = 0; i < selection.GetElementCount(); i++)
			{
				ReinforcementContext context = selection.GetElementTag(i);
				// Each element starts from fresh settings. GetExtendedElementData may replace the
				// object through ref, and the result is stored only on success.
				context.ReinforcementOptions = new ReinforcementSettings();
				object reinforcementSettings = context.ReinforcementOptions;
				if (context.SelectedElement.Elements.Count > 0)
				{
					try
					{
						object element = null;
						bool hasData = false;
						REXElementData elementData = null;
						for (int j = 0; j < context.SelectedElement.Elements.Count; j++)
						{
							REXElementData data = selection.GetAutomation().GetElementData(context.SelectedElement.Elements[j]);
							if (data == null)
							{
								// Each sub-element without data clears the module's type bits.
								// Example: ElementType 0b0110 with module type 0b0010 becomes
								// 0b0100.
								context.SelectedElement.ElementType &= ~selection.GetSelectionGroup().Module.Type;
							}
							else
							{
								hasData = true;
								element = context.SelectedElement.Elements[j];
								elementData = data;
							}
						}
						if (!hasData)
						{
							// Elements where no sub-element has data keep their context unchanged,
							// apart from the new ReinforcementOptions.
							continue;
						}
						// The last sub-element that has data gives the data and object.
						context.SelectedElement.GeometricalData = elementData;
						REXElementData extendedData = selection.GetDrawing().GetExtendedElementData(element, ref reinforcementSettings, ref name, ref mark, ref volume, ref reinforcementExist, ref rexDataExist, ref levels, ref material);
						// A null result leaves every field except GeometricalData as it was.
						if (extendedData != null)
						{
							context.SelectedElement.ReinfMappingData = reinforcementSettings;
							context.SelectedElement.REXData = extendedData;
							context.SelectedElement.Name = name;
							context.SelectedElement.Mark = mark;
							context.SelectedElement.ReinforcementVolume = volume;
							context.SelectedElement.REXDataExist = rexDataExist;
							context.SelectedElement.ReinforcementExist = reinforcementExist;
							context.SelectedElement.Material = material;
							context.SelectedElement.ListLevels = levels;
						}
					}
					catch (Exception ex)
					{
						// Logging and continuing lets one failing element not stop the others.
						REXLogger.Log(REXLogger.Level.Error, "External extension create fail! (moduleData.Draw.GetExtendedElementData)", ex);
					}
				}
			}
			return true;
		}

		private void ApplyBoundingBoxes(SelectionState selection)
		{
			if (boundingBoxes != null)
			{
				selection.GetDrawing().SetBoxModel(boundingBoxes);
			}
		}

		/// <summary>
		/// Runs only inside a Revit host with DWG transfer enabled. It saves the active CAD
		/// document as a DWG named after the Revit file. Example: "Bridge.rvt" gives "Bridge.dwg".
		/// An unsaved document has an empty PathName, so the default name is used.
		/// </summary>
		public bool DWGExport()
		{
			if (ThisApplication.Context2.Product.Type == REXInterfaceType.Revit && RebarExtension.GetDataStore().elementSettings.IsDwgTransferEnabled())
			{
				try
				{
					Autodesk.Revit.ApplicationServices.Application application = ThisExtension.Revit.Application();
					if (application != null && ThisExtension.Revit.ActiveDocument != null)
					{
						string fileName = Path.GetFileNameWithoutExtension(ThisExtension.Revit.ActiveDocument.PathName);
						if (fileName == "")
						{
							fileName = Strings.Texts.DefaultFileName();
						}
						// Assigned even when empty, so a failed save also clears any path from an
						// earlier export.
						dwgFilePath = RebarExtension.CadApp.SaveActiveDocumentSafly(RebarExtension.GetDataStore().environment.GetUserLocation(false, false), fileName + ".dwg");
						if (dwgFilePath != "")
						{
							return true;
						}
					}
				}
				catch (Exception ex)
				{
					REXLogger.Log(REXLogger.Level.Error, "Error importing DWG to Revit!", ex);
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Imports the exported DWG into a new drafting view. It returns true when the import ran,
		/// when it failed without an exception (only logged), and when there was no path. It
		/// returns false when the host or settings rule it out, or when an exception is thrown.
		/// </summary>
		public bool DWGImport()
		{
			if (ThisApplication.Context2.Product.Type == REXInterfaceType.Revit && RebarExtension.GetDataStore().elementSettings.IsDwgTransferEnabled())
			{
				try
				{
					if (!string.IsNullOrEmpty(dwgFilePath))
					{
						ViewDrafting view = ThisExtension.Revit.ActiveDocument.Create.NewViewDrafting();
						bool named = false;
						int index = 1;
						// Tries ElementName, then ElementName2, ElementName3 and so on. Example:
						// if "Walls Basic Wall" is taken, "Walls Basic Wall2" is tried next. The
						// loop gives up once the index passes 1000.
						while (!named)
						{
							try
							{
								if (index == 1)
								{
									view.Name = RebarExtension.GetDataStore().elementSettings.DrawingData.ElementName;
								}
								else
								{
									view.Name = RebarExtension.GetDataStore().elementSettings.DrawingData.ElementName + index.ToString();
								}
								named = true;
							}
							catch
							{
								// A name that no suffix makes valid (one with a character the host
								// rejects, such as ':') leaves the view the name it was created with.
								if (++index > 1000)
								{
									break;
								}
							}
						}
						DWGImportOptions options = new DWGImportOptions();
						// The import goes only into the new view and is drawn in black and white.
						options.ThisViewOnly = true;
						options.ColorMode = ImportColorMode.BlackAndWhite;
						ElementId importedId = null;
						if (!ThisExtension.Revit.ActiveDocument.Import(dwgFilePath, options, view, out importedId))
						{
							REXLogger.Log(REXLogger.Level.Error, "Error importing DWG to Revit!");
						}
					}
				}
				catch (Exception ex)
				{
					REXLogger.Log(REXLogger.Level.Error, "Error importing DWG to Revit!", ex);
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// From here on, every callback except OnGetExtensionName either has an empty body or
		/// returns a fixed value: true, null, an empty string, or cleared set to false.
		/// </summary>
		public bool OnInitialize()
		{
			return true;
		}

		public void OnCreate()
		{
		}

		public void OnCreateDialogs()
		{
		}

		public void OnCreateLayout()
		{
		}

		public void OnSetDialogs()
		{
		}

		public void OnSetData()
		{
		}

		public void OnShowResults()
		{
		}

		public void OnActivateLayout(REXLayoutItem layoutItem, bool activate)
		{
		}

		public void OnErrorSelected(REXErrorsEventArgs args)
		{
		}

		public bool OnCanRun()
		{
			return true;
		}

		public void OnRun()
		{
		}

		public bool OnCanClose()
		{
			return true;
		}

		public bool OnCanClose(REXCanCloseType closeType)
		{
			return true;
		}

		public void OnClose()
		{
		}

		public void OnPreferencesChanged()
		{
		}

		public string OnGetText(string key)
		{
			return "";
		}

		public object OnCommand(ref REXCommand command)
		{
			return null;
		}

		public object OnEvent(ref REXEvent extensionEvent)
		{
			return null;
		}

		public void OnUpdateDialogs()
		{
		}

		public bool OnDataLoad()
		{
			return true;
		}

		public void OnDataLoaded(bool success)
		{
		}

		public bool OnDataSave()
		{
			return true;
		}

		public void OnDataSaved(bool success)
		{
		}

		/// <summary>
		/// Reports that the call succeeded, while the out value says nothing was cleared.
		/// </summary>
		public bool OnClear(out bool cleared)
		{
			cleared = false;
			return true;
		}

		public bool OnLoadTemplate()
		{
			return true;
		}

		public bool OnSaveTemplate()
		{
			return true;
		}

		public void OnSetContext(REXContext context)
		{
		}

		public bool OnCanActivateLayout(REXLayoutItem layoutItem)
		{
			return true;
		}

		public string OnGetExtensionName(REXExtensionNameContext context)
		{
			return extensionName;
		}

		public void OnRegionalSettingsChanged()
		{
		}
	}
}
