/*
 * Prepares and runs reinforcement drawing in RCAD for the modules in the host project's selection.
 * Module state is set by looking for each module's DLL and for an "RCad" run whose version the
 * executing assembly meets; invalid elements and groups are pruned, and macro mode is chosen when
 * any module has multiselection. Each module extension is then loaded and created through one
 * shared REXContext, which carries the drawing data, the run-context references and the RCAD and
 * AutoCAD handles. Drawing needs that create step first. Standard mode uses the single extension
 * held in standardApplication, while macro mode draws each multiselection module with its own
 * extension inside a static modeler session and then lets CAD arrange the parts by label.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;


using Autodesk.REX.Framework;

using REX.Common;
using REX.Common.RCad;
using REX.API;
using REX.Selection;

using REX.DReinfDrawing.Main;
using REX.DReinfDrawing.Resources.Strings;

using App.Selection;
using RebarSelection;
using ModelerBridge;
using ReinforcementDrawing;
using ProjectStorage;

namespace RebarDrawingExtension
{
   class RcadReinforcementDrawer : REXExtensionObject
   {
    /// <summary>
    /// RCAD and AutoCAD handles, set by ConnectRcad or at the start of CreateModuleExtensions. Each
    /// module context receives them as the "RCad" and "RCadACad" objects, and module creation
    /// returns false while either one is null.
    /// </summary>
    private object rcad = null;
    private object autoCad = null;

    /// <summary>
    /// Stays empty here. It is passed as the version to Connect and written into
    /// DrawingData.ASDVersion before each module is created.
    /// </summary>
    private string asdVersion = "";
    /// <summary>
    /// Applied to the RCAD access object before connecting, unless it is null or empty.
    /// </summary>
    private string connectionName = REXVersionControl.REX_RCadConnection;

    /// <summary>
    /// Extension of the single active module in standard mode. CreateModuleExtensions(true) sets
    /// it, and DrawModules uses it once and then clears it.
    /// </summary>
    REXApplicationInstance standardApplication = null;

    /// <summary>
    /// Context shared by every create and draw call. Each create refills it from the application's
    /// Context2, and the non-macro DrawModules relies on the Extension.Name left in it to pick its
    /// module.
    /// </summary>
    REXContext context = new REXContext();

    /// <summary>
    /// Static, so all instances share one modeler session, created once and only started and
    /// stopped around each macro drawing.
    /// </summary>
    private static ModelerSession modeler = null;

      public RcadReinforcementDrawer(REXExtension Ext) : base(Ext) { }

      /// <summary>
      /// Casts the owning extension; an extension of any other type throws InvalidCastException.
      /// </summary>
      internal RebarDrawingExtension2 GetHostExtension()
      {
         return (RebarDrawingExtension2)ThisExtension;
      }

      /// <summary>
      /// Marks a module complete when a DLL named after its title sits in that module's Standards
      /// path; for example, title T gives the Standards path for T followed by "T.dll". The flag is
      /// only ever set to true, never cleared. Returns true if at least one DLL was found.
      /// </summary>
      public bool ActivateInstalledModules()
      {
          bool ret = false;
          for (int i = GetHostExtension().GetProject().Settings.GetModules().GetCount() - 1; i >= 0; --i)
          {
              if (File.Exists(ThisExtension.GetREXEnvironment().GetModulePath(REXEnvironment.PathType.Standards, ((RebarDrawingExtension2)ThisExtension).GetProject().Settings.GetModules().GetItem(i).GetTitle()) + ((RebarDrawingExtension2)ThisExtension).GetProject().Settings.GetModules().GetItem(i).GetTitle() + ".dll"))
              {
                  GetHostExtension().GetProject().Settings.GetModules().GetItem(i).SetIsComplete(true);
                  ret = true;
              }
          }

          return ret;
      }

      // Checks usable dll files
      public bool CheckModuleVersions()
      {
         bool R = false;

         // For each module, loads its settings from its Modules path and looks for runs named
         // "RCad" whose Module equals this extension's name, ignoring case. Returns true if any
         // module became ready. A module whose settings fail to load keeps its earlier state.
         for (int i = GetHostExtension().GetProject().Settings.GetModules().GetCount() - 1; i >= 0; --i) {
            SelectionState module = GetHostExtension().GetProject().Settings.GetModules().GetItem(i);
            // A new settings object is made per module, so the runs of one module never carry over
            // to the next.
            DReinfDrawingSettings S = new DReinfDrawingSettings(ThisExtension);
            S.ModuleName = module.GetTitle();
            if (S.LoadSettings(S.GetREXEnvironment.GetModulePath(REXEnvironment.PathType.Modules, module.GetTitle()), false))
            {
               // A module with no runs is marked not ready. A module that has runs but none that
               // match keeps its previous state.
               if(S.Runs.Count == 0) module.SetIsReady(false);

               // If several runs match, the last one decides the module's state, while R stays
               // true once any run has passed.
               foreach (DReinfDrawingRun run in S.Runs)
               {
                  if (run.Name == "RCad" && run.Module.ToLower() == ThisContext.Extension.Name.ToLower())
                  {
                     Version ver = new Version(run.Version);
                     if (ver <= Assembly.GetExecutingAssembly().GetName().Version)
                     {
                        module.SetIsReady(true);
                        R = true;
                     }
                     else
                     {
                        module.SetIsReady(false);
                        // Kept for the version-mismatch message (%v2).
                        module.SetRequiredVersion(run.Version);
                     }
                  }
               }
            }
         }
         return R;
      }

   /// <summary>
   /// Switches macro mode on or off from the modules' multiselection flags. Always returns true.
   /// </summary>
   public bool UpdateSelectionState()
   {
      // Ends true if any module has multiselection, false if there are modules but none has it,
      // and null when there are no modules. For example, modules [no, yes, no] go null, false,
      // true and stay true, because false is only set while no value exists yet.
      bool? IsNewREX = null;
      for (int i = 0; i < GetHostExtension().GetProject().Settings.GetModules().GetCount(); ++i) {
         SelectionState module = GetHostExtension().GetProject().Settings.GetModules().GetItem(i);
         if (module.HasMultiselection()) {
            if (!IsNewREX.GetValueOrDefault() || !IsNewREX.HasValue) IsNewREX = true;
         }
         else if (!IsNewREX.HasValue) IsNewREX = false;
      }
      // Null (no modules) takes the else branch, the same as false.
      if(IsNewREX.HasValue && IsNewREX.Value) {
         GetHostExtension().GetProject().Settings.GetModules().SetMacroMode(true);
         // In exclusive mode, modules without multiselection are deactivated, so only macro
         // modules stay active.
         if(GetHostExtension().GetProject().Settings.GetModules().GetExclusiveMode()) for(int i = 0; i < GetHostExtension().GetProject().Settings.GetModules().GetCount(); ++i) {
            SelectionState module = GetHostExtension().GetProject().Settings.GetModules().GetItem(i);
            if(!module.HasMultiselection()) module.SetIsActive(false);
         }
      } else { // set macro reinforcement settings
         GetHostExtension().GetProject().Settings.GetModules().SetMacroMode(false);
         // Each element tag of each module is given the reinforcement settings held by the element
         // selection; elements without a tag are skipped.
         for (int i = 0; i < GetHostExtension().GetProject().Settings.GetModules().GetCount(); ++i) {
            SelectionState module = GetHostExtension().GetProject().Settings.GetModules().GetItem(i);
            for(int j = 0;j < module.GetElementCount();++j) {
               ReinforcementContext reinfContext = module.GetElementTag(j);
               if(reinfContext != null) reinfContext.ReinforcementOptions = GetHostExtension().GetElementSelection().GetReinforcementSettings();
            }
         }
      }
      return true;
   }

      // removes invalid selected elements
      // returns false if nothing to draw
      public bool PruneSelection()
      {
         // Walks backward, so that removing the group at index i leaves the lower indices
         // unchanged.
         for (int i = GetHostExtension().GetProject().Settings.GetModules().GetCount() - 1; i > -1; --i)
         {
            //check if module valid for selection
            if (!GetHostExtension().GetProject().Settings.GetModules().GetItem(i).IsReadyToProcess())
            {
               //first remove wrong element from selected element list
               ElementType ET = GetHostExtension().GetProject().Settings.GetModules().GetItem(i).GetSelectionGroup().Module.Type;
               for (int j = 0; j < GetHostExtension().GetProject().Settings.GetModules().GetItem(i).GetSelectionGroup().Elements.Count; ++j)
               {
                  //if only some elements fits the module requests, remove those only
                  REXSelectionElement SE = GetHostExtension().GetProject().Settings.GetModules().GetItem(i).GetSelectionGroup().Elements[j];
                  // For a module that is not ready, the module's type bits are cleared from each
                  // of its elements. Example: type 0b0110 with module type 0b0010 leaves 0b0100,
                  // so the element stays selected. Type 0b0010 alone drops to 0, and the element
                  // leaves SelectedElements.
                  SE.ElementType &= ~ET;
                  if (SE.ElementType == 0)
                     GetHostExtension().GetProject().Settings.GetModules().SelectedElements.Remove(SE);

               }
               // The whole group is removed, whatever its elements still match.
               GetHostExtension().GetProject().Settings.GetModules().Groups.Remove(GetHostExtension().GetProject().Settings.GetModules().GetItem(i).GetTitle());
            }
            else
            {
                //check for multi-part macro reinf selections
                for (int j = GetHostExtension().GetProject().Settings.GetModules().GetItem(i).GetSelectionGroup().Elements.Count - 1; j >= 0; --j)
                {
                    //if only some elements fits the module requests, remove those only
                    REXSelectionElement SE = GetHostExtension().GetProject().Settings.GetModules().GetItem(i).GetSelectionGroup().Elements[j];
                    // In a ready module, elements that share no type bit with the module leave the
                    // group. The loop runs backward so that RemoveAt(j) does not skip the next
                    // element.
                    if ((SE.ElementType & GetHostExtension().GetProject().Settings.GetModules().GetItem(i).GetSelectionGroup().Module.Type) == 0)
                        GetHostExtension().GetProject().Settings.GetModules().GetItem(i).GetSelectionGroup().Elements.RemoveAt(j);

                    // Types are not changed in this branch, so only an element whose type is
                    // already 0 leaves SelectedElements. An element dropped from the group for a
                    // foreign type stays selected.
                    if (SE.ElementType == 0)
                        GetHostExtension().GetProject().Settings.GetModules().SelectedElements.Remove(SE);
                }

                // A group that the loop above emptied is dropped.
                if (GetHostExtension().GetProject().Settings.GetModules().GetItem(i).GetSelectionGroup().Elements.Count == 0)
                {
                    GetHostExtension().GetProject().Settings.GetModules().Groups.Remove(GetHostExtension().GetProject().Settings.GetModules().GetItem(i).GetTitle());
                }
            }
         }
         // Returns false when no selection group is left, since the count is that of the groups.
         return GetHostExtension().GetProject().Settings.GetModules().GetCount() > 0;
      }

    /// <summary>
    /// Connects with the fixed type "rbcr", an empty template and asdVersion, then keeps the RCAD
    /// and AutoCAD handles. A refused connection returns false before the handles are touched; an
    /// exception is logged and also gives false.
    /// </summary>
    public bool ConnectRcad()
    {
       try
       {
          if (!string.IsNullOrEmpty(connectionName))
             ((REXRCADAccess)ThisExtension.RCAD).RCadConnectionName = connectionName;

          if (!((REXRCADAccess)ThisExtension.RCAD).Connect("rbcr", "", asdVersion))
             return false;

          rcad = ((REXRCADAccess)ThisExtension.RCAD).RCad;
          autoCad = ((REXRCADAccess)ThisExtension.RCAD).AutoCAD;
       }
       catch (System.Exception Ex)
       {
          REXLogger.Log(REXLogger.Level.Error, "Error connection to RCAD!", Ex);
          return false;
       }

       return true;
    }

      // Create module (if allow) and call API
      public bool CreateModuleExtensions(bool standard, IREXProgress2 Progress)
      {
         // RCAD access
         rcad = ((REXRCADAccess)ThisExtension.ASD).RCad;
         autoCad = ((REXRCADAccess)ThisExtension.ASD).AutoCAD;

         // With standard set to true, only the active module's extension is loaded, into
         // standardApplication, for DrawModules to use. Otherwise each multiselection module gets
         // its own extension through CreateModuleExtension. The handles are taken from the ASD
         // access object just above, replacing any that ConnectRcad stored.
         if (standard)
         {
            try
            {
            // Loaded by the active module's name. A null result or a null Extension falls through
            // to the end, which clears standardApplication and returns false.
            standardApplication = REXAccessibility.LoadStandardExtension(GetHostExtension().GetProject().Settings.GetModules().GetActiveName());

            if (standardApplication != null && standardApplication.Extension != null)
            {
               IREXApplication2 test = standardApplication.Extension as IREXApplication2;

               // Thrown so that the catch below logs it, clears standardApplication and returns
               // false.
               if (test == null)
                  throw new Exception("Extension does not implement IREXApplication2 interface!");

               // Returns false with standardApplication still set.
               if (rcad == null || autoCad == null)
                  return false;

               Autodesk.REX.Framework.REXContext appContext = ThisExtension.ThisApplication.Context2;
               // Refills the shared context from the application's context before the
               // module-specific values are written into it.
               Autodesk.REX.Framework.REXContext.Set(ref context, ref appContext);
               context.Extension.Name = GetHostExtension().GetProject().Settings.GetModules().GetActiveName();

               ProjectSettings settings = GetHostExtension().GetProject().Settings;
               settings.DrawingData.ASDType = "rbcr";
               settings.DrawingData.ASDTemplate = "";
               settings.DrawingData.ASDVersion = asdVersion;
               // Drawing data is written after its ASD fields are set, so the module sees type
               // "rbcr", an empty template and asdVersion.
               settings.DrawingData.Write(ref context);

               // Each key is overwritten if present and added otherwise, so the value is set
               // whether or not the copied context already held it.
               if (context.Extension.References.ContainsKey("REX_ModuleDescription"))
                  context.Extension.References["REX_ModuleDescription"] = GetHostExtension().GetProject().Settings.GetModules().GetActiveName();
               else
                  context.Extension.References.Add("REX_ModuleDescription", GetHostExtension().GetProject().Settings.GetModules().GetActiveName());

               if (context.Extension.References.ContainsKey("REX_RunContext"))
                  context.Extension.References["REX_RunContext"] = "RCad";
               else
                  context.Extension.References.Add("REX_RunContext", "RCad");

               // REX_NoUI is set only for the Create call below and is removed right after it, so
               // the shared context does not carry the flag into later calls.
               if (context.Product.References.ContainsKey("REX_NoUI"))
                  context.Product.References["REX_NoUI"] = true;
               else
                  context.Product.References.Add("REX_NoUI", true);

               if (context.Product.Objects.ContainsKey("RCad"))
                  context.Product.Objects["RCad"] = rcad;
               else
                  context.Product.Objects.Add("RCad", rcad);

               if (context.Product.Objects.ContainsKey("RCadACad"))
                  context.Product.Objects["RCadACad"] = autoCad;
               else
                  context.Product.Objects.Add("RCadACad", autoCad);

                  bool created = test.Create(ref context);

                  if (context.Product.References.ContainsKey("REX_NoUI"))
                  context.Product.References.Remove("REX_NoUI");

               // In desktop products with settings reading enabled, the first element of the
               // current entry gets fresh ReinforcementSettings read back from the context after
               // Create. A non-empty BarDbName then marks the bar database as loaded.
               if (ThisContext.Product.Type == REXInterfaceType.Desktop && GetHostExtension().GetProject().Settings.GetModules().GetReadSettings())
               {
                  ((RebarDrawingExtension2)ThisExtension).GetProject().Settings.GetModules().CurrentEntry.GetElementTag(0).ReinforcementOptions = new REX.API.Reinforcement.ReinforcementSettings();
                    ((RebarDrawingExtension2)ThisExtension).GetProject().Settings.GetModules().CurrentEntry.GetElementTag(0).ReinforcementOptions.Read(ref context);
                    
                  if (!string.IsNullOrEmpty(((RebarDrawingExtension2)ThisExtension).GetProject().Settings.GetModules().CurrentEntry.GetElementTag(0).ReinforcementOptions.BarDbName))
                     settings.GetModules().SetBarDatabaseLoaded(true);
               }

               return created;
            }
            }
            catch (System.Exception Ex)
            {
               REXLogger.Log(REXLogger.Level.Error, "External extension create fail!", Ex);
            }

            // Reached after an exception or when the extension could not be loaded.
            standardApplication = null;

            return false;
         }

         bool ret = false;
         for (int i = 0; i < GetHostExtension().GetProject().Settings.GetModules().GetCount(); ++i)
         {
            SelectionState module = GetHostExtension().GetProject().Settings.GetModules().GetItem(i);

            // The progress text comes from the step template with each "%s" replaced by the
            // module's display name; a null Progress skips it.
            if (Progress != null) Progress.Step(FormatText(Texts.StepCreateModule(), module.GetDisplayName()));
            // Modules without multiselection are not loaded but count as created, so they stay
            // active and make the method return true. For example, with modules [no
            // multiselection, failing create], ret is true.
            bool Created = true;
            if (module.HasMultiselection()) Created = CreateModuleExtension(module);

            // A module whose extension fails is deactivated. ret is false only when no module
            // counted as created, which includes having no modules at all.
            if (!Created)
               module.SetIsActive(false);

            ret |= Created;
         }
         return ret;
      }
      /// <summary>
      /// Loads the extension named by the module title, stores it on the module, fills the shared
      /// context as the standard path does, and calls Create. Unlike the standard path, it also
      /// sets the API run context, reads settings into the element selection's reinforcement
      /// settings, and lets the product handler prepare the module. An exception clears the
      /// module's application and returns false, and so does a missing extension.
      /// </summary>
      public bool CreateModuleExtension(SelectionState module)
      {
         try
         {
            module.SetApplication(REXAccessibility.LoadStandardExtension(module.GetTitle()));

            if (module.GetApplication() != null && module.GetApplication().Extension != null)
            {
               IREXApplication2 test = module.GetApplication().Extension as IREXApplication2;
               if (test == null)
                  throw new Exception("Extension does not implement IREXApplication2 interface!");

               // Returns false but leaves the loaded application stored on the module, unlike the
               // failure paths below.
               if (rcad == null || autoCad == null)
                  return false;

               Autodesk.REX.Framework.REXContext appContext = ThisExtension.ThisApplication.Context2;
               Autodesk.REX.Framework.REXContext.Set(ref context, ref appContext);
               context.Extension.Name = module.GetTitle();

               ProjectSettings settings = ((RebarDrawingExtension2)ThisExtension).GetProject().Settings;
               settings.DrawingData.ASDType = "rbcr";
               settings.DrawingData.ASDTemplate = "";
               settings.DrawingData.ASDVersion = asdVersion;
               settings.DrawingData.Write(ref context);

               if (context.Extension.References.ContainsKey("REX_ModuleDescription"))
                  context.Extension.References["REX_ModuleDescription"] = module.GetTitle();
               else
                  context.Extension.References.Add("REX_ModuleDescription", module.GetTitle());

               if (context.Extension.References.ContainsKey("REX_RunContext"))
                  context.Extension.References["REX_RunContext"] = "RCad";
               else
                  context.Extension.References.Add("REX_RunContext", "RCad");

               if (context.Product.References.ContainsKey("REX_NoUI"))
                  context.Product.References["REX_NoUI"] = true;
               else
                  context.Product.References.Add("REX_NoUI", true);

               if (context.Product.Objects.ContainsKey("RCad"))
                  context.Product.Objects["RCad"] = rcad;
               else
                  context.Product.Objects.Add("RCad", rcad);

               if (context.Product.Objects.ContainsKey("RCadACad"))
                  context.Product.Objects["RCadACad"] = autoCad;
               else
                  context.Product.Objects.Add("RCadACad", autoCad);

               // Applied to the fully filled context right before Create.
               REXController.SetAPIRunContext(ref context);

               bool created = test.Create(ref context);

               if (context.Product.References.ContainsKey("REX_NoUI"))
                  context.Product.References.Remove("REX_NoUI");

               if (ThisContext.Product.Type == REXInterfaceType.Desktop && GetHostExtension().GetProject().Settings.GetModules().GetReadSettings())
               {
                  //for .. REX_BarDbName
                  GetHostExtension().GetElementSelection().GetReinforcementSettings().Read(ref context);
                  if (!string.IsNullOrEmpty(GetHostExtension().GetElementSelection().GetReinforcementSettings().BarDbName))
                  {
                     settings.GetModules().SetBarDatabaseLoaded(true);
                  }
               }

               // The product handler is optional. Without one, the module is returned as created
               // and not prepared.
               ProjectIntegration.IProjectExtension productHandler = GetHostExtension().GetProductHandler();
               if(productHandler != null) productHandler.PrepareModule(module);
               return created;
            }
         }
         catch (System.Exception Ex)
         {
            REXLogger.Log(REXLogger.Level.Error, "External extension create fail!", Ex);
            module.SetApplication(null);
            return false;
         }

         // Reached when the loaded application or its Extension is null; this is logged as a
         // warning with the module title.
         REXLogger.Log(REXLogger.Level.Warning, "External extension create fail! (" + module.GetTitle() + ")");
         module.SetApplication(null);
         return false;
      }

    // Executes RCAD command(s) to run standard module
    public bool RunDrawing(bool useCommand)
    {
        // With useCommand, drawing runs inside an RCAD command. Handlers are attached to its
        // Started and StatusChanged events, and RunCmd's return is passed back. The export and the
        // activate-on-close mark then happen in those handlers.
        if (useCommand)
        {
           ((RebarDrawingExtension2)ThisExtension).CadApp.RCadCmd.Started += OnCommandRun;
           ((RebarDrawingExtension2)ThisExtension).CadApp.RCadCmd.StatusChanged += OnCommandFinished;
            return ((RebarDrawingExtension2)ThisExtension).CadApp.RunCmd();
        }
        // Direct path: draws first, then exports the DWG and marks activation on close, whatever
        // the draw result was.
        bool drawn = DrawModules();
        ((RebarDrawingExtension2)ThisExtension).ExportDwg();
        ((RebarDrawingExtension2)ThisExtension).MarkActivateOnClose();

      return drawn;
    }

    /// <summary>
    /// Marks activation on close for any command status except WillStart.
    /// </summary>
    void OnCommandFinished(object Sender, ref  RCadCommandEventArgs args)
    {
       if (args.Result != RCadCommandEventArgs.CmdResult.WillStart)
          ((RebarDrawingExtension2)ThisExtension).MarkActivateOnClose();
    }

    /// <summary>
    /// Runs the general refresh when the command starts and cancels the command if the refresh
    /// returns false. The DWG is exported in both cases.
    /// </summary>
    void OnCommandRun(object Sender, ref  RCadCommandEventArgs args)
    {
      args.Result = ((RebarDrawingExtension2)ThisExtension).RefreshGeneral() ? RCadCommandEventArgs.CmdResult.OK : RCadCommandEventArgs.CmdResult.Cancelled;
      ((RebarDrawingExtension2)ThisExtension).ExportDwg();
    }

    /// <summary>
    /// Outside macro mode, the standard extension loaded by CreateModuleExtensions(true) draws
    /// through one DoCommand. In macro mode, each multiselection module draws separately, and CAD
    /// then arranges the results by their labels. Both modes end with a full regen and a zoom.
    /// </summary>
    public bool DrawModules()
    {
       bool result = false;
       bool redraw = false;
        if (!GetHostExtension().GetProject().Settings.GetModules().GetMacroMode())
        {
            try
            {
                // Without a prior standard create, standardApplication is null, nothing is drawn,
                // and result stays false.
                if (standardApplication != null && standardApplication.Extension != null)
                {
                   ProjectSettings settings = ((RebarDrawingExtension2)ThisExtension).GetProject().Settings;
                   IREXApplication2 test = standardApplication.Extension as IREXApplication2;
                   if (test == null)
                      throw new Exception("Extension does not implement IREXApplication2 interface!");

                   for(int i = 0;i < settings.GetModules().GetCount();++i)
                   {
                     // Finds the module whose title matches the name that CreateModuleExtensions
                     // put in the context. That module's first selected item's name and first
                     // element's options go into the context. A module with no selected items
                     // throws here, and the catch logs it.
                     if(settings.GetModules().GetItem(i).GetTitle() == context.Extension.Name)
                     {
                       //we need to store "ElementName" parameter for easier distribution
                       settings.DrawingData.ElementName = settings.GetModules().GetItem(i).SelectedItems[0].Name;
                       settings.GetModules().GetItem(i).GetElementTag(0).ReinforcementOptions.Write(ref context);
                       break;
                     }
                   }

                   // Written after ElementName is set, so the command receives that name.
                   GetHostExtension().GetProject().Settings.DrawingData.Write(ref context);

                    REXCommand cmd = new REXCommand(REXCommandType.DoCommand);
                    cmd.CommandObject = "RCad";
                    // The command's return is cast to bool; a non-bool result throws and is caught
                    // below.
                    result = (bool)test.Command(ref cmd);
                }
            }
            catch (System.Exception Ex)
            {
                REXLogger.Log(REXLogger.Level.Error, "External extension execute fail!", Ex);
            }

            // Cleared even on failure, so the next non-macro draw needs a new create.
            standardApplication = null;
        }
        else
        {
            // Top-level .sat files in the temp folder are removed before macro drawing; files that
            // cannot be deleted are left without notice.
            string Path = System.IO.Path.GetTempPath();
            String[] satFiles = System.IO.Directory.GetFiles(Path, "*.sat", System.IO.SearchOption.TopDirectoryOnly);

            for (int i = 0; i < satFiles.GetLength(0); ++i)
            {
               try
               {
                  File.Delete(satFiles[i]);
               }
               catch{ }
            }
            if (GetHostExtension().GetProject().Settings.GetModules().GetMacroMode())
            {
              // The static modeler is created on the first macro drawing and reused afterwards. It
              // is started here and stopped after CAD has arranged the drawing.
              if (modeler == null)
                 modeler = new ModelerSession(); // just once
              
              if (modeler != null)
                 modeler.StartModeler();
            }

            // DrawModule can update each element tag's Label, so the labels are collected only
            // after this loop.
            for (int i = 0; i < GetHostExtension().GetProject().Settings.GetModules().GetCount(); ++i)
            {
               SelectionState module = GetHostExtension().GetProject().Settings.GetModules().GetItem(i);

                // run module
                if (module.HasMultiselection())
                    result |= DrawModule(module);
            }


            // Labels are gathered in module order, then item order. Duplicates are kept and empty
            // labels are skipped.
            List<string> categories = new List<string>();
          for (int i = 0; i < GetHostExtension().GetProject().Settings.GetModules().GetCount(); ++i)
          {
            SelectionState module = GetHostExtension().GetProject().Settings.GetModules().GetItem(i);

             if (module.HasMultiselection())
             {
                 for (int cntr = 0; cntr < module.SelectedItems.Count; cntr++)
                 {
                     //categories arrangement for macro reinf
                     if (module.SelectedItems.Count > 0)
                     {
                         // Uses the first element's tag of each selected item; an item whose
                         // first element has no tag gives no label.
                         ReinforcementContext reinfContext = (module.SelectedItems[cntr].Elements[0] as REXSelectionElement).Tag as ReinforcementContext;
                         if (reinfContext != null && !string.IsNullOrEmpty(reinfContext.Label))
                             categories.Add(reinfContext.Label);
                     }
                 }
             }
          }

            // The progress text is read from the DReinfBeam module's string resources, whatever
            // modules are being drawn.
            string stepMes = REXAccessibility.GetModuleString("DReinfBeam", "Resources.Strings.RCADTXT", "STEPArrange");
            ThisExtension.Progress.Header = Texts.DrawingProgressHeader();
            ThisExtension.Progress.Text = stepMes;
            ThisExtension.Progress.Show(0);
            // Records that progress was shown, so it is hidden after the regen below.
            redraw = true;
            using (new WaitCursor())
            {
                // CAD arranges the drawn parts by the collected labels; an empty list is still
                // passed.
                GetHostExtension().CadApp.Draw(categories);
            }

            if(modeler != null)
               modeler.StopModeler();
        }
        // Regen and zoom run in both modes, even when nothing was drawn.
        using (new WaitCursor())
        {
          GetHostExtension().CadApp.Regenall();
          GetHostExtension().CadApp.ZoomProject();
        }
        if (redraw)
          ThisExtension.Progress.Hide();

        return result;
    }
      // Calls module API
      public bool DrawModule(SelectionState module)
      {
          // Uses the module's own drawing object when it has one, and otherwise the extension's
          // DoCommand.
          try
          {
              // The name is set before the check, so it stays in the context even when the module
              // has no extension.
              context.Extension.Name = module.GetTitle();
            if (module.GetApplication() != null && module.GetApplication().Extension != null)
            {
                   GetHostExtension().GetProject().Settings.DrawingData.Write(ref context);
               

               if (module.GetDrawing() != null)
               {
                  // Each selected item is drawn with its elements. The first element's tag
                  // supplies the options and receives the label through ref, which DrawModules
                  // reads afterwards. An item whose first element has no ReinforcementContext tag
                  // throws, and the catch turns that into false and a cleared application.
                  for(int i = 0;i < module.SelectedItems.Count;++i) {
                     List<object> elements = new List<object>();
                     foreach (IElement se in module.SelectedItems[i].Elements) elements.Add(se);
                     if(elements.Count > 0) {
                        ReinforcementContext reinfContext=(elements[0] as REXSelectionElement).Tag as ReinforcementContext;
                        module.GetDrawing().Draw(elements,true,reinfContext.ReinforcementOptions, ref reinfContext.Label);
                     }
                  }
                  // True once all items have been passed to Draw.
                  return true;
               }
               else
               {
                 GetHostExtension().GetElementSelection().GetReinforcementSettings().Write(ref context);//Store settings which influence API call in context
                  REXCommand cmd = new REXCommand(REXCommandType.DoCommand);
                  cmd.CommandObject = "RCad";
                  return (bool)module.GetApplication().Extension.Command(ref cmd);
               }
            }
         }
          catch (System.Exception Ex)
          {
              REXLogger.Log(REXLogger.Level.Error, "External extension execute fail!", Ex);
          }
          // Reached after an exception or when no extension is loaded; the module loses its
          // application.
          module.SetApplication(null);
          return false;
      }

      /// <summary>
      /// Joins display names with "; " in module order. A module is listed when it is incomplete
      /// and incomplete is set, or when it is not ready and notReady is set. With both flags false,
      /// every module is listed. Example: A (complete, not ready) and B (incomplete, ready).
      /// (true,false) gives "B", (false,true) gives "A", and both (true,true) and (false,false)
      /// give "A; B". If no module matches, the result is an empty string.
      /// </summary>
      public string JoinModuleMessages(bool incomplete, bool notReady)
      {
         string s = "";
         for (int i = 0; i < ((RebarDrawingExtension2)ThisExtension).GetProject().Settings.GetModules().GetCount(); ++i)
         {
            if ((!((RebarDrawingExtension2)ThisExtension).GetProject().Settings.GetModules().GetItem(i).GetIsComplete() && incomplete) || (!((RebarDrawingExtension2)ThisExtension).GetProject().Settings.GetModules().GetItem(i).GetIsReady() && notReady) || (!incomplete && !notReady))
               s += (s == "") ? ((RebarDrawingExtension2)ThisExtension).GetProject().Settings.GetModules().GetItem(i).GetDisplayName() : "; " + ((RebarDrawingExtension2)ThisExtension).GetProject().Settings.GetModules().GetItem(i).GetDisplayName();
         }
         return s;
      }
      /// <summary>
      /// Replaces every "%s" with the joined names, and each literal backslash-n pair with a
      /// newline, so resource texts can hold line breaks as escapes.
      /// </summary>
      public string FormatModuleMessage(string s, bool incomplete, bool notReady) { return s.Replace("%s", JoinModuleMessages(incomplete, notReady)).Replace("\\n", "\n"); }
      /// <summary>
      /// Same replacements as above, with the given text in place of "%s".
      /// </summary>
      public string FormatText(string s, string m) { return s.Replace("%s", m).Replace("\\n", "\n"); }
    }
}
