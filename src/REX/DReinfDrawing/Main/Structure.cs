/*
 * Declares Structure, an extension object with no members of its own; its constructor only hands
 * the owning extension to the REXExtensionObject base.
 */
using System.Windows.Forms;

using REX.Common;
using REX.Common.XML;
using REX.Controls.Forms;
using REX.Elements;
using Autodesk.REX.Framework;
using REX.API;
using REX.Drawing;

using Autodesk.Revit;
using ARD = Autodesk.Revit.DB;
using REX.ContentGenerator;

namespace REX.DReinfDrawing.Main
{
	public class Structure : REXExtensionObject
	{
    public Structure(REXExtension Ext)
			: base(Ext)
		{
    }
  } // Structure
} // REX.DReinfDrawing.Main
