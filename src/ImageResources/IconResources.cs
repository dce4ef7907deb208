using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace ImageResources
{
	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	internal class IconResources
	{
		private static ResourceManager resourceManager;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(IconResources.resourceManager, null))
				{
					ResourceManager manager = new ResourceManager("ImageResources.IconResources", typeof(IconResources).Assembly);
					IconResources.resourceManager = manager;
				}
				return IconResources.resourceManager;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return IconResources.resourceCulture;
			}
			set
			{
				IconResources.resourceCulture = value;
			}
		}

		internal IconResources()
		{
		}

		internal static Bitmap OpenToolbarIcon()
		{
			object @object = IconResources.ResourceManager.GetObject("TOOLBAR_open", IconResources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap PrintToolbarIcon()
		{
			object @object = IconResources.ResourceManager.GetObject("TOOLBAR_print", IconResources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap ListMappingIcon()
		{
			object @object = IconResources.ResourceManager.GetObject("List_Mapping", IconResources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap PlusIcon()
		{
			object @object = IconResources.ResourceManager.GetObject("plus", IconResources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap SaveToolbarIcon()
		{
			object @object = IconResources.ResourceManager.GetObject("TOOLBAR_save", IconResources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap CloseToolbarIcon()
		{
			object @object = IconResources.ResourceManager.GetObject("TOOLBAR_close", IconResources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap SaveAsToolbarIcon()
		{
			object @object = IconResources.ResourceManager.GetObject("TOOLBAR_save_as", IconResources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap CalculateToolbarIcon()
		{
			object @object = IconResources.ResourceManager.GetObject("TOOLBAR_calculate", IconResources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap MinusIcon()
		{
			object @object = IconResources.ResourceManager.GetObject("minus", IconResources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap ListNamingIcon()
		{
			object @object = IconResources.ResourceManager.GetObject("List_Naming", IconResources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap HelpToolbarIcon()
		{
			object @object = IconResources.ResourceManager.GetObject("TOOLBAR_help", IconResources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap FindToolbarIcon()
		{
			object @object = IconResources.ResourceManager.GetObject("TOOLBAR_Find", IconResources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap InfoToolbarIcon()
		{
			object @object = IconResources.ResourceManager.GetObject("TOOLBAR_info", IconResources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap ModifyIcon()
		{
			object @object = IconResources.ResourceManager.GetObject("Modify", IconResources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap ListOperationIcon()
		{
			object @object = IconResources.ResourceManager.GetObject("List_Operation", IconResources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap ListElementsIcon()
		{
			object @object = IconResources.ResourceManager.GetObject("List_Elements", IconResources.resourceCulture);
			return (Bitmap)@object;
		}
	}
}
