using System.Windows.Forms;

using REX.Common;
using REX.Common.XML;
using REX.Geometry;
using REX.Geometry.Revit;
using REX.Controls.Forms;
using REX.Elements;
using Autodesk.REX.Framework;
using REX.API;
using REX.Drawing;
using REX.Foundation.Forms;

using Autodesk.Revit;
using ARD = Autodesk.Revit.DB;
using Rl = Autodesk.Common;
using Autodesk.RO._3dData.Interop;
using Autodesk.ASD.Concrete;
using ACD = Autodesk.ASD.Concrete.Drawing;
using Autodesk.RO._2dGenerators.Interop;
using Autodesk.RO.Common.Interop;
using REX.Drawing.Data.Interop;
using REX.ConcreteReinforcement.Data;
using REX.ContentGenerator;

namespace REX.DReinfDrawing.Main
{
	/// <summary>
	/// Declares no fields or methods. Construction just hands the extension to the
	/// REXExtensionObject base, and everything else is inherited from it.
	/// </summary>
	public class DataColumn : REXExtensionObject
	{
    public DataColumn(REXExtension Ext)
			: base(Ext)
		{
    }

  } // DataColumn
} // REX.DReinfDrawing.Main
