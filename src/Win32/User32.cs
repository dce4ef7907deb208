using System;
using System.Runtime.InteropServices;

namespace Win32
{
	/// <summary>
	/// Functions of the Windows user interface library.
	/// </summary>
	public static class User32
	{
		/// <summary>
		/// Brings the window to the foreground and activates it.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool SetForegroundWindow(IntPtr hWnd);
	}
}
