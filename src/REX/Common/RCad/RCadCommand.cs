using System;

namespace REX.Common.RCad
{
    /// <summary>
    /// 
    /// </summary>
    public class RCadCommand : ComInterop.ICommandRunner
    {

        /// <summary>
        /// 
        /// </summary>
        internal event RCadCommandEvents.CommandEventHandler Started
        {
            add
            {
                // Started and StatusChanged only expose the private handlers; callers outside the
                // assembly cannot subscribe.
                runCmd += value;
            }
            remove
            {
                runCmd -= value;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        internal event RCadCommandEvents.CommandEventHandler StatusChanged
        {
            add
            {
                cmdFail += value;
            }
            remove
            {
                cmdFail -= value;
            }
        }

        private RCadCommandEvents.CommandEventHandler runCmd;
        private RCadCommandEvents.CommandEventHandler cmdFail;

        /// <summary>
        /// 
        /// </summary>
        internal RCadCommandEventArgs lastResult = new RCadCommandEventArgs(RCadCommandEventArgs.CmdResult.OK);


        /// <summary>
        /// 
        /// </summary>
        public RCadCommand()
        {

        }

        /// <summary>
        /// 
        /// </summary>
        public void RunCmd()
        {
            if (runCmd != null)
            {
                // lastResult is passed by reference, so a handler can replace the stored result.
                runCmd(this, ref lastResult);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void CmdFailed()
        {
            if (cmdFail != null)
            {
                // Each notification creates a new argument object; only RunCmd passes the shared
                // lastResult.
                RCadCommandEventArgs cmd_result = new RCadCommandEventArgs(RCadCommandEventArgs.CmdResult.Failed);

                cmdFail(this, ref cmd_result);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void CmdCancelled()
        {
            if (cmdFail != null)
            {
                RCadCommandEventArgs cmd_result = new RCadCommandEventArgs(RCadCommandEventArgs.CmdResult.Cancelled);

                cmdFail(this, ref cmd_result);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void CmdWillStart()
        {
            // Will-start and ended notices go through the StatusChanged handler, like failures.
            if (cmdFail != null)
            {
                RCadCommandEventArgs cmd_result = new RCadCommandEventArgs(RCadCommandEventArgs.CmdResult.WillStart);

                cmdFail(this, ref cmd_result);
            }
        }

 
        /// <summary>
        /// 
        /// </summary>
        public void CmdEnded()
        {
            if (cmdFail != null)
            {
                RCadCommandEventArgs cmd_result = new RCadCommandEventArgs(RCadCommandEventArgs.CmdResult.Ended);

                cmdFail(this, ref cmd_result);
            }
        }

         

        /// <summary>
        /// 
        /// </summary>
        public void CmdEndedDirect()
        {
            // Raises the same Ended result as CmdEnded, so handlers cannot tell the two apart.
            if (cmdFail != null)
            {
                RCadCommandEventArgs cmd_result = new RCadCommandEventArgs(RCadCommandEventArgs.CmdResult.Ended);

                cmdFail(this, ref cmd_result);

            }
        }

    }

    /// <summary>
    /// 
    /// </summary>
    public class RCadCommandEventArgs : System.EventArgs
    {
        /// <summary>
        /// 
        /// </summary>
        public enum CmdResult
        {
            /// <summary>
            /// The numeric values are fixed, as results are compared by value.
            /// </summary>
            OK = 0,
            Failed = 1,
            Cancelled = 2,
            WillStart = 3,
            Ended = 4,
        }
     
        /// <summary>
        /// 
        /// </summary>
        public CmdResult Result;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="result"></param>
        public RCadCommandEventArgs(CmdResult result)
        {
            Result = result;

        }
    }
}
