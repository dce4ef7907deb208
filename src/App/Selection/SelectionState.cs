using Autodesk.REX.Framework;
using Rebar.Elements;
namespace App.Selection {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Forms;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Document = Autodesk.Revit.DB.Document;
    
    
    /// <summary>
    /// Holds one selection group plus its per-run state (flags, file name and path, REX
    /// application, automation and drawing handles) for the drawing add-in.
    /// </summary>
    [DefaultMemberAttribute("Item")]
    internal class SelectionState {
        
        public System.Collections.Generic.List<GroupEntry> SelectedItems;
        
        private string title;

        private string author;

        private string description;
        
        private System.Object tag;

        private bool isLocked;
        
        private bool isReady;
        
        private bool isComplete;
        
        private bool isActive;
        
        private REX.Selection.REXSelectionGroupData selectionGroup;
        
        private string fileName;
        
        private string filePath;
        
        private Autodesk.REX.Framework.REXApplicationInstance application;
        
        private REX.API.IAutomation automation;

        private REX.API.IDraw drawing;
        
        /// <summary>
        /// A new state starts active and unlocked; ready and complete stay false until set, so
        /// IsReadyToProcess is false at first.
        /// </summary>
        public SelectionState() {
            this.SetIsActive(true);
            this.SetIsLocked(false);
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public string GetTitle() {
            return this.title;
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public void SetTitle(string value) {
            this.title = value;
        }

        /// <summary>
        /// The module's description when one is known, otherwise its title.
        /// </summary>
        public string GetDisplayName() {
            if (string.IsNullOrEmpty(this.author)) {
                return this.title;
            }
            return this.author;
        }

        [System.Runtime.CompilerServices.SpecialName()]
        public string GetAuthor() {
            return this.author;
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public void SetAuthor(string value) {
            this.author = value;
        }

        [System.Runtime.CompilerServices.SpecialName()]
        public string GetDescription() {
            return this.description;
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public void SetDescription(string value) {
            this.description = value;
        }

        [System.Runtime.CompilerServices.SpecialName()]
        public System.Object GetTag() {
            return this.tag;
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public void SetTag(System.Object value) {
            this.tag = value;
        }

        [System.Runtime.CompilerServices.SpecialName()]
        public bool GetIsLocked() {
            return this.isLocked;
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public void SetIsLocked(bool value) {
            this.isLocked = value;
        }
        
        /// <summary>
        /// Assumes a selection group has been set; with none, the group is null and reading Module
        /// throws.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        public bool HasMultiselection() {
            REX.Selection.REXSelectionGroupData group;
            group = this.GetSelectionGroup();
            return group.Module.Multiselection;
        }
        
        /// <summary>
        /// Same precondition as HasMultiselection: needs a non-null selection group.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        public bool HasReinforcement() {
            REX.Selection.REXSelectionGroupData group;
            group = this.GetSelectionGroup();
            return group.Elements.ReinforcementExist;
        }

        [System.Runtime.CompilerServices.SpecialName()]
        public bool GetIsReady() {
            return this.isReady;
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public void SetIsReady(bool value) {
            this.isReady = value;
        }

        [System.Runtime.CompilerServices.SpecialName()]
        public bool GetIsComplete() {
            return this.isComplete;
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public void SetIsComplete(bool value) {
            this.isComplete = value;
        }

        [System.Runtime.CompilerServices.SpecialName()]
        public bool GetIsActive() {
            return this.isActive;
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public void SetIsActive(bool value) {
            this.isActive = value;
        }

        [System.Runtime.CompilerServices.SpecialName()]
        public REX.Selection.REXSelectionGroupData GetSelectionGroup() {
            return this.selectionGroup;
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public void SetSelectionGroup(REX.Selection.REXSelectionGroupData value) {
            this.selectionGroup = value;
        }

        /// <summary>
        /// Creates the element's ReinforcementContext on first access and reuses it after, so later
        /// calls for the same index return the same object. Returns null when the element at that
        /// index is null.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        public RebarSelection.ReinforcementContext GetElementTag(int index) {
            REX.Selection.REXSelectionGroupData group;
            REX.Selection.REXSelectionElement element;
            group = this.GetSelectionGroup();
            // The index is boxed to object because the Elements indexer takes an object key.
            element = group.Elements[((object)(index))];
            if ((element == null)) {
                return null;
            }
            if ((element.Tag == null)) {
                this.AttachContext(element);
            }
            return (element.Tag as RebarSelection.ReinforcementContext);
        }
        
        /// <summary>
        /// Returns 0 instead of throwing when no group or no element list is set, unlike the other
        /// group accessors.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        public int GetElementCount() {
            if (((false == (this.GetSelectionGroup() == null)) && (false == (this.GetSelectionGroup().Elements == null)))) {
                return this.GetSelectionGroup().Elements.Count;
            }
            return 0;
        }
        
        /// <summary>
        /// Links the new context, with its own reinforcement settings, back to both its element and
        /// this state. An existing Tag is never replaced.
        /// </summary>
        private void AttachContext(REX.Selection.REXSelectionElement element) {
            RebarSelection.ReinforcementContext context;
            if ((element.Tag == null)) {
                context = new RebarSelection.ReinforcementContext();
                context.SelectedElement = element;
                context.ElementSource = this;
                context.ReinforcementOptions = new REX.API.Reinforcement.ReinforcementSettings();
                element.Tag = context;
            }
        }

        /// <summary>
        /// All three flags must be true; clearing any one of them blocks processing.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        public bool IsReadyToProcess() {
            return ((this.GetIsReady() && this.GetIsActive()) 
                        && this.GetIsComplete());
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public string GetFileName() {
            return this.fileName;
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public void SetFileName(string value) {
            this.fileName = value;
        }

        [System.Runtime.CompilerServices.SpecialName()]
        public string GetFilePath() {
            return this.filePath;
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public void SetFilePath(string value) {
            this.filePath = value;
        }

        [System.Runtime.CompilerServices.SpecialName()]
        public Autodesk.REX.Framework.REXApplicationInstance GetApplication() {
            return this.application;
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public void SetApplication(Autodesk.REX.Framework.REXApplicationInstance value) {
            this.application = value;
        }

        [System.Runtime.CompilerServices.SpecialName()]
        public REX.API.IAutomation GetAutomation() {
            return this.automation;
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public void SetAutomation(REX.API.IAutomation value) {
            this.automation = value;
        }

        [System.Runtime.CompilerServices.SpecialName()]
        public REX.API.IDraw GetDrawing() {
            return this.drawing;
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        public void SetDrawing(REX.API.IDraw value) {
            this.drawing = value;
        }
        
        static SelectionState() {
        }
    }
}
