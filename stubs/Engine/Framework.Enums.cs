// Stand-in for the extension engine's framework enumerations (modes, results, products, units, commands).
namespace Autodesk.REX.Framework
{
    public enum REXMode
    {
        Engine,
        DirectRevitAccess
    }

    public enum REXControlMode
    {
        Engine,
        DirectRevitAccess
    }

    public enum REXResultType
    {
        None,
        Success,
        Canceled,
        Error
    }

    public enum REXVersionType
    {
        Build,
        Data,
        Engine,
        Solver,
        GRC
    }

    /// <summary>
    /// One value per product; the other names the code uses for a product are aliases of its value.
    /// </summary>
    public enum REXInterfaceType
    {
        Desktop = 0,
        Rcb = 1,
        RD = Rcb,
        Revit = Rcb,
        Rcim = 2,
        RSA = Rcim,
        ROBOT = Rcim,
        RobotStructuralAnalysis = Rcim
    }

    public enum REXUnitsSystemType
    {
        Metric,
        Imperial
    }

    public enum REXCommandType
    {
        OK,
        Calculate,
        Cancel,
        Close,
        Help,
        About,
        Custom,
        DoCommand
    }

    public enum REXCanCloseType
    {
        Cancel,
        Close
    }
}
