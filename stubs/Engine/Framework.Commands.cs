// Stand-in for the extension engine's command, event, window-handle and progress types (Autodesk.REX.Framework).
using System;
using System.Windows.Forms;

namespace Autodesk.REX.Framework
{
    public class REXCommand
    {
        public REXCommandType Type;
        public string Name;
        public object CommandObject;

        public REXCommand(REXCommandType type)
        {
            Type = type;
        }

        public REXCommand(REXCommandType type, string name)
        {
            Type = type;
            Name = name;
        }
    }

    public class REXEvent
    {
    }

    public class REXErrorsEventArgs : EventArgs
    {
    }

    public class REXExtensionNameContext
    {
    }

    /// <summary>
    /// A window handle given as a parent window.
    /// </summary>
    public class HWnd : IWin32Window
    {
        private readonly IntPtr handle;

        public HWnd(IntPtr handle)
        {
            this.handle = handle;
        }

        public IntPtr Handle
        {
            get { return handle; }
        }
    }

    public class REXProgressEventArgs : EventArgs
    {
        /// <summary>
        /// True when the user pressed the progress window's cancel button.
        /// </summary>
        public bool Break;
    }

    public delegate void REXProgressEventHandler(object sender, REXProgressEventArgs e);

    public interface IREXProgress
    {
        string Header { get; set; }
        string Text { get; set; }
        int Steps { get; set; }
        int Position { get; set; }
        void Show(int steps);
        void Hide();
        void Step(string text);
    }

    public interface IREXProgress2 : IREXProgress
    {
        long Buttons { get; set; }
        event REXProgressEventHandler ProgressEventHandler;
        void Show(object owner);
    }

    /// <summary>
    /// A module's application loaded from its file.
    /// </summary>
    public class REXApplicationInstance
    {
        public global::REX.API.IREXApplication Extension;
    }
}
