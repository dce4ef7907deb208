// Stand-in for the extension engine's data and results blocks that the engine saves and loads with a version number.
using System.IO;
using Autodesk.REX.Framework;

namespace REX.Common
{
    public class REXData : REXExtensionObject
    {
        /// <summary>
        /// The version this code writes.
        /// </summary>
        public int VersionCurrent;

        /// <summary>
        /// The version of the block being loaded.
        /// </summary>
        public int VersionLoaded;

        public REXData(REXExtension Ext) : base(Ext)
        {
        }

        protected virtual void OnSetDefaults(REXUnitsSystemType unitsSystem)
        {
        }

        protected virtual bool OnSave(ref BinaryWriter writer)
        {
            return true;
        }

        protected virtual bool OnLoad(ref BinaryReader reader)
        {
            return true;
        }

        internal void SetDefaults(REXUnitsSystemType unitsSystem)
        {
            OnSetDefaults(unitsSystem);
        }

        internal bool Save(BinaryWriter writer)
        {
            return OnSave(ref writer);
        }

        internal bool Load(int version, BinaryReader reader)
        {
            VersionLoaded = version;
            return OnLoad(ref reader);
        }
    }

    public class REXResults : REXData
    {
        public REXResults(REXExtension Ext) : base(Ext)
        {
        }
    }
}
