/*
 * Stores the drawing data of the project settings in the extension's binary save stream and
 * restores it on load. Saving writes a 32-bit length, then the serialized bytes, and loading reads
 * them back in that order. On load the current element name is kept and positioning, position and
 * quantity are reset to fresh defaults. Setting defaults only reloads the environment settings.
 */
namespace App.Persistence {
    using System.Windows.Forms;
    using System.IO;
    using Autodesk.Revit.DB;
    using Autodesk.REX.Framework;
    using RCADDrawingData = REX.Drawing.RCADDrawingData;
    using ProjectStorage;
    
    
    internal class ExtensionDataStore : REX.Common.REXData {
        
        public Autodesk.REX.Framework.REXEnvironment environment;
        
        public ProjectSettings elementSettings;
        
        /// <summary>
        /// The project settings; the same object as elementSettings.
        /// </summary>
        public ProjectSettings Settings {
            get {
                return this.elementSettings;
            }
        }
        
        public ExtensionDataStore(REX.Common.REXExtension Ext) : 
                base(Ext) {
            this.environment = new Autodesk.REX.Framework.REXEnvironment(REX.Common.REXVersion.DedicatedVersionName);
            // Version 1 is the version OnLoad requires before it reads the drawing data.
            this.VersionCurrent = 1;
            this.elementSettings = new ProjectSettings(base.ThisExtension);
        }
        
        protected override void OnSetDefaults(Autodesk.REX.Framework.REXUnitsSystemType unitsSystem) {
            this.environment.LoadSettings();
        }
        
        protected override bool OnSave(ref BinaryWriter writer) {
            MemoryStream stream;
            byte[] buffer;
            stream = new MemoryStream();
            this.elementSettings.DrawingData.Write(ref stream);
            // GetBuffer returns the whole internal array, which can be longer than the data, so
            // only stream.Length bytes are written after the length prefix.
            buffer = stream.GetBuffer();
            writer.Write(((int)(stream.Length)));
            writer.Write(buffer, 0, ((int)(stream.Length)));
            return true;
        }
        
        protected override bool OnLoad(ref BinaryReader reader) {
            string elementName;
            long length;
            byte[] buffer;
            MemoryStream stream;
            RCADDrawingData defaults;
            if ((this.VersionLoaded >= 1)) {
                // The element name is captured before reading and put back afterwards, so the
                // saved name never replaces the current one.
                elementName = this.elementSettings.DrawingData.ElementName;
                length = reader.ReadInt32();
                buffer = new byte[length];
                reader.Read(buffer, 0, ((int)(length)));
                stream = new MemoryStream(buffer);
                this.elementSettings.DrawingData.Read(ref stream);
                // A fresh RCADDrawingData supplies the defaults for user positioning, position and
                // quantity, so the saved values of those three are discarded.
                defaults = new RCADDrawingData();
                this.elementSettings.DrawingData.UserPositioning = defaults.UserPositioning;
                this.elementSettings.DrawingData.ElementName = elementName;
                this.elementSettings.DrawingData.Position = defaults.Position;
                this.elementSettings.DrawingData.ElementQuantity = defaults.ElementQuantity;
            }
            return true;
        }
    }
}
