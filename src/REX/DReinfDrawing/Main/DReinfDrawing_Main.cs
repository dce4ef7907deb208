/*
 * Loads the drawing extension's settings from settings.xml files into lists and a dictionary that
 * the extension reads afterwards. LoadSettings reads the user folder first and then the module
 * folder. Each file is walked top-down: the ROXML root, then settings, then one parser for each
 * section (templates, modules, categories, rcad, run, codes, general). Most sections append to the
 * shared collections, so entries from both files accumulate, but a category keeps its first
 * definition and module-file templates are skipped once the user file supplied any. The modules
 * and run sections also push description and manual-positioning values into SelectionState objects
 * held by the extension's data store.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;

using REX.Common;
using REX.Controls.Forms;
using Autodesk.REX.Framework;
using REX.API;
using REX.Elements;
using REX.Common.XML;
using REX.Drawing;
using App.Selection;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;

namespace REX.DReinfDrawing.Main
{
  /// <summary>
  /// One ASD template read from a templates section; Description may be replaced by a regional's
  /// country name and is the key Templates is sorted by after loading.
  /// </summary>
  public class DReinfDrawingTemplate
  {
    public string Regional;
    public string Template;
    public string Description;
    public string Code;
  }

  public class DReinfDrawingModule
  {
    public string Name;
  }

  public class DReinfDrawingRun
  {
    public string Name;
    public string Version;
    public string Module;
  }

  /// <summary>
  /// One entry of a codes section, with each attribute copied as read except regionals, which is
  /// split into parts.
  /// </summary>
  public class DReinfDrawingCode
  {
    public string Design;
    public int DesignId;
    public string Drawing;
    public string Regional;
    public string Template;
    /// <summary>
    /// Never null for entries built by Parse_Codes: an empty or missing regionals attribute yields
    /// an empty list.
    /// </summary>
    public List<string> Regionals;
    public string ShapeDB;
  }

  public class DReinfDrawingGeneral
  {
    /// <summary>
    /// Stays null unless a general section contains a dwg_import element; the last such element
    /// read, across both files, wins.
    /// </summary>
    public bool? DWGImport = null;
  }

  public class DReinfDrawingSettings : REXExtensionObject
  {
    // Shortcut function.
    internal ReinforcementDrawing.RebarDrawingExtension2 GetFoundationExtension()
    {
      // This is an explicit cast, so it throws InvalidCastException if the owning extension is not
      // a RebarDrawingExtension2.
      return (ReinforcementDrawing.RebarDrawingExtension2)base.ThisExtension;
    }

    public List<DReinfDrawingTemplate> Templates = new List<DReinfDrawingTemplate>();

    public List<DReinfDrawingModule> Modules = new List<DReinfDrawingModule>();

    public List<DReinfDrawingRun> Runs = new List<DReinfDrawingRun>();

    public List<string> RCADVersions = new List<string>();

    /// <summary>
    /// Keyed by category name; Parse_Categories adds a name only once, so the first file and the
    /// first element defining it win.
    /// </summary>
    public Dictionary<string, List<DReinfDrawingModule>> SupportedCategories = new Dictionary<string,List<DReinfDrawingModule>>();

    public List<DReinfDrawingCode> Codes = new List<DReinfDrawingCode>();

    public DReinfDrawingGeneral General = new DReinfDrawingGeneral();

    // Environment.
    Autodesk.REX.Framework.REXEnvironment Environment = new Autodesk.REX.Framework.REXEnvironment(REXVersion.DedicatedVersionName);

    /// <summary>
    /// Selection-cache key that Parse_Run uses to find the state receiving the manual positioning
    /// option; it must be set before LoadSettings for that lookup to use it.
    /// </summary>
    public string ModuleName = "";

    public DReinfDrawingSettings(REXExtension Ext)
      : base(Ext)
    {
    }

    /// <summary>
    /// Exposes the same environment instance that LoadSettings uses to resolve the user and module
    /// folders.
    /// </summary>
    public Autodesk.REX.Framework.REXEnvironment GetREXEnvironment
    {
      get { return Environment; }
    }

		/// <summary>
		/// Reads the user folder with keepLoadedTemplates false, then the module folder with it
		/// true. Because of the &amp;&amp;, the module folder is not read when the user folder
		/// fails, and the templates are sorted in either case.
		/// </summary>
		public bool LoadSettings()
		{
      // IMPORTANT: user data override "module" directories ...
      bool Result = LoadSettings(Environment.GetModulePath(Autodesk.REX.Framework.REXEnvironment.PathType.User, ThisContext.Extension.Name), false) && LoadSettings(Environment.GetModulePath(Autodesk.REX.Framework.REXEnvironment.PathType.Module, ThisContext.Extension.Name), true);

      // Sort ASD templates by description.
      Templates.Sort((DReinfDrawingTemplate A, DReinfDrawingTemplate B) => { return String.Compare(A.Description, B.Description); });

      return Result;
		}

    /// <summary>
    /// Returns false for an empty folder path or for any exception. It returns true when the folder
    /// holds no settings.xml, so a missing file counts as success.
    /// </summary>
    public bool LoadSettings(string Folder, bool keepLoadedTemplates)
		{
			try
			{
        // Kept in a field because Parse_Templates, several calls further down, reads it instead of
        // taking a parameter.
        this.keepLoadedTemplates = keepLoadedTemplates;

        string sPath = Folder;
        if(sPath == "")
        {
          REXLogger.Log(REXErrors.ErrorCode.WrongDataSettings, System.Environment.StackTrace);
          return false;
        }

        sPath += "\\settings.xml";

        if(!File.Exists(sPath))
          return true;
        else
          return ParseFile(sPath);
      }
			catch(Exception exc)
			{
        REXLogger.Set("Engine");
				REXLogger.Log("Load settings xml data exception!", exc);
				return false;
			}
		}
    bool keepLoadedTemplates = false;

		private bool ParseFile(string sFile)
		{
			// Only XmlException is caught here; other exceptions reach the catch in LoadSettings,
			// which also logs them and returns false.
			try
			{
        XmlDocument Document = new XmlDocument();
        // With no resolver, DTDs or external entities referenced by the file are not fetched.
        Document.XmlResolver = null;
				Document.Load(sFile);

        if(Document.HasChildNodes == true)
				{
					for(int i = 0; i < Document.ChildNodes.Count; i++)
					{
            // Node names are compared case-sensitively, and top-level nodes other than ROXML, such
            // as the XML declaration, are skipped.
            if(Document.ChildNodes[i].Name == "ROXML" && !ParseROXML(Document.ChildNodes[i]))
							return false;
					}
				}
			}
			catch(XmlException exc)
			{
        REXLogger.Set("Engine");
        REXLogger.Log("Parse settings xml data exception!", exc);
				return false;
			}

			return true;
		}

		private bool ParseROXML(XmlNode Node)
		{
			if(Node.HasChildNodes == true)
			{
				for(int i = 0; i < Node.ChildNodes.Count; i++)
				{
          if(Node.ChildNodes[i].Name == "settings" && !Parse_Settings(Node.ChildNodes[i]))
						return false;
				}
			}

			return true;
		}

    private bool Parse_Settings(XmlNode Node)
    {
      if(Node.HasChildNodes == true)
      {
        // Each child is tested against every section name, so sections may come in any order and
        // may repeat; a repeated section is parsed again into the same collections.
        for(int i = 0; i < Node.ChildNodes.Count; i++)
        {
          if(Node.ChildNodes[i].Name == "templates" && !Parse_Templates(Node.ChildNodes[i]))
            return false;

          if(Node.ChildNodes[i].Name == "modules" && !Parse_Modules(Node.ChildNodes[i]))
            return false;

          // A categories section counts only when its context attribute equals the current product
          // type, ignoring case.
          if(Node.ChildNodes[i].Name == "categories")
          {
            // Context attribute.
            string context = REXXML.GetAttributeAsString(Node.ChildNodes[i], "context");

            // Parse for current context only.
            if(context.ToLower() == ThisContext.Product.Type.ToString().ToLower() && !Parse_Categories(Node.ChildNodes[i]))
              return false;
          }

          if(Node.ChildNodes[i].Name == "rcad" && !Parse_RCAD(Node.ChildNodes[i]))
            return false;

          if(Node.ChildNodes[i].Name == "run" && !Parse_Run(Node.ChildNodes[i]))
            return false;

          if(Node.ChildNodes[i].Name == "codes" && !Parse_Codes(Node.ChildNodes[i]))
            return false;

          if(Node.ChildNodes[i].Name == "general" && !Parse_General(Node.ChildNodes[i]))
            return false;
        }
      }

      return true;
    }

    private bool Parse_General(XmlNode Node)
    {
      if(Node.HasChildNodes == true)
      {
        for(int i = 0; i < Node.ChildNodes.Count; i++)
        {
          if(Node.ChildNodes[i].Name == "dwg_import")
            General.DWGImport = REXXML.GetAttributeAsBool(Node.ChildNodes[i], "enable");
        }
      }

      return true;
    }

    private bool Parse_Codes(XmlNode Node)
    {
      if(Node.HasChildNodes == true)
      {
        for(int i = 0; i < Node.ChildNodes.Count; i++)
        {
          if(Node.ChildNodes[i].Name == "code")
          {
            DReinfDrawingCode Code = new DReinfDrawingCode();

            Code.Design = REXXML.GetAttributeAsString(Node.ChildNodes[i], "design");
            Code.DesignId = REXXML.GetAttributeAsInteger(Node.ChildNodes[i], "designid");
            Code.Drawing = REXXML.GetAttributeAsString(Node.ChildNodes[i], "drawing");

            Code.Regional = REXXML.GetAttributeAsString(Node.ChildNodes[i], "regional");
            Code.Template = REXXML.GetAttributeAsString(Node.ChildNodes[i], "template");
            string StringRegionals = REXXML.GetAttributeAsString(Node.ChildNodes[i], "regionals");
            // For example, "a;b" gives two entries; Split keeps empty parts, so "a;;b" gives three
            // entries with an empty middle one.
            if(!String.IsNullOrEmpty(StringRegionals))
              Code.Regionals = new List<string>(StringRegionals.Split(';'));
            else
              Code.Regionals = new List<string>();

            Code.ShapeDB = REXXML.GetAttributeAsString(Node.ChildNodes[i], "shapedb");

            Codes.Add(Code);
          }
        }
      }

      return true;
    }

		/// <summary>
		/// For the module file (keepLoadedTemplates true) this returns at once if any templates
		/// were already loaded, so user templates replace the module ones rather than joining them.
		/// </summary>
		private bool Parse_Templates(XmlNode Node)
		{
      // Current file will be parsed multiple times (from module, from user settings, ...), 
      // so wasted time is avoided.
      if(keepLoadedTemplates && Templates.Count > 0)
        return true;

			if(Node.HasChildNodes == true)
			{
				for(int i = 0; i < Node.ChildNodes.Count; i++)
				{
          if(Node.ChildNodes[i].Name == "template")
					{
            DReinfDrawingTemplate Template = new DReinfDrawingTemplate();

            Template.Template = REXXML.GetAttributeAsString(Node.ChildNodes[i], "name");
            Template.Code = REXXML.GetAttributeAsString(Node.ChildNodes[i], "code");
            Template.Regional = REXXML.GetAttributeAsString(Node.ChildNodes[i], "regional");
            Template.Description = REXXML.GetAttributeAsString(Node.ChildNodes[i], "description");

            // If template has regional defined.
            if(!string.IsNullOrEmpty(Template.Regional))
            {
              // Read description from regional settings.
              Autodesk.REX.Framework.REXRegional reg = ThisExtension.System.RegionalSettings.RegionalSettingsBase.Regionals.Find(e => (e.Name == Template.Regional));
              // When no regional has that name, Find returns null and the description attribute
              // stays as read.
              if(reg != null)
                Template.Description = reg.Country;
            }

            // Templates left without a description are logged and dropped, so every entry in
            // Templates has a non-empty description for the sort.
            if(!string.IsNullOrEmpty(Template.Description))
              Templates.Add(Template);
            else
              REXLogger.Log(REXLogger.Level.Fail, "No description for ASD template: " + Template.Template + " / " + Template.Regional);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Matches names ignoring case and returns the first module found, or null when none
		/// matches.
		/// </summary>
		public DReinfDrawingModule FindModule(string Name)
		{
			foreach(DReinfDrawingModule Module in Modules)
			{
				if(String.Compare(Module.Name, Name, true) == 0)
					return Module;
			}
			return null;
		}

    private bool Parse_Modules(XmlNode Node)
    {
      if(Node.HasChildNodes == true)
      {
        for(int i = 0; i < Node.ChildNodes.Count; i++)
        {
          if(Node.ChildNodes[i].Name == "module")
          {
            // Name.
            string Name = REXXML.GetAttributeAsString(Node.ChildNodes[i], "name");
            // Description.
            string Description = REXXML.GetAttributeAsString(Node.ChildNodes[i], "description");

            // Module elements are not added to Modules here; each one only updates the
            // SelectionState cached under its name, when there is one.
            SelectionState ext = GetFoundationExtension().GetDataStore().elementSettings.SelectionCache[Name];
            if(ext != null)
            {
              // A non-empty description takes precedence and then manual_positioning on the same
              // element is ignored; otherwise the lock is set only when that attribute is present.
              if(Description != "")
                ext.SetModuleDescription(Description);
              else if(REXXML.GetAttribute(Node.ChildNodes[i], "manual_positioning") != null)
                ext.SetIsLocked(REXXML.GetAttributeAsBool(Node.ChildNodes[i], "manual_positioning"));
            }
          }
        }
      }

      return true;
    }

    private bool Parse_Categories(XmlNode Node)
    {
      if(Node.HasChildNodes == true)
      {
        for(int i = 0; i < Node.ChildNodes.Count; i++)
        {
          if(Node.ChildNodes[i].Name == "category")
          {
            string name = REXXML.GetAttributeAsString(Node.ChildNodes[i], "name");

            // Create a new category.
            if(!SupportedCategories.ContainsKey(name))
            {
              List<DReinfDrawingModule> categoryModules = new List<DReinfDrawingModule>();
              Parse_CategoryModules(Node.ChildNodes[i], categoryModules);
              SupportedCategories.Add(name, categoryModules);
            }
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Appends one module for each module child, keeping document order; other children are
    /// ignored.
    /// </summary>
    private bool Parse_CategoryModules(XmlNode Node, List<DReinfDrawingModule> categoryModules)
    {
      if(Node.HasChildNodes == true)
      {
        for(int i = 0; i < Node.ChildNodes.Count; i++)
        {
          if(Node.ChildNodes[i].Name == "module")
          {
            // Add module.
            DReinfDrawingModule module = new DReinfDrawingModule();
            module.Name = REXXML.GetAttributeAsString(Node.ChildNodes[i], "name");
            categoryModules.Add(module);
          }
        }
      }

      return true;
    }

		private bool Parse_RCAD(XmlNode Node)
		{
			if(Node.HasChildNodes == true)
			{
				for(int i = 0; i < Node.ChildNodes.Count; i++)
				{
					// RCAD version names from both files are appended in document order, and
					// duplicates are not removed.
					if(Node.ChildNodes[i].Name == "version")
					{
            // Version attribute.
            RCADVersions.Add(REXXML.GetAttributeAsString(Node.ChildNodes[i], "name"));
					}
				}
			}
			return true;
		}

    private bool Parse_Run(XmlNode Node)
    {
      if(Node.HasChildNodes == true)
      {
        for(int i = 0; i < Node.ChildNodes.Count; i++)
        {
          // Every context element becomes a run in Runs, whatever its name or module.
          if(Node.ChildNodes[i].Name == "context")
          {
            // Init run.
            DReinfDrawingRun Run = new DReinfDrawingRun();

            // Get module attribute.
            Run.Module = REXXML.GetAttributeAsString(Node.ChildNodes[i], "module");

            // Get version attribute.
            Run.Version = REXXML.GetAttributeAsString(Node.ChildNodes[i], "version");

            // Get name attribute.
            Run.Name = REXXML.GetAttributeAsString(Node.ChildNodes[i], "name");

            // Add to list.
            Runs.Add(Run);

            // --- Manual positioning.---

            // Read manual positioning option for only the current run.
            SelectionState ext = GetFoundationExtension().GetDataStore().elementSettings.SelectionCache[ModuleName];
            // The current run is the RCad entry for this extension, as CheckModuleVersions takes it;
            // the state it sets is looked up by ModuleName.
            if(ext != null && Run.Name == "RCad" && Run.Module.ToLower() == ThisContext.Extension.Name.ToLower())
            {
              // The option is applied only when the attribute exists, so an absent attribute
              // leaves the current locked state unchanged.
              if(REXXML.GetAttribute(Node.ChildNodes[i], "manual_positioning") != null)
                ext.SetIsLocked(REXXML.GetAttributeAsBool(Node.ChildNodes[i], "manual_positioning"));
            }
          }
        }
      }

      return true;
    }

  } // DReinfDrawingSettings

} // REX.DReinfDrawing.Main
