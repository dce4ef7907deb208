/*
 * Connects the REX application framework to the drawing extension. The constructor creates one
 * RebarDrawingExtension2 bound to this application, and GetExtension returns that instance.
 * GetText forwards text lookups to it, and GetVersion answers with fixed strings for each version
 * type.
 */
using System;
using REX.Common;

namespace REX.DReinfDrawing
{
  public class FoundationApplication : REXApplication
  {
    ReinforcementDrawing.RebarDrawingExtension2 Extension;

    public FoundationApplication()
      : base()
    {
      // Initialize extension.
      Extension = new ReinforcementDrawing.RebarDrawingExtension2(this);
    }

    public override string GetText(string Name)
    {
      return GetExtension().OnGetText(Name);
    }

    // Get current version of a application.
    public override string GetVersion(Autodesk.REX.Framework.REXVersionType Version)
    {
      switch(Version)
      {
        case Autodesk.REX.Framework.REXVersionType.Build:
        case Autodesk.REX.Framework.REXVersionType.Data:
        case Autodesk.REX.Framework.REXVersionType.Engine:
          return "1.0";
        case Autodesk.REX.Framework.REXVersionType.Solver:
          return "1.1";
        case Autodesk.REX.Framework.REXVersionType.GRC:
          return "1.5";

        default:

          // Any version type not listed above yields an empty string rather than an error.
          return "";
      }
    }

    // Get access with extension.
    public override REXExtension GetExtension()
    {
      return Extension;
    }
  }
}
