// Stand-in for the extension engine's base of every object that belongs to an extension.
using Autodesk.REX.Framework;

namespace REX.Common
{
    /// <summary>
    /// Reaches the application, context and product through the owning extension.
    /// </summary>
    public class REXExtensionObject
    {
        private readonly REXExtension extension;

        public REXExtensionObject(REXExtension Ext)
        {
            extension = Ext;
        }

        public REXExtension ThisExtension
        {
            get { return extension; }
        }

        public REXApplication ThisApplication
        {
            get { return extension.ThisApplication; }
        }

        public REXContext ThisContext
        {
            get { return extension.ThisContext; }
        }

        public REXInterfaceType ThisProduct
        {
            get { return extension.ThisProduct; }
        }
    }
}
