/*
 * Defines lowercase string constants used as key names, some in singular and plural pairs such as
 * "template" and "templates". Because each member is const, every use compiles in the literal
 * value. Changing a value therefore needs every assembly that reads it to be rebuilt.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace ConfigKeys
{
	internal struct KeyNames
	{
		public const string Rcad = "rcad";

		public const string Templates = "templates";

		public const string Template = "template";

		public const string ShapeDb = "shapedb";

		public const string Modules = "modules";

		public const string Module = "module";

		public const string Run = "run";

		public const string Context = "context";

		public const string Regional = "regional";

		public const string Regionals = "regionals";

		public const string Name = "name";

		public const string Version = "version";

		public const string Description = "description";

		public const string Category = "category";

		public const string Categories = "categories";

		public const string Design = "design";

		public const string DesignId = "designid";

		public const string Drawing = "drawing";

		public const string Code = "code";

		public const string Codes = "codes";

		public const string General = "general";

		public const string DwgImport = "dwg_import";

		public const string Enable = "enable";
	}
}
