using System.Windows.Forms;

using REX.Common;
using REX.Geometry;
using REX.Controls.Forms;
using REX.Foundation.Forms;
using Autodesk.REX.Framework;
using REX.API;
using REX.Elements;
using REX.Elements.Collections;
using REX.Common.XML;
using REX.Geometry.Revit;
using Autodesk.Common;
using Autodesk.RO._3dData.Interop;
using Autodesk.ASD.Concrete;
using ACD = Autodesk.ASD.Concrete.Drawing;
using REX.Drawing;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;

namespace REX.DReinfDrawing.Main
{
  /// <summary>
  /// Holds no members of its own. The constructor only passes the extension to REXExtensionObject,
  /// so all behavior comes from that base.
  /// </summary>
  public class DataBar : REXExtensionObject
  {
    public DataBar(REXExtension Ext)
      : base(Ext)
    {
    }

  } // DataBar
} // REX.DReinfDrawing.Main
