using System;

namespace Encore.DataContainers.Prescription
{
    /// <summary>
    /// One setting of a device prescription.
    /// </summary>
    public class DeviceRxSetting
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceRxSetting"/> class.
        /// </summary>
        public DeviceRxSetting()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceRxSetting"/> class.
        /// </summary>
        /// <param name="id">The setting ID.</param>
        /// <param name="valueType">The type of the value.</param>
        /// <param name="currentValue">The value.</param>
        public DeviceRxSetting(string id, Type valueType, object currentValue)
        {
            ID = id;
            ValueType = valueType;
            CurrentValue = currentValue;
        }

        /// <summary>
        /// Gets or sets the setting ID.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the type of the value.
        /// </summary>
        public Type ValueType { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public object CurrentValue { get; set; }
    }
}
