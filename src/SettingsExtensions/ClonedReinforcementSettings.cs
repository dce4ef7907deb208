/*
 * Derives from ReinforcementSettings and adds an empty constructor and one that forwards existing
 * settings to the base.
 */
using REX.API.Reinforcement;

namespace SettingsExtensions
{
	internal class ClonedReinforcementSettings : ReinforcementSettings
	{
		public ClonedReinforcementSettings()
		{
		}

		public ClonedReinforcementSettings(ReinforcementSettings settings)
			: base(settings)
		{
		}
	}
}
