// Stand-in for the extension engine's run context: the engine's part of what the host, the engine and the extension hand each other.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.REX.Framework
{
    public partial class REXContext
    {
        public partial class ControlInfo
        {
            public REXMode Mode;
            public REXControlMode ControlMode;
            public IWin32Window Parent;
            public REXUnitsSystemType UnitsSystem;
            public bool UserInterface;
            public bool ShowErrorsDialog;
            public bool ForceHideManager;
        }

        public partial class ExtensionInfo
        {
            public string Name;
            public REXResultType Result;
        }

        public partial class ProductInfo
        {
            public REXInterfaceType Type;
            public Dictionary<string, object> Objects = new Dictionary<string, object>();
        }

        /// <summary>
        /// Makes target a copy of source: the same settings, with dictionaries of their own holding the same entries.
        /// </summary>
        public static void Set(ref REXContext target, ref REXContext source)
        {
            if (target == null)
                target = new REXContext();
            target.Control.Mode = source.Control.Mode;
            target.Control.ControlMode = source.Control.ControlMode;
            target.Control.Parent = source.Control.Parent;
            target.Control.UnitsSystem = source.Control.UnitsSystem;
            target.Control.UserInterface = source.Control.UserInterface;
            target.Control.ShowErrorsDialog = source.Control.ShowErrorsDialog;
            target.Control.ForceHideManager = source.Control.ForceHideManager;
            target.Control.References = new Dictionary<string, object>(source.Control.References);
            target.Extension.Name = source.Extension.Name;
            target.Extension.Result = source.Extension.Result;
            target.Extension.References = new Dictionary<string, object>(source.Extension.References);
            target.Product.Type = source.Product.Type;
            target.Product.References = new Dictionary<string, object>(source.Product.References);
            target.Product.Objects = new Dictionary<string, object>(source.Product.Objects);
        }
    }
}
