// Stand-in for the Encore device-definition engine (Encore.BL.DeviceDefinition.Parser): brings a prescription's settings in line with its device definition.

using System.Collections.Generic;

using Encore.DataContainers.Prescription;

namespace Encore.BL.DeviceDefinition.Parser
{
    /// <summary>
    /// Applies a device definition to one settings group of a prescription.
    /// </summary>
    public class DeviceDefinitionBO
    {
        private const string ModeSettingID = "Mode";
        private const string ModeAttributeSettingID = "ModeAttribute";

        private readonly DeviceUIPrescriptionDefinition definition;
        private readonly Dictionary<string, DeviceRxSetting> settings;

        /// <summary>
        /// Works on the settings group at the given index; a read-only parser works on a copy and leaves the prescription untouched.
        /// </summary>
        public DeviceDefinitionBO(DeviceRxData prescription, DeviceUIPrescriptionDefinition definition, int settingsIndex, bool readOnly)
        {
            this.definition = definition;
            settings = readOnly ? new Dictionary<string, DeviceRxSetting>(prescription.DeviceRxSettings[settingsIndex]) : prescription.DeviceRxSettings[settingsIndex];
        }

        /// <summary>
        /// Keeps the settings the definition has, gives each missing one its default (every one if resetToDefaults), and drops the rest.
        /// </summary>
        public void RunPresentationRules(bool resetToDefaults)
        {
            List<DeviceRxSetting> presented = new List<DeviceRxSetting>();
            foreach (DeviceSettingDefinition settingDefinition in definition.Settings)
            {
                DeviceRxSetting setting;
                if (resetToDefaults || !settings.TryGetValue(settingDefinition.ID, out setting))
                {
                    setting = new DeviceRxSetting(settingDefinition.ID, settingDefinition.ValueType, settingDefinition.DefaultValue);
                }

                presented.Add(setting);
            }

            settings.Clear();
            foreach (DeviceRxSetting setting in presented)
            {
                settings.Add(setting.ID, setting);
            }
        }

        /// <summary>
        /// Returns a new prescription holding only the settings, without Mode and ModeAttribute.
        /// </summary>
        public DeviceRxData GetDevicePrescriptionSettingsOnly()
        {
            Dictionary<string, DeviceRxSetting> settingsOnly = new Dictionary<string, DeviceRxSetting>();
            foreach (DeviceRxSetting setting in settings.Values)
            {
                if (setting.ID != ModeSettingID && setting.ID != ModeAttributeSettingID)
                {
                    settingsOnly.Add(setting.ID, new DeviceRxSetting(setting.ID, setting.ValueType, setting.CurrentValue));
                }
            }

            DeviceRxData prescription = new DeviceRxData();
            prescription.DeviceRxSettings.Add(settingsOnly);
            return prescription;
        }
    }
}
