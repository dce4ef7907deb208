using System.Windows.Forms;

namespace REX.Common.RCad
{
    /// <summary>
    /// 
    /// </summary>
    public class RCadWaitCommand : RCadCommand
    {
        // The flag for the state of the Command

        /// <summary>
        /// 
        /// </summary>
        private bool Busy = false;


        /// <summary>
        /// 
        /// </summary>
        public RCadWaitCommand()
        {
            // Handlers are attached in the constructor so the end notice clears Busy.
            Started += new RCadCommandEvents.CommandEventHandler(runCmd_Executed);
            StatusChanged += new RCadCommandEvents.CommandEventHandler(runCmd_Ended);
        }

        /// <summary>
        /// 
        /// </summary>
        public void WaitForEndCommand()
        {
            // Busy is set before RunCmd, so an end notice raised during RunCmd ends the wait.
            Busy = true;
            RunCmd();
            // The loop pumps the message queue so COM callbacks can arrive; it has no timeout and
            // spins the CPU.
            while (Busy)
            {
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="EventSource"></param>
        /// <param name="e"></param>
        private void runCmd_Ended(object EventSource, ref RCadCommandEventArgs e)
        {

            // Ended, Failed and Cancelled end the wait.
            if (e.Result == RCadCommandEventArgs.CmdResult.Ended || e.Result == RCadCommandEventArgs.CmdResult.Failed || e.Result == RCadCommandEventArgs.CmdResult.Cancelled)
            {
                Busy = false;
            }


        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="EventSource"></param>
        /// <param name="e"></param>
        private void runCmd_Executed(object EventSource, ref RCadCommandEventArgs e)
        {
            // NOP
        }
        

    }

}
