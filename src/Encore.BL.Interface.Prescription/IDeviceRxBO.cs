using System;
using System.Collections.Generic;
using Encore.DataContainers.Prescription;
using Encore.BL.Infrastructure;
using Encore.MediaController.Common;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.Interface.Prescription
{
    /// <summary>
    /// Business object of a device prescription.
    /// </summary>
    public abstract class IDeviceRxBO : BusinessObject<DeviceRxData>
    {
        /// <summary>
        /// Marks the prescription as delivered outside Encore.
        /// </summary>
        public abstract void SendRxOutsideEncore();

        /// <summary>
        /// Determines whether the stored checksum no longer matches the settings.
        /// </summary>
        public abstract bool CheckIfCorrupted();

        /// <summary>
        /// Loads a prescription by interaction.
        /// </summary>
        public abstract void LoadByInteractionID(int interactionID);

        /// <summary>
        /// Loads a prescription by interaction GUID.
        /// </summary>
        public abstract void LoadByInteractionGuid(Guid interactionGuid);

        /// <summary>
        /// Loads a prescription by prescription ID.
        /// </summary>
        public abstract void LoadByPrescriptionID(int prescriptionID);

        /// <summary>
        /// Loads the patient's latest prescription.
        /// </summary>
        public abstract void LoadByPatientID(int patientID);

        /// <summary>
        /// Saves the prescription under the logged-in user's name.
        /// </summary>
        public abstract ValidationResults Save(out bool modemShouldBeReset, out bool clearTherapyDataWarning);

        /// <summary>
        /// Saves the prescription under the user's name.
        /// </summary>
        public abstract ValidationResults Save(string username, out bool modemShouldBeReset, out bool clearTherapyDataWarning);

        /// <summary>
        /// Saves an imported prescription.
        /// </summary>
        public abstract ValidationResults Save(string username, int prescribedByID);

        /// <summary>
        /// Determines whether the serial number is valid for the device.
        /// </summary>
        public abstract bool IsSerialNumberValid();

        /// <summary>
        /// Sends the prescription to the media.
        /// </summary>
        public abstract MediaControllerStatus SendToMedia(MediaDescriptor mediaDescriptor, bool keepPrescriptionOnMediaAfterDelivery);

        /// <summary>
        /// Gets the settings encoded for the media.
        /// </summary>
        public abstract List<Setting> GetEncodedSettings(bool keepPrescriptionOnMediaAfterDelivery, MCTransportTypes transportMedia);

        /// <summary>
        /// Gets the media the device can receive a prescription on.
        /// </summary>
        public abstract IList<MCTransportTypes> GetValidTransportMedia(string device);

        /// <summary>
        /// Records a delivery of the prescription.
        /// </summary>
        public abstract void InsertPrescriptionHistory();

        /// <summary>
        /// Takes the modem out of the prescription.
        /// </summary>
        public abstract void ProcessDecomissionedModem();

        /// <summary>
        /// Calculates the checksum of the settings.
        /// </summary>
        public abstract int CalculateChecksum();
    }
}
