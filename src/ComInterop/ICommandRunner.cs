namespace ComInterop
{
    /// <summary>
    /// Callbacks the CAD application calls on a command object it runs
    /// </summary>
    public interface ICommandRunner
    {
        /// <summary>
        /// The command runs
        /// </summary>
        void RunCmd();
        /// <summary>
        /// The command failed
        /// </summary>
        void CmdFailed();
        /// <summary>
        /// The command was cancelled
        /// </summary>
        void CmdCancelled();
        /// <summary>
        /// The command is about to start
        /// </summary>
        void CmdWillStart();
        /// <summary>
        /// The command ended
        /// </summary>
        void CmdEnded();
        /// <summary>
        /// The command ended directly
        /// </summary>
        void CmdEndedDirect();
    }
}
