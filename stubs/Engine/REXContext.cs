// Stands in for the extension engine's context (REXContext): what the engine, the host and the extension hand each other.
using System.Collections.Generic;

namespace Autodesk.REX.Framework
{
    /// <summary>
    /// The context of a run: the extension's, the control's and the product's part, each with its
    /// references (named objects passed between host, engine and extensions).
    /// </summary>
    public partial class REXContext
    {
        public ExtensionInfo Extension { get; set; } = new ExtensionInfo();
        public ControlInfo Control { get; set; } = new ControlInfo();
        public ProductInfo Product { get; set; } = new ProductInfo();

        /// <summary>
        /// The extension's part of the context.
        /// </summary>
        public partial class ExtensionInfo
        {
            public Dictionary<string, object> References { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// The control's part of the context.
        /// </summary>
        public partial class ControlInfo
        {
            public Dictionary<string, object> References { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// The product's (host's) part of the context.
        /// </summary>
        public partial class ProductInfo
        {
            public Dictionary<string, object> References { get; set; } = new Dictionary<string, object>();
        }
    }
}
