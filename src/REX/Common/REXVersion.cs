namespace REX.Common
{
    /// <summary>
    /// Static class contains constants corresponds to REX assemblies versions
    /// </summary>
    public static class REXVersion
    {
        /// <summary>
        /// Creates a new REX version constants class
        /// </summary>
        static REXVersion()
        {
        }

        /// <summary>
        /// Dedicated version number for Framework.
        /// </summary>
        /// <remarks>
        /// Dedicated version is a version for revit tools should be compatible with the previous and the next version of Revit.
        /// </remarks>
        public const string DedicatedVersionName = "2010";
    }
}
