using REX.Common;

namespace REX.DReinfDrawing
{
  public class Application : REXFoundationApplication
  {
    #region Event

    /// <summary>
    /// Base setup runs first, then ApplicationRef is assigned a new FoundationApplication.
    /// </summary>
    protected override void OnCreateApplication()
    {
      base.OnCreateApplication();

      // Initialize called when Ribbon Bar menu calls.
      ApplicationRef = new FoundationApplication();
    }

    #endregion
  }
}
