namespace REX.Common.RCad
{
    /// <summary>
    /// Holds the handler type of the command notifications
    /// </summary>
    public static class RCadCommandEvents
    {
        /// <summary>
        /// Handles a command notification; the handler may replace the result
        /// </summary>
        public delegate void CommandEventHandler(object EventSource, ref RCadCommandEventArgs e);
    }
}
