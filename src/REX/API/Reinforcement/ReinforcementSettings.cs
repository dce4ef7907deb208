using REX.Common.Robot;

namespace REX.API.Reinforcement
{
    /// <summary>
    /// The reinforcement settings exchanged with the drawing modules: the same fields and the same
    /// Read/Write/Set as <see cref="RobotReinfSettings"/>, under the name the modules' API uses.
    /// </summary>
    public class ReinforcementSettings : RobotReinfSettings
    {
        public ReinforcementSettings()
        {
        }

        /// <summary>
        /// Copies every field the settings carry (through Set), so the lists are separate instances.
        /// </summary>
        public ReinforcementSettings(ReinforcementSettings settings)
        {
            Set(settings);
        }
    }
}
