namespace REX.Common.Manager
{
    /// <summary>
    /// How an entry shows in the REX menu, as named by the type attribute in XML
    /// </summary>
    public enum REXManagerXMLItemType
    {
        /// <summary>
        /// A button
        /// </summary>
        Button,
        /// <summary>
        /// A popup
        /// </summary>
        Popup
    }
}
