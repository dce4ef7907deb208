/*
 * Makes keyboard navigation work in a modeless Windows Forms form by giving the form's key
 * messages to the dialog manager. The constructor subscribes to the form's Shown and FormClosed
 * events. When a modeless form is shown, OnShown installs a message hook on the thread's message
 * queue and reorders the child windows by tab index. Each key message is then either handed to
 * IsDialogMessage or, for Enter and Escape, turned into a click on the accept or cancel button.
 * The hook is removed when the form closes, and Update can be called to reorder controls that were
 * added later.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Win32
{
	/// <summary>
	/// Helps keyboard navigation in a modeless form by hooking its messages.
	/// </summary>
	public class FormHook
	{
		/// <summary>
		/// Controls of these types, or of types derived from them, keep their window position. Hook
		/// still descends into their children.
		/// </summary>
		private static Type[] _containerTypes = new Type[]
		{
			typeof(System.Windows.Forms.SplitterPanel),
			typeof(System.Windows.Forms.ToolStripContainer),
			typeof(System.Windows.Forms.ToolStripContentPanel)
		};
		#region Constructors
		public FormHook(Form form)
		{
			_form = form;
			_form.Shown += new EventHandler( OnShown );
			_form.FormClosed += new FormClosedEventHandler(OnClosed);

            _keysForHook = new List<int>();

            // These keys are held back from IsDialogMessage in OnHookInvoked. Only 27 and 13 do
            // anything there: they click the cancel and accept buttons; the other keys get no
            // handling from the hook.
            _keysForHook.Add(40);
            _keysForHook.Add(38);
            _keysForHook.Add(13);
            _keysForHook.Add(27);
            _keysForHook.Add(37);
            _keysForHook.Add(39);
        }
        #endregion

        #region Public methods
        #region Update
		/// <summary>
		/// Does nothing for a modal form, just as OnShown installs no hook for one.
		/// </summary>
		public void Update()
		{
			if( ! _form.Modal )
			{
				// hook children
				Hook( _form.Controls );
			}
		}

		public void Update( Control.ControlCollection containerControls )
		{
			if( ! _form.Modal )
			{
				// hook children
				Hook( containerControls );
			}
		}
        #endregion
        #endregion

        #region Private methods
        #region IsContainer
        private static bool IsContainer(Control c)
        {
            foreach (Type item in _containerTypes)
            {
                if (c.GetType().IsSubclassOf(item) || c.GetType().Equals(item))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region Hook
        /// <summary>
        /// Seřadí ovládací prvky podle pořadí tabulátoru
        /// </summary>
        /// <param name="containerControls">Kontener</param>
        static void Hook(Control.ControlCollection containerControls)
        {
            // If two controls share a TabIndex, only the first one enumerated is kept. The other
            // is neither moved nor visited recursively.
            SortedDictionary<int, Control> ordered = new SortedDictionary<int, Control>();

            foreach (Control item in containerControls)
            {
                if (!ordered.ContainsKey(item.TabIndex))
                    ordered.Add(item.TabIndex, item);
            }

			foreach( KeyValuePair<int, Control> childKV in ordered )
			{
				Control child = childKV.Value;

				try
				{
					if( child.TabStop || child is GroupBox || child is Panel )
					{
                        if (!IsContainer(child))
                        {
                            // Controls are handled in ascending TabIndex order, and each is sent
                            // to the bottom of the window order. The children therefore end up in
                            // the same order as their tab indexes, which is the order dialog
                            // navigation follows. Reading Handle creates the window if it does not
                            // exist yet.
                            User32.SetWindowPos(
                            child.Handle,
                            User32.HWND_BOTTOM,
                            0, 0, 0, 0,
                            User32.SWP_NOSENDCHANGING | User32.SWP_NOREDRAW | User32.SWP_NOMOVE | User32.SWP_NOSIZE | User32.SWP_NOACTIVATE
                            );
                        }
					}
				}
				catch( NotSupportedException )
				{
				}

				// RECURSIVE
				Hook( child.Controls );
			}
		}
        #endregion
        #endregion
        #region Event handlers
		private void OnClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// A form that was shown modally never installed a hook, so there is nothing to undo.
			if (_hook == null)
				return;

			_hook.Uninstall();
            _hook.HookInvoked -= new LocalWindowsHook.HookEventHandler(OnHookInvoked);
		}

		private void OnShown(object sender, System.EventArgs e)
		{
			if( ! _form.Modal )
			{
				// hook children
				_hook = new LocalWindowsHook( User32.HookType.WH_GETMESSAGE );
				_hook.Install();
				_hook.HookInvoked +=new LocalWindowsHook.HookEventHandler(OnHookInvoked);

				// hook children
				Hook( _form.Controls );
			}
		}
        #endregion

		#region Win32 interop
        public void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                default:
                    break;
            }
        }

        private void OnHookInvoked(object sender, LocalWindowsHook.HookEventArgs e)
        {
            //If nCode is less than zero, the hook procedure must pass the message
            //to the CallNextHookEx function without further processing
            //and should return the value returned by CallNextHookEx.
            if (e.HookCode >= 0 && new IntPtr((int)LocalWindowsHook.HookConstants.PM_REMOVE) == e.wParam)
            {
                // lParam points at the MSG structure in the queue. Its fields are read through
                // their marshalled offsets.
                uint Msg = (uint)Marshal.ReadInt32(e.lParam, // the HookStruct pointer
                                            Marshal.OffsetOf(typeof(User32.MSG), "Msg").ToInt32() //The offset
                                            );
                uint WParam = (uint)Marshal.ReadInt32(e.lParam,
                    Marshal.OffsetOf(typeof(User32.MSG), "wParam").ToInt32()
                    );

                bool handled = false;

                // Only messages 256 to 265, the range that holds the key-down message, are
                // considered.
                if (Msg >= 256 && Msg <= 265)
                {
                    if (!_keysForHook.Contains((int)WParam))
                    {
                        handled = User32.IsDialogMessage(_form.Handle, e.lParam) != 0;
                    }
                    // A key press gives key-down, character and key-up messages; only the
                    // key-down (256) clicks the button.
                    else if (WParam == 27 && Msg == 256)
                    {
                        if (_form != null && _form.CancelButton != null)
                        {
                            _form.CancelButton.PerformClick();
                        }
                    }
                    else if (WParam == 13 && Msg == 256)
                    {
                        if (_form != null && _form.AcceptButton != null)
                        {
                            _form.AcceptButton.PerformClick();
                        }
                    }
                }

                // Once IsDialogMessage has handled a message, the queued MSG is zeroed so the
                // normal dispatch receives message 0 and does not act on the key a second time.
                if (handled)
                {
                    Marshal.WriteInt32(e.lParam, Marshal.OffsetOf(typeof(User32.MSG), "Msg").ToInt32(), 0);
                    Marshal.WriteInt32(e.lParam, Marshal.OffsetOf(typeof(User32.MSG), "wParam").ToInt32(), 0);
                    Marshal.WriteInt32(e.lParam, Marshal.OffsetOf(typeof(User32.MSG), "lParam").ToInt32(), 0);
                }
            }
        }

        private Form _form;
        private LocalWindowsHook _hook;
        private List<int> _keysForHook;
		#endregion
    }
}
