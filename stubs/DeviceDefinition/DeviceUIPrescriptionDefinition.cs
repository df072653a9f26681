// Stand-in for the Encore device-definition engine (Encore.BL.DeviceDefinition.Parser): the settings a device's prescription has.

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Encore.BL.DeviceDefinition.Parser
{
    /// <summary>
    /// The prescription definition of a device: its settings with their defaults.
    /// </summary>
    public class DeviceUIPrescriptionDefinition
    {
        /// <summary>
        /// Creates a definition holding the given settings.
        /// </summary>
        public DeviceUIPrescriptionDefinition(IList<DeviceSettingDefinition> settings)
        {
            Settings = new ReadOnlyCollection<DeviceSettingDefinition>(settings);
        }

        /// <summary>
        /// The device's settings, in order.
        /// </summary>
        public IList<DeviceSettingDefinition> Settings { get; }
    }
}
