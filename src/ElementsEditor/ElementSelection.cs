using System.Collections.Generic;
using App.Rebar;
using REX.API.Reinforcement;
using ReinforcementDrawing;

namespace ElementsEditor
{
    /// <summary>
    /// The reinforcement side of the selection: the reinforcement settings the host gives (with
    /// the rebar bar type ids to map), the options the drawing is made with, and the mapping of
    /// the host's rebar bar types to one bar database.
    /// </summary>
    internal class ElementSelection
    {
        private RebarDrawingExtension2 extension;

        /// <summary>
        /// Settings from the host: rebar ids and, after mapping, the database sizes and steels.
        /// </summary>
        private ReinforcementSettings reinforcementSettings = new ReinforcementSettings();

        /// <summary>
        /// Options the drawing is made with (databases, code, formwork only, culture).
        /// </summary>
        private ReinforcementSettings options = new ReinforcementSettings();

        private RebarMapper mapper;

        private string barDatabase = "";

        public ElementSelection(RebarDrawingExtension2 Ext, List<int> rebarIds)
        {
            extension = Ext;
            SetRebarIds(rebarIds);
        }

        public ReinforcementSettings GetOptions()
        {
            return options;
        }

        public ReinforcementSettings GetReinforcementSettings()
        {
            return reinforcementSettings;
        }

        /// <summary>
        /// The host's rebar bar types that the selected elements use; they are what the mapping maps.
        /// </summary>
        public void SetRebarIds(List<int> rebarIds)
        {
            reinforcementSettings.RstBarRebarBarFamilyId = rebarIds;
        }

        /// <summary>
        /// The bar database the rebar bar types are mapped to.
        /// </summary>
        public void SetBarDatabase(string database)
        {
            barDatabase = database;
            if (mapper != null)
                mapper.SetDatabasePath(database);
        }

        /// <summary>
        /// Maps the rebar bar types again to the current bar database.
        /// </summary>
        public void Refresh()
        {
            if (mapper != null)
                mapper.SaveSettings();
        }

        /// <summary>
        /// Takes the user's choices from the mapping control into the settings.
        /// </summary>
        public void ApplyMapping()
        {
            if (mapper != null)
                mapper.ApplyMapping();
        }

        /// <summary>
        /// The mapping control for the host's rebar bar types; null when there is nothing to map.
        /// </summary>
        public System.Windows.Forms.Control GetMappingControl()
        {
            if (mapper == null)
                mapper = new RebarMapper(extension, reinforcementSettings, barDatabase);
            return mapper.GetMapControl();
        }
    }
}
