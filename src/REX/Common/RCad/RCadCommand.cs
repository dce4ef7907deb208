/*
 * Implements ICommandRunner: RunCmd and the Cmd* methods each raise an internal event whose
 * handlers receive an RCadCommandEventArgs by reference. RunCmd raises Started with the shared
 * lastResult field. Every status notification raises StatusChanged with a fresh argument that
 * carries its CmdResult.
 */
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
            // The accessors add and remove handlers on the private delegate fields that the
            // raising methods invoke.
            add
            {
                started += value;
            }
            remove
            {
                started -= value;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        internal event RCadCommandEvents.CommandEventHandler StatusChanged
        {
            add
            {
                statusChanged += value;
            }
            remove
            {
                statusChanged -= value;
            }
        }

        private RCadCommandEvents.CommandEventHandler started;
        private RCadCommandEvents.CommandEventHandler statusChanged;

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
            // With no subscriber, nothing is raised and lastResult stays as it is.
            if (started != null)
            {
                // lastResult is passed by reference, so a handler that assigns a new argument
                // replaces the field for later runs.
                started(this, ref lastResult);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void CmdFailed()
        {
            if (statusChanged != null)
            {
                // A new argument is made for each notice, so a handler's change to it is lost once
                // the call returns.
                RCadCommandEventArgs cmd_result = new RCadCommandEventArgs(RCadCommandEventArgs.CmdResult.Failed);

                statusChanged(this, ref cmd_result);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void CmdCancelled()
        {
            if (statusChanged != null)
            {
                RCadCommandEventArgs cmd_result = new RCadCommandEventArgs(RCadCommandEventArgs.CmdResult.Cancelled);

                statusChanged(this, ref cmd_result);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void CmdWillStart()
        {
            if (statusChanged != null)
            {
                RCadCommandEventArgs cmd_result = new RCadCommandEventArgs(RCadCommandEventArgs.CmdResult.WillStart);

                statusChanged(this, ref cmd_result);
            }
        }

 
        /// <summary>
        /// 
        /// </summary>
        public void CmdEnded()
        {
            if (statusChanged != null)
            {
                RCadCommandEventArgs cmd_result = new RCadCommandEventArgs(RCadCommandEventArgs.CmdResult.Ended);

                statusChanged(this, ref cmd_result);
            }
        }

         

        /// <summary>
        /// 
        /// </summary>
        public void CmdEndedDirect()
        {
            if (statusChanged != null)
            {
                // Raises the same Ended result as CmdEnded, so listeners cannot tell the two calls
                // apart.
                RCadCommandEventArgs cmd_result = new RCadCommandEventArgs(RCadCommandEventArgs.CmdResult.Ended);

                statusChanged(this, ref cmd_result);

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
            /// OK is the value lastResult starts with; the other values are carried by status
            /// notices.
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
            // The result is stored as given, and Result stays public and writable.
            Result = result;

        }
    }
}
