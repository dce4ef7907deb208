namespace REX.Common.Manager
{
    /// <summary>
    /// State of a menu entry after its file and protection checks
    /// </summary>
    public enum REXManagerXMLItemStatus
    {
        /// <summary>
        /// The entry can be run
        /// </summary>
        OK,
        /// <summary>
        /// The entry runs at a reduced level
        /// </summary>
        ProtectionMedium,
        /// <summary>
        /// The protection check refused the entry
        /// </summary>
        ProtectionFailed,
        /// <summary>
        /// The entry's file is missing
        /// </summary>
        FileNotFound,
        /// <summary>
        /// No check is defined for the entry
        /// </summary>
        NotImplemented
    }
}
