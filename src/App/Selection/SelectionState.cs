/*
 * Holds the state of one selection entry: descriptive text, lock and progress flags, version, file
 * path, application and automation handles, and a selection group. Each element in the group gets
 * a reinforcement context on first access. Element access and the multiselection and reinforcement
 * queries read from the group set by SetSelectionGroup. Processing is possible only when the
 * ready, active and complete flags are all true.
 */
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
    
    
    [DefaultMemberAttribute("Item")]
    internal class SelectionState {
        
        public System.Collections.Generic.List<GroupEntry> SelectedItems;
        
        private string title;

        private string moduleDescription;

        private string description;
        
        private System.Object tag;

        private bool isLocked;
        
        /// <summary>
        /// False until SetIsReady(true); isComplete likewise starts false.
        /// </summary>
        private bool isReady;
        
        private bool isComplete;
        
        private bool isActive;
        
        private REX.Selection.REXSelectionGroupData selectionGroup;
        
        private string requiredVersion;
        
        private string filePath;
        
        private Autodesk.REX.Framework.REXApplicationInstance application;
        
        private REX.API.IAutomation automation;

        private REX.API.IDraw drawing;
        
        /// <summary>
        /// Goes through the setters, so a new state is active and unlocked but neither ready nor
        /// complete, and IsReadyToProcess stays false until both of those are set.
        /// </summary>
        public SelectionState() {
            this.SetIsActive(true);
            this.SetIsLocked(false);
        }
        
        public string GetTitle() {
            return this.title;
        }
        
        public void SetTitle(string value) {
            this.title = value;
        }

        /// <summary>
        /// The module's description when one is known, otherwise its title.
        /// </summary>
        public string GetDisplayName() {
            if (string.IsNullOrEmpty(this.moduleDescription)) {
                return this.title;
            }
            return this.moduleDescription;
        }

        public string GetModuleDescription() {
            return this.moduleDescription;
        }
        
        public void SetModuleDescription(string value) {
            this.moduleDescription = value;
        }

        public string GetDescription() {
            return this.description;
        }
        
        public void SetDescription(string value) {
            this.description = value;
        }

        public System.Object GetTag() {
            return this.tag;
        }
        
        public void SetTag(System.Object value) {
            this.tag = value;
        }

        public bool GetIsLocked() {
            return this.isLocked;
        }
        
        public void SetIsLocked(bool value) {
            this.isLocked = value;
        }
        
        /// <summary>
        /// Requires a selection group to have been set; it reads the flag from the group's module.
        /// </summary>
        public bool HasMultiselection() {
            return this.GetSelectionGroup().Module.Multiselection;
        }
        
        public bool HasReinforcement() {
            return this.GetSelectionGroup().Elements.ReinforcementExist;
        }

        public bool GetIsReady() {
            return this.isReady;
        }
        
        public void SetIsReady(bool value) {
            this.isReady = value;
        }

        public bool GetIsComplete() {
            return this.isComplete;
        }
        
        public void SetIsComplete(bool value) {
            this.isComplete = value;
        }

        public bool GetIsActive() {
            return this.isActive;
        }
        
        public void SetIsActive(bool value) {
            this.isActive = value;
        }

        public REX.Selection.REXSelectionGroupData GetSelectionGroup() {
            return this.selectionGroup;
        }
        
        public void SetSelectionGroup(REX.Selection.REXSelectionGroupData value) {
            this.selectionGroup = value;
        }

        /// <summary>
        /// The first call for an index creates a context and stores it in the element's Tag, and
        /// later calls return that same object. Returns null when the group has no element at the
        /// index, or when Tag holds something other than a ReinforcementContext.
        /// </summary>
        public RebarSelection.ReinforcementContext GetElementTag(int index) {
            REX.Selection.REXSelectionGroupData group;
            REX.Selection.REXSelectionElement element;
            group = this.GetSelectionGroup();
            element = group.Elements[((object)(index))];
            if ((element == null)) {
                return null;
            }
            if ((element.Tag == null)) {
                this.AttachContext(element);
            }
            return (element.Tag as RebarSelection.ReinforcementContext);
        }
        
        public int GetElementCount() {
            // Returns 0 when no group or element collection is present, instead of failing.
            if (this.GetSelectionGroup() != null && this.GetSelectionGroup().Elements != null) {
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
        /// All three flags must be true. Example: a ready and complete state that has been set
        /// inactive returns false.
        /// </summary>
        public bool IsReadyToProcess() {
            return ((this.GetIsReady() && this.GetIsActive()) 
                        && this.GetIsComplete());
        }
        
        public string GetRequiredVersion() {
            return this.requiredVersion;
        }
        
        public void SetRequiredVersion(string value) {
            this.requiredVersion = value;
        }

        public string GetFilePath() {
            return this.filePath;
        }
        
        public void SetFilePath(string value) {
            this.filePath = value;
        }

        public Autodesk.REX.Framework.REXApplicationInstance GetApplication() {
            return this.application;
        }
        
        public void SetApplication(Autodesk.REX.Framework.REXApplicationInstance value) {
            this.application = value;
        }

        public REX.API.IAutomation GetAutomation() {
            return this.automation;
        }
        
        public void SetAutomation(REX.API.IAutomation value) {
            this.automation = value;
        }

        public REX.API.IDraw GetDrawing() {
            return this.drawing;
        }
        
        public void SetDrawing(REX.API.IDraw value) {
            this.drawing = value;
        }
    }
}
