// Stand-in for the Encore device-definition engine (Encore.BL.DeviceDefinition.Parser), which would outgrow all its callers: a table in code of three devices.

using System;
using System.Collections.Generic;
using System.Linq;

using Encore.MediaController.Common;

namespace Encore.BL.DeviceDefinition.Parser
{
    /// <summary>
    /// Answers questions about a device from the device table.
    /// </summary>
    public static class DeviceDefinitionUtilities
    {
        private static readonly Dictionary<string, string> SerialNumberPatterns = new Dictionary<string, string>
        {
            { "PSeries", @"^P\d{10}$" },
            { "MSeries", @"^M\d{9}$" }
        };

        private static readonly Dictionary<string, DeviceTableEntry> Devices = new Dictionary<string, DeviceTableEntry>
        {
            {
                "REMstarPro60Series",
                new DeviceTableEntry
                {
                    SerialNumberType = "PSeries",
                    TransportTypes = new[] { MCTransportTypes.SDCard, MCTransportTypes.Modem },
                    ConfigurationParameters = new[] { MediaControllerSettingType.Patient, MediaControllerSettingType.MaskReminder },
                    Encodings = new Dictionary<MCTransportTypes, KeyValuePair<string, string>>
                    {
                        { MCTransportTypes.SDCard, new KeyValuePair<string, string>("2", "HT") }
                    },
                    Definition = new DeviceUIPrescriptionDefinition(new[]
                    {
                        new DeviceSettingDefinition("Mode", typeof(string), "CPAP"),
                        new DeviceSettingDefinition("ModeAttribute", typeof(string), "CPAP"),
                        new DeviceSettingDefinition("CPAP", typeof(decimal), 10.0m),
                        new DeviceSettingDefinition("HumidifierSetting", typeof(int), 3)
                    })
                }
            },
            {
                "BiPAPAutoMSeries",
                new DeviceTableEntry
                {
                    SerialNumberType = "MSeries",
                    TransportTypes = new[] { MCTransportTypes.SmartCard },
                    ConfigurationParameters = new[] { MediaControllerSettingType.Patient, MediaControllerSettingType.PatientAlarms },
                    Encodings = new Dictionary<MCTransportTypes, KeyValuePair<string, string>>
                    {
                        { MCTransportTypes.SmartCard, new KeyValuePair<string, string>("1", "1") }
                    },
                    LegacyBilevelRampShapeSetting = new DeviceSettingDefinition("RampShape", typeof(int), 0),
                    Definition = new DeviceUIPrescriptionDefinition(new[]
                    {
                        new DeviceSettingDefinition("Mode", typeof(string), "BilevelTrial"),
                        new DeviceSettingDefinition("ModeAttribute", typeof(string), "BilevelTrial"),
                        new DeviceSettingDefinition("EPAP", typeof(decimal), 5.0m),
                        new DeviceSettingDefinition("IPAP", typeof(decimal), 10.0m)
                    })
                }
            },
            {
                "REMstarAutoPR",
                new DeviceTableEntry
                {
                    SerialNumberType = "PSeries",
                    TransportTypes = new[] { MCTransportTypes.SDCard, MCTransportTypes.Modem, MCTransportTypes.Direct },
                    ConfigurationParameters = new[] { MediaControllerSettingType.Patient, MediaControllerSettingType.InstantMessage },
                    Encodings = new Dictionary<MCTransportTypes, KeyValuePair<string, string>>
                    {
                        { MCTransportTypes.SDCard, new KeyValuePair<string, string>("2", "5") }
                    },
                    Definition = new DeviceUIPrescriptionDefinition(new[]
                    {
                        new DeviceSettingDefinition("Mode", typeof(string), "AutoCPAP"),
                        new DeviceSettingDefinition("ModeAttribute", typeof(string), "AutoCPAP"),
                        new DeviceSettingDefinition("MinPressure", typeof(decimal), 4.0m),
                        new DeviceSettingDefinition("MaxPressure", typeof(decimal), 20.0m)
                    })
                }
            }
        };

        /// <summary>
        /// Gets the serial-number type of a device, or null for an unknown device.
        /// </summary>
        public static string GetSerialNumberType(string device)
        {
            DeviceTableEntry entry = Find(device);
            return entry == null ? null : entry.SerialNumberType;
        }

        /// <summary>
        /// Gets the names of the MediaControllerSettingType values the device supports.
        /// </summary>
        public static IList<string> GetSupportedConfigurationParameters(string device, string circuitType, string mode, string modeAttribute)
        {
            DeviceTableEntry entry = Find(device);
            return entry == null ? new List<string>() : entry.ConfigurationParameters.Select(p => p.ToString()).ToList();
        }

        /// <summary>
        /// Gets the names of the transport media the device supports.
        /// </summary>
        public static List<string> GetSupportedTransportTypes(string device)
        {
            DeviceTableEntry entry = Find(device);
            return entry == null ? new List<string>() : entry.TransportTypes.Select(t => t.ToString()).ToList();
        }

        /// <summary>
        /// Gets the device's encodings: medium name to (encoding version, value).
        /// </summary>
        public static Dictionary<string, KeyValuePair<string, string>> GetSupportedEncodings(string device, string circuitType, string mode, string modeAttribute)
        {
            DeviceTableEntry entry = Find(device);
            return entry == null ? new Dictionary<string, KeyValuePair<string, string>>() : entry.Encodings.ToDictionary(e => e.Key.ToString(), e => e.Value);
        }

        /// <summary>
        /// Gets the device's prescription definition for a parser of the given type, or null for an unknown device.
        /// </summary>
        public static DeviceUIPrescriptionDefinition GetDeviceDefinition(Type parserType, string device, string circuitType, string mode, string modeAttribute)
        {
            DeviceTableEntry entry = Find(device);
            return entry == null ? null : entry.Definition;
        }

        internal static string GetSerialNumberPattern(string serialNumberType)
        {
            string pattern;
            return serialNumberType != null && SerialNumberPatterns.TryGetValue(serialNumberType, out pattern) ? pattern : null;
        }

        internal static DeviceSettingDefinition GetLegacyBilevelRampShapeSetting(string device)
        {
            DeviceTableEntry entry = Find(device);
            return entry == null ? null : entry.LegacyBilevelRampShapeSetting;
        }

        private static DeviceTableEntry Find(string device)
        {
            DeviceTableEntry entry;
            return device != null && Devices.TryGetValue(device, out entry) ? entry : null;
        }
    }
}
