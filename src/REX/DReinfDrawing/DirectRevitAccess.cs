using System;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;

using REX.Common;
using Autodesk.REX.Framework;

namespace REX.DReinfDrawing
{
  /// <summary>
  /// With Manual mode Revit opens no transaction for this command, so any model change must start
  /// its own.
  /// </summary>
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class DirectRevitAccess : IExternalCommand
  {
    // Application.
    Application foundationApp;

    public DirectRevitAccess()
    {
    }

    /// <summary>
    /// A user cancel counts as success for Revit. Only an engine Error maps to Failed, and any
    /// other result maps to Cancelled.
    /// </summary>
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      try
      {
        // Application.
        foundationApp = new Application();

        // REX Context.
        REXContext ctx = new REXContext();

        // Non-engine mode
        ctx.Control.Mode = REXMode.DirectRevitAccess;

        // No active control window.
        ctx.Control.ControlMode = REXControlMode.DirectRevitAccess;

        // Init REX Context with some Revit values.
        new REXDirectRevitAccess().PresetContext(ref commandData, ref message, ref elements, ref ctx);

        // Set default parent.
        ctx.Control.Parent = null;

        // If the engine does not load, nothing is shown and the result mapping below still decides
        // the return value.
        Autodesk.REX.Framework.REXEnvironment Environment = new Autodesk.REX.Framework.REXEnvironment(REXVersion.DedicatedVersionName);
        if(Environment.LoadEngine(ref ctx))
        {
          // Get parent REX control window from new REX context.
          object hWnd;
          // The parent stays null unless the engine supplies a window handle under REX_Parent.
          if(ctx.Control.References.TryGetValue("REX_Parent", out hWnd))
            ctx.Control.Parent = new HWnd((IntPtr)hWnd);

          if(foundationApp.Create(ref ctx))
          {
            // Show REX non-modal control window if you need
            foundationApp.Show();
          }
        }

        // Return value to Revit...
        if(ctx.Extension.Result == REXResultType.Success || ctx.Extension.Result == REXResultType.Canceled)
          return Result.Succeeded;
        else if(ctx.Extension.Result == REXResultType.Error)
          return Result.Failed;
        else
          return Result.Cancelled;
      }
      catch(Exception exc)
      {
        // An exception passes its text to Revit and returns Cancelled, not Failed.
        message = exc.Message;
        return Result.Cancelled;
      }
    }
  }
}
