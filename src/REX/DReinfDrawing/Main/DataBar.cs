/*
 * Declares DataBar, an extension object with no members of its own; its constructor only hands the
 * owning extension to the REXExtensionObject base.
 */
using System.Windows.Forms;

using REX.Common;
using REX.Controls.Forms;
using Autodesk.REX.Framework;
using REX.API;
using REX.Elements;
using REX.Common.XML;
using REX.Drawing;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;

namespace REX.DReinfDrawing.Main
{
  public class DataBar : REXExtensionObject
  {
    public DataBar(REXExtension Ext)
      : base(Ext)
    {
    }

  } // DataBar
} // REX.DReinfDrawing.Main
