// Stand-in for the Encore device-definition engine (Encore.BL.DeviceDefinition.Parser): one device of the table in DeviceDefinitionUtilities.

using System.Collections.Generic;

using Encore.MediaController.Common;

namespace Encore.BL.DeviceDefinition.Parser
{
    /// <summary>
    /// What the device table knows about one device.
    /// </summary>
    internal class DeviceTableEntry
    {
        public string SerialNumberType { get; set; }

        public IList<MCTransportTypes> TransportTypes { get; set; }

        public IList<MediaControllerSettingType> ConfigurationParameters { get; set; }

        public IDictionary<MCTransportTypes, KeyValuePair<string, string>> Encodings { get; set; }

        public DeviceSettingDefinition LegacyBilevelRampShapeSetting { get; set; }

        public DeviceUIPrescriptionDefinition Definition { get; set; }
    }
}
