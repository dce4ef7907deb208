namespace REX.Common.Manager
{
    /// <summary>
    /// Class representing the direct call of an Assembly
    /// </summary>
    public class REXManagerXMLItemExtension : REXManagerXMLItemRunnable
    {
        /// <summary>
        /// Construct the Extension
        /// </summary>
        public REXManagerXMLItemExtension()
        {
        }

        /// <summary>
        /// Run of an Assembly - nothing is performed here
        /// </summary>
        public override void Run()
        {

        }

        /// <summary>
        /// Check the Protection level of an Assembly
        /// </summary>
        /// <returns>Status of protection</returns>
        public override REXManagerXMLItemStatus CheckProtection()
        {
            // An assembly reported as external yields ProtectionFailed; every other assembly
            // yields OK, and the result is also stored in protectionState.
            if (REXAccessibility.IsExternalModule(this.AssemblyName))
            {
                this.protectionState = REXManagerXMLItemStatus.ProtectionFailed;

            }
            else
            {
                this.protectionState = REXManagerXMLItemStatus.OK;
            }

            return this.protectionState;
        }
    }
}
