using System.Collections.Generic;
using System.Linq;

namespace Encore.DataContainers.Prescription
{
    /// <summary>
    /// Data container of a device prescription.
    /// </summary>
    public class DeviceRxData : PrescriptionData
    {
        /// <summary>
        /// Gets or sets the device name.
        /// </summary>
        public string Device { get; set; }

        /// <summary>
        /// Gets or sets the circuit type.
        /// </summary>
        public string CircuitType { get; set; }

        /// <summary>
        /// Gets or sets the device equipment.
        /// </summary>
        public EquipmentData Equipment { get; set; } = new EquipmentData();

        /// <summary>
        /// Gets or sets the settings, by setting ID.
        /// </summary>
        public List<Dictionary<string, DeviceRxSetting>> DeviceRxSettings { get; set; } = new List<Dictionary<string, DeviceRxSetting>>();

        /// <summary>
        /// Gets or sets how the prescription was delivered.
        /// </summary>
        public PrescriptionTypes PrescriptionType { get; set; }

        /// <summary>
        /// Gets or sets whether the prescription is erased from the media after delivery.
        /// </summary>
        public bool EraseAfterDelivery { get; set; }

        /// <summary>
        /// Gets or sets the checksum of the settings.
        /// </summary>
        public int CheckSum { get; set; }

        /// <summary>
        /// Gets or sets whether the prescription was valid when saved.
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets how the device is supported.
        /// </summary>
        public DeviceSupportType CurrentSupportType { get; set; }

        /// <summary>
        /// Creates a copy with its own equipment and settings.
        /// </summary>
        /// <returns>The copy.</returns>
        public DeviceRxData Clone()
        {
            // MemberwiseClone copies every field shallowly, so Reminder and any reference not
            // replaced below stay shared with the original.
            DeviceRxData copy = (DeviceRxData)MemberwiseClone();
            // Only these three fields are carried over, so a field added to EquipmentData must be
            // copied here too. A null Equipment throws here.
            copy.Equipment = new EquipmentData { EquipmentType = Equipment.EquipmentType, Description = Equipment.Description, SerialNumber = Equipment.SerialNumber };
            // Each dictionary is rebuilt with the same keys, and each setting is rebuilt from its
            // ID, ValueType and CurrentValue only. An empty list gives an empty list.
            copy.DeviceRxSettings = DeviceRxSettings.Select(settings => settings.ToDictionary(s => s.Key, s => new DeviceRxSetting(s.Value.ID, s.Value.ValueType, s.Value.CurrentValue))).ToList();
            return copy;
        }
    }
}
