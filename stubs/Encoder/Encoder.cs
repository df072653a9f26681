// Stand-in for the device-format encoder (Encore.BL.Encoder): encodes settings as ID=value lines in the invariant culture.

using System;
using System.Collections.Generic;
using System.Globalization;

using Encore.DataContainers.Prescription;
using Encore.MediaController.Common;

namespace Encore.BL.Encoder
{
    /// <summary>
    /// Encodes a prescription's settings for a medium.
    /// </summary>
    public static class Encoder
    {
        private const string PatientIDSettingID = "PatientID";

        /// <summary>
        /// Encodes the PatientID setting for the PatientID type, every other setting of the first settings group for any other type.
        /// </summary>
        public static Setting EncodeSettings(DeviceRxData prescription, string device, MediaControllerSettingType settingType, MCTransportTypes transportMedia)
        {
            List<string> lines = new List<string>();
            foreach (DeviceRxSetting deviceRxSetting in prescription.DeviceRxSettings[0].Values)
            {
                bool isPatientID = deviceRxSetting.ID == PatientIDSettingID;
                if (isPatientID == (settingType == MediaControllerSettingType.PatientID))
                {
                    lines.Add(deviceRxSetting.ID + "=" + Convert.ToString(deviceRxSetting.CurrentValue, CultureInfo.InvariantCulture));
                }
            }

            return new Setting { SettingType = settingType, Data = string.Join("\n", lines) };
        }
    }
}
