/*
 * Implements both progress interfaces with members that do nothing, so code that needs a progress
 * object can run without showing one. Every getter returns 0 or an empty string, and every setter
 * discards its value. The show, hide, step, step-back, button and external-connection calls have
 * no effect.
 */
namespace App.Progress {
    using System;
    
    
    internal class NullProgress : Autodesk.REX.Framework.IREXProgress, Autodesk.REX.Framework.IREXProgress2 {
        
        public long Buttons {
            get {
                return 0;
            }
            set {
            }
        }
        
        /// <summary>
        /// Reads 0 whatever was assigned, so callers cannot use it to track progress.
        /// </summary>
        public int Position {
            get {
                return 0;
            }
            set {
            }
        }
        
        public int Steps {
            get {
                return 0;
            }
            set {
            }
        }
        
        public string Text {
            get {
                return "";
            }
            set {
            }
        }
        
        public string Header {
            get {
                return "";
            }
            set {
            }
        }
        
        /// <summary>
        /// Holds the combined delegate of all handlers subscribed through ProgressEventHandler.
        /// </summary>
        private Autodesk.REX.Framework.REXProgressEventHandler progressEventHandler;
        
        /// <summary>
        /// Synchronized makes add and remove lock the instance, so two concurrent subscriptions
        /// cannot lose a handler during the read, combine and write of the field.
        /// </summary>
        public event Autodesk.REX.Framework.REXProgressEventHandler ProgressEventHandler {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.progressEventHandler = ((Autodesk.REX.Framework.REXProgressEventHandler)(System.Delegate.Combine(this.progressEventHandler, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.progressEventHandler = ((Autodesk.REX.Framework.REXProgressEventHandler)(System.Delegate.Remove(this.progressEventHandler, value)));
            }
        }

        public void Show(int steps) {
        }

        public void Show(object owner) {
        }

        public void Show(object owner, int steps) {
        }
        
        public void ConnectExternal(object target, object firstArgument, object secondArgument) {
        }
        
        public void SetButtonText(long button, string text) {
        }
        
        public void Hide() {
        }
        
        public void Step() {
        }

        public void Step(string text) {
        }

        public void Step(string text, string header) {
        }

        public void StepBack() {
        }

        public void StepBack(string text) {
        }

        public void StepBack(string text, string header) {
        }
    }
}
