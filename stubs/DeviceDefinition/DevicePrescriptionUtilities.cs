// Stand-in for the Encore device-definition engine (Encore.BL.DeviceDefinition.Parser): prescription helpers driven by the device table.

using Encore.DataContainers.Prescription;

namespace Encore.BL.DeviceDefinition.Parser
{
    /// <summary>
    /// Helpers that adjust a prescription to its device.
    /// </summary>
    public static class DevicePrescriptionUtilities
    {
        /// <summary>
        /// For a legacy bilevel device, adds its ramp-shape setting with its default when the prescription lacks it.
        /// </summary>
        public static void AddLegacyBilevelRampShapeDeviceSettings(DeviceRxData prescription)
        {
            DeviceSettingDefinition rampShape = DeviceDefinitionUtilities.GetLegacyBilevelRampShapeSetting(prescription.Device);
            if (rampShape != null && !prescription.DeviceRxSettings[0].ContainsKey(rampShape.ID))
            {
                prescription.DeviceRxSettings[0].Add(rampShape.ID, new DeviceRxSetting(rampShape.ID, rampShape.ValueType, rampShape.DefaultValue));
            }
        }
    }
}
