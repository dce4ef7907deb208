using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace REX.DReinfDrawing.Resources.Strings
{
	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	internal class Texts
	{
		private static ResourceManager resourceManager;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(Texts.resourceManager, null))
				{
					ResourceManager manager = new ResourceManager("REX.DReinfDrawing.Resources.Strings.Texts", typeof(Texts).Assembly);
					Texts.resourceManager = manager;
				}
				return Texts.resourceManager;
			}
		}

		internal Texts()
		{
		}

		internal static string ModuleDescription()
		{
			return Texts.ResourceManager.GetString("ModuleDescription", Texts.resourceCulture);
		}

		internal static string NoSelectionMessage()
		{
			return Texts.ResourceManager.GetString("NoSelectionMessage", Texts.resourceCulture);
		}

		internal static string ElementsIgnoredMessage()
		{
			return Texts.ResourceManager.GetString("ElementsIgnoredMessage", Texts.resourceCulture);
		}

		internal static string SelectionFailedMessage()
		{
			return Texts.ResourceManager.GetString("SelectionFailedMessage", Texts.resourceCulture);
		}

		internal static string ConnectingMessage()
		{
			return Texts.ResourceManager.GetString("ConnectingMessage", Texts.resourceCulture);
		}

		internal static string CadUnavailableMessage()
		{
			return Texts.ResourceManager.GetString("CadUnavailableMessage", Texts.resourceCulture);
		}

		internal static string CadVersionMessage()
		{
			return Texts.ResourceManager.GetString("CadVersionMessage", Texts.resourceCulture);
		}

		internal static string InitializingMessage()
		{
			return Texts.ResourceManager.GetString("InitializingMessage", Texts.resourceCulture);
		}

		internal static string ModulesUnavailableMessage()
		{
			return Texts.ResourceManager.GetString("ModulesUnavailableMessage", Texts.resourceCulture);
		}

		internal static string ReadingDataMessage()
		{
			return Texts.ResourceManager.GetString("ReadingDataMessage", Texts.resourceCulture);
		}

		internal static string VersionMismatchMessage()
		{
			return Texts.ResourceManager.GetString("VersionMismatchMessage", Texts.resourceCulture);
		}

		internal static string NoTemplatesMessage()
		{
			return Texts.ResourceManager.GetString("NoTemplatesMessage", Texts.resourceCulture);
		}

		internal static string CheckingDataMessage()
		{
			return Texts.ResourceManager.GetString("CheckingDataMessage", Texts.resourceCulture);
		}

		internal static string GeneralTitle()
		{
			return Texts.ResourceManager.GetString("GeneralTitle", Texts.resourceCulture);
		}

		internal static string ElementsTitle()
		{
			return Texts.ResourceManager.GetString("ElementsTitle", Texts.resourceCulture);
		}

		internal static string MappingTitle()
		{
			return Texts.ResourceManager.GetString("MappingTitle", Texts.resourceCulture);
		}

		internal static string NamingTitle()
		{
			return Texts.ResourceManager.GetString("NamingTitle", Texts.resourceCulture);
		}

		internal static string ProjectOpenFailedMessage()
		{
			return Texts.ResourceManager.GetString("ProjectOpenFailedMessage", Texts.resourceCulture);
		}

		internal static string StepCreateModule()
		{
			return Texts.ResourceManager.GetString("StepCreateModule", Texts.resourceCulture);
		}

		internal static string DrawingProgressHeader()
		{
			return Texts.ResourceManager.GetString("DrawingProgressHeader", Texts.resourceCulture);
		}

		internal static string DefaultFileName()
		{
			return Texts.ResourceManager.GetString("DefaultFileName", Texts.resourceCulture);
		}

		internal static string dk()
		{
			return Texts.ResourceManager.GetString("dk", Texts.resourceCulture);
		}

		internal static string dj()
		{
			return Texts.ResourceManager.GetString("dj", Texts.resourceCulture);
		}

		internal static string aqkhtW6yY()
		{
			return Texts.ResourceManager.GetString("aqkhtW6yY", Texts.resourceCulture);
		}

		internal static string JBwP3udYp()
		{
			return Texts.ResourceManager.GetString("JBwP3udYp", Texts.resourceCulture);
		}

		internal static string B47T34Wht()
		{
			return Texts.ResourceManager.GetString("B47T34Wht", Texts.resourceCulture);
		}
	}
}
