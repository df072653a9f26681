// Stand-in for the Encore device-definition engine (Encore.BL.DeviceDefinition.Parser): one setting a device defines, with its default.

using System;

namespace Encore.BL.DeviceDefinition.Parser
{
    /// <summary>
    /// One setting of a device definition: its ID, value type and default value.
    /// </summary>
    public class DeviceSettingDefinition
    {
        /// <summary>
        /// Creates a setting definition.
        /// </summary>
        public DeviceSettingDefinition(string id, Type valueType, object defaultValue)
        {
            ID = id;
            ValueType = valueType;
            DefaultValue = defaultValue;
        }

        /// <summary>
        /// The setting's ID.
        /// </summary>
        public string ID { get; }

        /// <summary>
        /// The type of the setting's value.
        /// </summary>
        public Type ValueType { get; }

        /// <summary>
        /// The value a prescription gets when it lacks the setting.
        /// </summary>
        public object DefaultValue { get; }
    }
}
