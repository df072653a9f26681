using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;

using Microsoft.Practices.EnterpriseLibrary.Validation;

using Encore.DataContainers;
using Encore.DataContainers.People;
using Encore.DataContainers.Prescription;
using Encore.DI;

using Encore.BL;
using Encore.BL.Interface;
using Encore.BL.Interface.Prescription;
using Encore.BL.DeviceDefinition.Parser;
using Encore.BL.Encoder;
using Encore.BL.Security;

using Encore.DAL.Interface;
using Encore.DAL.Interface.Prescription;
using Encore.DAL.Interface.PatientTherapyData;
using Encore.DAL.Publisher;
using Encore.DAL.Publisher.Events;

using Encore.Logger;
using Encore.Utilities;
using Encore.Exception;

using Encore.SqlServer.Contract;

using Obtedex.HL7.HL7Encore.DAL.Interface;
using Obtedex.HL7.HL7Encore.DataContainers;

using Encore.MediaController;
using Encore.MediaController.Common;
using Encore.DataContainers.Security;
using Encore.DataContainers.Communications;
using Encore.BL.Interface.Notification;
using Encore.BL.TherapyData.Properties;
using System.Reflection;
using Encore.BL.Validation.Interface;
using Encore.BL.Infrastructure;

namespace Encore.BL.TherapyData
{
    public class DeviceRxBO : IDeviceRxBO
    {
        #region Constants

        private const string SETTINGS_ATTRIBUTE_PATIENTID = "PatientID";
        private const string SETTINGS_ATTRIBUTE_ERASE_RX = "OneTimeUse";
        private const string SETTINGS_ATTRIBUTE_TIMEZONE_OFFSET = "TimeZoneOffset";
        private const string SETTINGS_ATTRIBUTE_HUMIDIFIER_ENABLED = "HumidifierEnabled";
        private const string SETTINGS_ATTRIBUTE_DEVICE_SERIAL_NUMBER = "DeviceSerialNumber";
        private const string SETTINGS_ATTRIBUTE_MODEM_ENABLED = "UseModem";
        private const string SETTINGS_ATTRIBUTE_ENCOREID = "EncoreID";
        private const string SETTINGS_ATTRIBUTE_MASK_REMINDER_TEXT = "MaskReminderText";
        private const string SETTINGS_ATTRIBUTE_BILEVEL_TRIAL_DURATION = "BiLevelTrialDuration";

        private const int MAX_BILEVEL_TRIAL_DURATION = 30;
        private const int MODEM_DEACTIVATION_DEFAULT_DAYS = 120;
        private const bool MODEM_DEACTIVATION_DEFAULT_CMS_COMPLIANCE = false;

        #endregion
        #region Fields

        private IDeviceRxDataAccess _dataAccess;
        private IPatientDataAccess _patientDataAccess;
        private IUserDataAccess _userDataAccess;
        private IOfficeDataAccess _officeDataAccess;
        private IHL7DataAccess _hl7DataAccess;

        /// <summary>
        /// Lookup uses the default case-sensitive comparer, so names must match Data.Device
        /// exactly, for example "REMStarPro60SeriesDE" with capital S.
        /// </summary>
        private readonly HashSet<string> devicesThatNeedHeatedTubeMigration;

        #endregion

        #region Properties

        private IEventPublisher EventPublisher { get; set; } 
       
        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor that uses a framework event publisher 
        /// </summary>
        public DeviceRxBO()
            : base()
        {
            this.EventPublisher = new FrameworkEventPublisher();
            // The same device list is filled in both constructors; a device added to one must be
            // added to the other.
            this.devicesThatNeedHeatedTubeMigration = new HashSet<string>();
            this.devicesThatNeedHeatedTubeMigration.Add("BiPAPAuto60Series");
            this.devicesThatNeedHeatedTubeMigration.Add("BiPAPPro60Series");
            this.devicesThatNeedHeatedTubeMigration.Add("Phonix60Series");
            this.devicesThatNeedHeatedTubeMigration.Add("REMstarAuto60SeriesFRDE");
            this.devicesThatNeedHeatedTubeMigration.Add("REMstarAutoHTPhase1");
            this.devicesThatNeedHeatedTubeMigration.Add("REMstarAutoHTPhase1FR");
            this.devicesThatNeedHeatedTubeMigration.Add("REMstarPlus60Series");
            this.devicesThatNeedHeatedTubeMigration.Add("REMstarPro60Series");
            this.devicesThatNeedHeatedTubeMigration.Add("REMStarPro60SeriesDE");
            this.devicesThatNeedHeatedTubeMigration.Add("REMstarPro60SeriesFR");
            this.devicesThatNeedHeatedTubeMigration.Add("REMstarPro60SeriesInternational");
            this.devicesThatNeedHeatedTubeMigration.Add("REMstarSE2012");
            this.devicesThatNeedHeatedTubeMigration.Add("Somnia60Series");
        }

        /// <summary>
        /// Constructor accepting event publisher argument
        /// </summary>
        /// <param name="eventPublisher"></param>
        public DeviceRxBO(IEventPublisher eventPublisher)
            : base()
        {
            this.EventPublisher = eventPublisher;
            this.devicesThatNeedHeatedTubeMigration = new HashSet<string>();
            this.devicesThatNeedHeatedTubeMigration.Add("BiPAPAuto60Series");
            this.devicesThatNeedHeatedTubeMigration.Add("BiPAPPro60Series");
            this.devicesThatNeedHeatedTubeMigration.Add("Phonix60Series");
            this.devicesThatNeedHeatedTubeMigration.Add("REMstarAuto60SeriesFRDE");
            this.devicesThatNeedHeatedTubeMigration.Add("REMstarAutoHTPhase1");
            this.devicesThatNeedHeatedTubeMigration.Add("REMstarAutoHTPhase1FR");
            this.devicesThatNeedHeatedTubeMigration.Add("REMstarPlus60Series");
            this.devicesThatNeedHeatedTubeMigration.Add("REMstarPro60Series");
            this.devicesThatNeedHeatedTubeMigration.Add("REMStarPro60SeriesDE");
            this.devicesThatNeedHeatedTubeMigration.Add("REMstarPro60SeriesFR");
            this.devicesThatNeedHeatedTubeMigration.Add("REMstarPro60SeriesInternational");
            this.devicesThatNeedHeatedTubeMigration.Add("REMstarSE2012");
            this.devicesThatNeedHeatedTubeMigration.Add("Somnia60Series");            
        }

        #endregion

        #region Public Methods

        private void OnRxDelivered()
        {
            // Delivery events are published only when the publisher is enabled, and only for
            // Direct and SDCard prescriptions.
            if (this.EventPublisher.Configuration.IsEnabled)
            {
                PrescriptionTypes prescriptionType = this.Data.PrescriptionType;

                if(prescriptionType == PrescriptionTypes.Direct ||
                   prescriptionType == PrescriptionTypes.SDCard)
                {
                    Guid patientGuid = _patientDataAccess.GetPatientGUIDByID(this.Data.PatientID);
                    this.EventPublisher.Publish(new DevicePrescriptionDeliveredEvent(patientGuid, this.Data.InteractionGUID, DateTime.UtcNow));
                }
            }
        }

        private void OnDeliverRxOutsideEncore()
        {
            // Unlike OnRxDelivered, this publishes without checking Configuration.IsEnabled.
            if (this.Data.PrescriptionType == PrescriptionTypes.OutsideEncore)
            {
                Guid patientGuid = _patientDataAccess.GetPatientGUIDByID(this.Data.PatientID);
                this.EventPublisher.Publish(new RxPCMSyncRequest(patientGuid, this.Data.InteractionGUID));
            }
        }

        // Inserts a device changed event that is picked up by the background synchronization service to send therapy setting changed notifications to PCM
        private void OnDevicePrescriptionChanged()
        {
            Guid patientGuid = _patientDataAccess.GetPatientGUIDByID(this.Data.PatientID);
            this.EventPublisher.Publish(new PatientPrescriptionChangedEvent(patientGuid, this.Data.InteractionGUID, this.Data.InteractionTime));
        }

        /// <summary>
        /// Overridden: Marks current prescription with OutsideEncore flag and
        /// Inserts prescription history.
        /// Therapy Summery values must not be updated on OutsideEncore prescription is created
        /// </summary>
        public override void SendRxOutsideEncore()
        {
            // The type is set before the history insert, so the history row is recorded as
            // OutsideEncore. Summary values are not updated on this path.
            this.Data.PrescriptionType = PrescriptionTypes.OutsideEncore;
            InsertPrescriptionHistory();
            OnDeliverRxOutsideEncore();
        }

        /// <summary>
        /// Overridden: Method calls ValidateLoadedPrescriptionChecksum which accounts for Prescription is corrupted set to true
        /// If ValidateLoadedPrescriptionChecksum is true then Prescription is corrupted is set to false.
        /// </summary>
        /// <returns>True if loaded RX is corrupted. False otherwise.</returns>
        public override bool CheckIfCorrupted()
        {
            return !ValidateLoadedPrescriptionChecksum();
        }

        /// <summary>
        /// Overridden: Loads the settings by Interaction ID
        /// </summary>
        /// <param name="interactionID">The interaction ID</param>
        public override void LoadByInteractionID(int interactionID)
        {
            this.Data = _dataAccess.LoadByInteractionID(interactionID);
        }

        /// <summary>
        /// Overridden: Loads the settings by Interaction GUID
        /// </summary>
        /// <param name="interactionGuid">The Interaction GUID</param>
        public override void LoadByInteractionGuid(Guid interactionGuid)
        {
            this.Data = _dataAccess.LoadByInteractionGuid(interactionGuid);
        }

        /// <summary>
        /// Overridden: Loads the settings by Prescription ID
        /// </summary>
        /// <param name="prescriptionID">The Prescription ID</param>
        public override void LoadByPrescriptionID(int prescriptionID)
        {
            this.Data = _dataAccess.LoadByPrescriptionID(prescriptionID);
        }

        /// <summary>
        /// Overridden: Loads the settings by Patient ID
        /// </summary>
        /// <param name="patientID">The Patient ID</param>
        public override void LoadByPatientID(int patientID)
        {
            DeviceRxData oldVersionDeviceRxData = _dataAccess.LoadByPatientID(patientID);

            // An InteractionID of 0 marks an old-format prescription. It is converted and
            // reloaded; if conversion fails, the old data is kept and a warning is logged.
            if (oldVersionDeviceRxData.InteractionID == 0)
            {
                bool successfullyConverted = HandlePrescriptionRecalc(patientID);

                if (successfullyConverted)
                {
                    // get the converted prescription
                    this.Data = _dataAccess.LoadByPatientID(patientID);
                }
                else
                {
                    this.Data = oldVersionDeviceRxData;
                    Log.LogWarn(string.Format("There was a problem getting the prescription for patient: {0} the prescription could not be converted.", patientID), MethodBase.GetCurrentMethod().DeclaringType);
                }

                return;
            }

            this.Data = oldVersionDeviceRxData;
        }

        /// <summary>
        /// Overridden: Saves a device prescription
        /// </summary>
        /// <param name="modemShouldBeReset">True if modem was changed to its own serial number</param>
        /// <param name="clearTherapyDataWarning">True if the user should be warned that patient's therapy data will be cleared</param>
        /// <returns>Result of the validation with any validation errors</returns>
        public override ValidationResults Save(out bool modemShouldBeReset, out bool clearTherapyDataWarning)
        {
            return SaveDevicePrescription(Thread.CurrentPrincipal.Identity.Name, out modemShouldBeReset, out clearTherapyDataWarning);
        }

        /// <summary>
        /// Overridden: Saves a device prescription
        /// </summary>
        /// <param name="modemShouldBeReset">True if modem should be reset</param>
        /// <param name="username">The user name that's saving the prescription</param>
        /// <param name="clearTherapyDataWarning">True if the user should be warned that patient's therapy data will be cleared</param>
        /// <returns>Result of the validation with any validation errors</returns>
        public override ValidationResults Save(string username, out bool modemShouldBeReset, out bool clearTherapyDataWarning)
        {
            return SaveDevicePrescription(username, out modemShouldBeReset, out clearTherapyDataWarning);
        }

        /// <summary>
        /// Overridden: Saves a device prescription
        /// </summary>
        /// <param name="username">The user name that's saving the prescription</param>
        /// <param name="prescribedByID">The person ID of who prescribed the prescription</param>
        /// <returns>Result of the validation with any validation errors</returns>
        public override ValidationResults Save(string username, int prescribedByID)
        {
            return SaveDevicePrescription(username, prescribedByID);
        }

        /// <summary>
        /// Overridden: Determines if the serial number is valid for the selected device
        /// </summary>
        /// <returns>True if the serial number or serial number range is valid for the selected device, False otherwise</returns>
        public override bool IsSerialNumberValid()
        {
            // Get the serial number validator for this device
            string serialNumberType = DeviceDefinitionUtilities.GetSerialNumberType(this.Data.Device);
            // The validator is resolved by name from the device's serial number type; an
            // unregistered type fails in the DI lookup.
            ISerialNumberValidator serialNumberValidator = (ISerialNumberValidator)DIContext.GetObject("SerialNumberValidator", serialNumberType);

            // There should only ever be a max of one error (the serial number doesn't exist for the device selected)
            ValidationResults results = new ValidationResults();
            results.AddAllResults(serialNumberValidator.Validate(this.Data.Equipment.SerialNumber));

            return results.IsValid;
        }

        /// <summary>
        /// Overridden: Sends the prescription to the specified transport media
        /// </summary>
        /// <param name="mediaDescriptor">The MediaDescriptor that identifies the media to send the prescription to</param>
        /// <param name="keepPrescriptionOnMediaAfterDelivery">True if the settings will be set to OneTimeUse</param>
        /// <returns>The status of writing the settings to the media</returns>
        public override MediaControllerStatus SendToMedia(MediaDescriptor mediaDescriptor, bool keepPrescriptionOnMediaAfterDelivery)
        {
            if (mediaDescriptor == null)
            {
                throw new ArgumentNullException("mediaDescriptor");
            }

            // The corruption check runs before validation, so a prescription whose stored checksum
            // no longer matches is rejected even if its settings are valid.
            if (CheckIfCorrupted())
            {
                throw new EncoreNetException("Can not send a corrupted prescription to media.");
            }

            // The heated-tube migration only runs for an invalid prescription on a listed device.
            // It replaces this.Data in memory and validation is then run again; nothing here saves
            // the migrated data.
            if (!this.IsValid)
            {
                // There is performance overhead in checking the device type so only do check if prescription is invalid
                if (this.devicesThatNeedHeatedTubeMigration.Contains(this.Data.Device))
                {
                    FixHeatedTubeSettingChanges();

                    if (!this.IsValid)
                    {
                        throw new EncoreNetException("Can not send an invalid prescription to media.");
                    }
                }
                else
                {
                    throw new EncoreNetException("Can not send an invalid prescription to media.");
                }
            }

            PrescriptionTypes prescriptionType = PrescriptionTypes.Standard;
            // Only Direct and Modem are refused. SDCard and SmartCard get their own history type,
            // and any other transport continues as Standard.
            switch (mediaDescriptor.TransportMedia)
            {
                case MCTransportTypes.Direct:
                    throw new EncoreNetException("Support for sending a prescription to a direct connect device not implemented yet.");
                case MCTransportTypes.SDCard:
                    prescriptionType = PrescriptionTypes.SDCard;
                    break;
                case MCTransportTypes.Modem:
                    throw new EncoreNetException("Support for sending a prescription to a modem not implemented yet.");
                case MCTransportTypes.SmartCard:
                    prescriptionType = PrescriptionTypes.SmartCard;
                    break;
            }

            List<Setting> settings = GetEncodedSettings(keepPrescriptionOnMediaAfterDelivery, mediaDescriptor.TransportMedia);

            MediaControllerStatus result = MediaControllerStatus.CouldNotInitializeMediaController;

            MediaController.MediaController mediaController;
            
            try
            {
                mediaController = MediaController.MediaController.Factory();
            }
            catch(EncoreNetException e)
            {
                Log.LogError("Error initializing the MediaController. Please check that the Smart Card Windows service is running.", e, MethodBase.GetCurrentMethod().DeclaringType);
                // Only EncoreNetException from the factory is turned into
                // CouldNotInitializeMediaController; other exceptions propagate to the caller.
                return result;
            }

            // Smart cards are erased before writing so that old settings do not remain alongside
            // the new ones.
            if (prescriptionType == PrescriptionTypes.SmartCard)
            {
                mediaController.Erase(mediaDescriptor.MediaID, "");
            }

            result = mediaController.WriteSettings(mediaDescriptor.MediaID, settings, true);

            // Record the rx history as delivered only if writing the settings was successful
            if (result == MediaControllerStatus.Success)
            {               
                _dataAccess.InsertPrescriptionHistory(this.Data.ID, prescriptionType, Thread.CurrentPrincipal.Identity.Name);
                // OnRxDelivered checks this.Data.PrescriptionType, not the prescriptionType
                // written to history above, so an SD card write publishes only if the loaded data
                // is itself Direct or SDCard.
                OnRxDelivered();
            }

            return result;
        }

        public override List<Setting> GetEncodedSettings(bool keepPrescriptionOnMediaAfterDelivery, MCTransportTypes transportMedia)
        {
            // The encoding-only values below are added to tempRxData, not this.Data. This keeps
            // them out of the data that CalculateChecksum and Save use.
            DeviceRxData tempRxData = this.Data.Clone();

            tempRxData.EraseAfterDelivery = !keepPrescriptionOnMediaAfterDelivery;

            // Since some non-prescription values are not in the settings dictionary, temporarily add them for encoding purposes only
            AddNonPrescriptionValuesToBeEncoded(tempRxData);
            
            List<Setting> settings = new List<Setting>();

            // Settings[0] must hold Mode and ModeAttribute; a missing key throws on the indexer.
            string mode = (tempRxData.DeviceRxSettings[0]["Mode"].CurrentValue).ToString();
            string modeAttribute = (tempRxData.DeviceRxSettings[0]["ModeAttribute"].CurrentValue).ToString();
            IList<string> settingTypeNames = DeviceDefinitionUtilities.GetSupportedConfigurationParameters(this.Data.Device, this.Data.CircuitType, mode, modeAttribute);

            // Every MediaControllerSettingType value is tried, but only the names the device
            // definition lists for this device, circuit and mode are encoded. PatientID is the
            // exception: it is encoded whenever the key exists, which it always does after
            // AddNonPrescriptionValuesToBeEncoded, except for Modem.
            foreach (MediaControllerSettingType settingType in Enum.GetValues(typeof(MediaControllerSettingType)))
            {
                // Always encode the PatientID since the PatientID property is not used to generate the list of setting types supported by the device definition
                if (settingType == MediaControllerSettingType.PatientID && tempRxData.DeviceRxSettings[0].ContainsKey(SETTINGS_ATTRIBUTE_PATIENTID))
                {
                    // Patient ID not included in settings sent to modem
                    if (transportMedia != MCTransportTypes.Modem)
                    {
                        settings.Add(Encoder.Encoder.EncodeSettings(tempRxData, this.Data.Device, MediaControllerSettingType.PatientID, transportMedia));
                    }
                }
                else if (settingTypeNames.Contains(settingType.ToString()))
                {
                    settings.Add(Encoder.Encoder.EncodeSettings(tempRxData, this.Data.Device, settingType, transportMedia));
                }
            }

            foreach (Setting setting in settings)
            {
                // UseOnce mirrors EraseAfterDelivery on the clone, so both say the same thing to
                // the media.
                setting.UseOnce = !keepPrescriptionOnMediaAfterDelivery;
            }

            return settings;
        }

        /// <summary>
        /// Gets the valid media option(s) for the device
        /// </summary>
        /// <param name="device">The device name</param>
        /// <returns>The valid media options for the device</returns>
        public override IList<MCTransportTypes> GetValidTransportMedia(string device)
        {
            List<MCTransportTypes> validMedia = new List<MCTransportTypes>();

            // Null or empty device names give an empty list. Names are matched in lower case, and
            // unrecognised names are skipped.
            if (!(string.IsNullOrEmpty(device)))
            {
                List<string> validMediaList = DeviceDefinitionUtilities.GetSupportedTransportTypes(device);

                foreach (string media in validMediaList)
                {
                    switch (media.ToLower())
                    {
                        case "smartcard":
                            validMedia.Add(MCTransportTypes.SmartCard);
                            break;
                        case "sdcard":
                            validMedia.Add(MCTransportTypes.SDCard);
                            break;
                        case "modem":
                            validMedia.Add(MCTransportTypes.Modem);
                            break;
                        case "ep2import":
                            validMedia.Add(MCTransportTypes.EP2Import);
                            break;
                        case "direct":
                            validMedia.Add(MCTransportTypes.Direct);
                            break;
                        case "sleepmapper":
                            validMedia.Add(MCTransportTypes.SleepMapper);
                            break;
                        // "invalid" maps to Unknown, so a device can report Unknown as a
                        // transport.
                        case "invalid":
                            validMedia.Add(MCTransportTypes.Unknown);
                            break;
                    }
                }
            }

            return validMedia;
        }

        public override void InsertPrescriptionHistory()
        {
            _dataAccess.InsertPrescriptionHistory(Data.ID, Data.PrescriptionType, Thread.CurrentPrincipal.Identity.Name);
            OnRxDelivered();
        }

        public override void ProcessDecomissionedModem()
        {
            // Both modem keys must exist; otherwise nothing changes, including support and
            // prescription type.
            if (!(this.Data.DeviceRxSettings[0].ContainsKey(SETTINGS_ATTRIBUTE_MODEM_ENABLED)))
            {
                return;
            }

            if (!(this.Data.DeviceRxSettings[0].ContainsKey(SETTINGS_ATTRIBUTE_ENCOREID)))
            {
                return;
            }

            this.Data.DeviceRxSettings[0][SETTINGS_ATTRIBUTE_MODEM_ENABLED].CurrentValue = 0;
            this.Data.DeviceRxSettings[0][SETTINGS_ATTRIBUTE_ENCOREID].CurrentValue = string.Empty;
            this.Data.CurrentSupportType = DeviceSupportType.OutSideEncore;
            this.Data.PrescriptionType = PrescriptionTypes.Standard;
            // The checksum is recomputed after changing the two settings, so the stored value
            // matches the decommissioned settings.
            this.Data.CheckSum = CalculateChecksum();

            IDALTransaction transaction = (IDALTransaction)DIContext.GetObject("DALTransaction");
            try
            {
                transaction.BeginTransaction();

                // PrescriptionType is now Standard, so the history row is Standard and
                // OnRxDelivered publishes nothing.
                InsertPrescriptionHistory();
                _dataAccess.UpdatedModemInfo(0, string.Empty, this.Data.CheckSum, this.Data.InteractionID);

                transaction.CommitTransaction();
            }
            catch (System.Exception)
            {
                // A rollback undoes the database writes only. The in-memory changes above stay on
                // this.Data.
                transaction.RollbackTransaction();
                throw;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Each value is removed before it is added, because Add on an existing key throws. That
        /// lets this run repeatedly against data that already holds these keys.
        /// </summary>
        private void AddNonPrescriptionValuesToBeEncoded(DeviceRxData prescription)
        {
            Guid patientGuid = _patientDataAccess.GetPatientGUIDByID(this.Data.PatientID);

            // Remove the patientID setting if it already exists
            if (prescription.DeviceRxSettings[0].Keys.Contains(SETTINGS_ATTRIBUTE_PATIENTID))
            {
                prescription.DeviceRxSettings[0].Remove(SETTINGS_ATTRIBUTE_PATIENTID);
            }

            DeviceRxSetting patientIDSetting = new DeviceRxSetting();
            patientIDSetting.ID = SETTINGS_ATTRIBUTE_PATIENTID;
            patientIDSetting.ValueType = typeof(Guid);
            patientIDSetting.CurrentValue = patientGuid;
            prescription.DeviceRxSettings[0].Add(SETTINGS_ATTRIBUTE_PATIENTID, patientIDSetting);

            // Get the time zone offset
            double timezoneOffset = _officeDataAccess.GetTzOffsetByPatient(this.Data.PatientID).TimeZoneOffset;

            // Remove the timeZoneOffset setting if it already exists
            if (prescription.DeviceRxSettings[0].Keys.Contains(SETTINGS_ATTRIBUTE_TIMEZONE_OFFSET))
            {
                prescription.DeviceRxSettings[0].Remove(SETTINGS_ATTRIBUTE_TIMEZONE_OFFSET);
            }

            DeviceRxSetting timezoneSetting = new DeviceRxSetting();
            timezoneSetting.ID = SETTINGS_ATTRIBUTE_TIMEZONE_OFFSET;
            timezoneSetting.ValueType = typeof(double);
            timezoneSetting.CurrentValue = timezoneOffset;
            prescription.DeviceRxSettings[0].Add(SETTINGS_ATTRIBUTE_TIMEZONE_OFFSET, timezoneSetting);

            // Remove device serial number setting if it already exists
            if (prescription.DeviceRxSettings[0].Keys.Contains(SETTINGS_ATTRIBUTE_DEVICE_SERIAL_NUMBER))
            {
                prescription.DeviceRxSettings[0].Remove(SETTINGS_ATTRIBUTE_DEVICE_SERIAL_NUMBER);
            }

            DeviceRxSetting serialNumberSetting = new DeviceRxSetting();
            serialNumberSetting.ID = SETTINGS_ATTRIBUTE_DEVICE_SERIAL_NUMBER;
            serialNumberSetting.ValueType = typeof(string);
            serialNumberSetting.CurrentValue = prescription.Equipment.SerialNumber;
            prescription.DeviceRxSettings[0].Add(SETTINGS_ATTRIBUTE_DEVICE_SERIAL_NUMBER, serialNumberSetting);

            // The Hum ON/OFF toggle button is currently only displayed on certain SD card models.
            // For other models, humidifer enabled is always set to ON.
            string mode = (string)prescription.DeviceRxSettings[0]["Mode"].CurrentValue;
            string modeAttribute = (string)prescription.DeviceRxSettings[0]["ModeAttribute"].CurrentValue;
            Dictionary<string, KeyValuePair<string, string>> defaults = DeviceDefinitionUtilities.GetSupportedEncodings(prescription.Device, prescription.CircuitType, mode, modeAttribute);

            if (defaults.ContainsKey("SDCard"))
            {
                KeyValuePair<string, string> sdCardDefaults = defaults["SDCard"];

                // HumidifierEnabled is added only for an SD card encoding whose key is "2" and
                // whose value is not numeric, and only if the setting is not already present. An
                // existing value is never overwritten.
                if ((sdCardDefaults.Key == "2") && !(Utility.IsNumeric(sdCardDefaults.Value)) && !(prescription.DeviceRxSettings[0].ContainsKey(SETTINGS_ATTRIBUTE_HUMIDIFIER_ENABLED)))
                {
                    // Default the Humidifier enabled setting to ON
                    // If it's OFF it will be special cased further
                    // This flag used to be saved in the therapyData record but it is now computed
                    // which is why this is being added here.
                    DeviceRxSetting humidifierEnabledSetting = new DeviceRxSetting();
                    humidifierEnabledSetting.ID = SETTINGS_ATTRIBUTE_HUMIDIFIER_ENABLED;
                    humidifierEnabledSetting.ValueType = typeof(bool);
                    humidifierEnabledSetting.CurrentValue = true;
                    prescription.DeviceRxSettings[0].Add(SETTINGS_ATTRIBUTE_HUMIDIFIER_ENABLED, humidifierEnabledSetting);
                }
            }

            DevicePrescriptionUtilities.AddLegacyBilevelRampShapeDeviceSettings(prescription);

            // Mode names are compared ignoring case, so "BILEVELTRIAL" also matches.
            if (string.Compare(mode, "AutoBilevelTrial", true) == 0 || string.Compare(mode, "BilevelTrial", true) == 0)
            {
                DeviceRxSetting biLevelTrailDurationSetting = new DeviceRxSetting();
                biLevelTrailDurationSetting.ID = SETTINGS_ATTRIBUTE_BILEVEL_TRIAL_DURATION;
                biLevelTrailDurationSetting.ValueType = typeof(int);

                ITherapyDeviceDataAccess therapyDeviceDataAccess = (ITherapyDeviceDataAccess)DIContext.GetObject("TherapyDeviceDataAccess");

                // find patient in logs table
                DateTime biLevelTrialExpiration = therapyDeviceDataAccess.GetBiLevelTrialExpirationByPatient(prescription.PatientID);

                int trialValue = 0;

                // If expiration is null or 01/01/1970 offer a trial of max days
                DateTime excludeTime = new DateTime(1970, 1, 1);

                // DateTime.MinValue and 1970-01-01 both mean no trial has been recorded, so the
                // full 30 days are given.
                if (biLevelTrialExpiration == DateTime.MinValue || biLevelTrialExpiration.Date == excludeTime.Date)
                {
                    // If our code hasn't been run on the patient, the expriration date will not be populated or will be set to 01/01/1970
                    // we are therefore going to assume that the trial was not used and everything is good to go
                    // in this case give them a trial of a full MAX_BILEVEL_TRIAL_DURATION days to see if we like it. 

                    trialValue = MAX_BILEVEL_TRIAL_DURATION;
                }
                else if (biLevelTrialExpiration.Date < DateTime.UtcNow.Date)
                {
                    // If this patient's trial period has expired give them nothing, return 0000
                    trialValue = 0;
                }
                else
                {
                    // In this case we need to check to see if the device and bilevel mode are unchanged
                    // In that case wee need to keep the original expiration of -1 (non expiring)
                    string lastPrescriptionDevice;
                    string lastPrescriptionMode;
                    string lastPrescriptionModeAttribute;

                    //get the last device rx for this patient
                    _dataAccess.GetPreviousPrescriptionInfo(prescription.PatientID, _patientDataAccess.GetPatientCompanyId(prescription.PatientID), out lastPrescriptionDevice, out lastPrescriptionMode, out lastPrescriptionModeAttribute);

                    // for all other cases subtract the biLevelTrialExpiration from Today and return that delta
                    if (string.Compare(prescription.Equipment.SerialNumber, lastPrescriptionDevice, true) == 0 &&
                        string.Compare(mode, lastPrescriptionMode, true) == 0)
                    {
                        // in this case we return the -1 for non expiring trial
                        trialValue = -1;
                    }
                    else
                    {
                        // you have trial days remaining
                        TimeSpan timeSpan = biLevelTrialExpiration.Date - DateTime.UtcNow.Date;
                        trialValue = timeSpan.Days;
                    }
                }

                biLevelTrailDurationSetting.CurrentValue = trialValue;

                // Remove the bilevel trial duration setting if it already exists
                if (prescription.DeviceRxSettings[0].Keys.Contains(SETTINGS_ATTRIBUTE_BILEVEL_TRIAL_DURATION))
                {
                    prescription.DeviceRxSettings[0].Remove(SETTINGS_ATTRIBUTE_BILEVEL_TRIAL_DURATION);
                }

                prescription.DeviceRxSettings[0].Add(SETTINGS_ATTRIBUTE_BILEVEL_TRIAL_DURATION, biLevelTrailDurationSetting);
            }
        }

        /// <summary>
        /// Private: Does the work for Save()
        /// </summary>
        /// <param name="username">The user name that's saving the prescription</param>
        /// <param name="modemShouldBeReset">True if modem should be reset</param>
        /// <param name="clearTherapyDataWarning">True if the user should be warned that patient's therapy data will be cleared</param>
        /// <returns>Result of the validation with any validation errors</returns>
        private ValidationResults SaveDevicePrescription(string username, out bool modemShouldBeReset, out bool clearTherapyDataWarning)
        {
            // modemShouldBeReset is returned false from this method.
            modemShouldBeReset = false;
            clearTherapyDataWarning = false;

            this.Data.InteractionGUID = Guid.Empty;

            // identify the users who created the rx
            DetermineCreatedBy(username);

            // identify the users who prescribed the rx
            DeterminePrescribedBy();

            // Auto-capitalize the first letter of a serial number since it can only consist of letters and numbers right now
            if (!string.IsNullOrEmpty(this.Data.Equipment.SerialNumber))
            {
                // The whole serial number is upper-cased, for example "ab12" becomes "AB12".
                // GetLastAssignedPatientByDeviceSerial and the stored record therefore see the
                // upper-cased form.
                this.Data.Equipment.SerialNumber = this.Data.Equipment.SerialNumber.ToUpper();
            }

            //validate the Prescription
            ValidationResults results = this.ValidationResults;
            // The validation outcome is stored on the data, but nothing is written unless it
            // passed.
            this.Data.IsValid = results.IsValid;

            if (results.IsValid)
            {
                // Since we are doing a delete on the prescription data we need to wrap it in the transaction to prevent a problem where 
                // the delete succeeds but the following insert for some reason fails.
                IDALTransaction transaction = (IDALTransaction)DIContext.GetObject("DALTransaction");
                try
                {
                    transaction.BeginTransaction();
                    // The checksum is computed after CreatedBy, PrescribedBy and serial
                    // normalisation, so it covers the settings exactly as saved.
                    this.Data.CheckSum = CalculateChecksum();

                    // Get the person assigned to this serial number prior to saving to the DB
                    // so we can tell if the person has changed
                    int lastPatientAssigned = _dataAccess.GetLastAssignedPatientByDeviceSerial(this.Data.Equipment.SerialNumber);

                    if (lastPatientAssigned > 0 && lastPatientAssigned != this.Data.PatientID)
                    {
                        clearTherapyDataWarning = true;
                    }

                    _dataAccess.Save(Data, username);

                    // Get the company the patient belongs to
                    int patientCompanyId = _patientDataAccess.GetPatientCompanyId(this.Data.PatientID);

                    int latestPrescriptionID = _dataAccess.GetLatestPrescriptionID(this.Data.PatientID, patientCompanyId);

                    // Summary values, auto-trial status, bilevel trial activation and the changed
                    // event apply only when the saved prescription is the patient's latest. Saving
                    // an older one leaves them untouched.
                    if (Data.ID == latestPrescriptionID)
                    {
                        UpdateSummaryValues(this.Data.ID);
                        UpdateAutoTrialStatus();
                        RemoveBilevelTrialCandiateStatus(patientCompanyId);

                        // Prescriptions downloaded from the device do not raise the change event.
                        if (this.Data.PrescriptionType != PrescriptionTypes.RxDownload)
                        {
                            OnDevicePrescriptionChanged();
                        }
                    }

                    ProcessHL7Items(username, patientCompanyId);

                    // if all is successful commit the work to the database 
                    transaction.CommitTransaction();
                }
                catch (ModemCommissioningException ex)
                {
                    Log.LogError("Error commissioning modem while save the Rx.", ex, MethodBase.GetCurrentMethod().DeclaringType);
                    transaction.RollbackTransaction();
                    results.AddResult(new ValidationResult(ex.Message, null, "UnableToActivateModem", "UnableToActivateModem", null));
                }
                catch (System.Exception ex)
                {
                    Log.LogError("Error saving Rx.", ex, MethodBase.GetCurrentMethod().DeclaringType);
                    transaction.RollbackTransaction();
                    throw;
                }
            }

            // Notes and notifications are created after the commit, and their errors are only
            // logged. A failure here never undoes a saved prescription.
            if (results.IsValid)
            {
                try
                {
                    CreateRxChangeNotificationsAndNote(username);
                }
                catch (System.Exception ex)
                {
                    Log.LogError("Error inserting Rx changed notification or note.", ex, MethodBase.GetCurrentMethod().DeclaringType);
                }
            }

            return results;
        }

        /// <summary>
        /// Private: Does the work for Save()
        /// </summary>
        /// <param name="username">The user name that's saving the prescription</param>
        /// <param name="prescribedByID">Person ID of who prescribed the prescription</param>
        /// <returns>Result of the validation with any validation errors</returns>
        private ValidationResults SaveDevicePrescription(string username, int prescribedByID)
        {
            // This overload saves whether or not validation passes; IsValid is stored with the
            // data either way. The checksum is computed before validation, unlike the other
            // overload.
            this.Data.InteractionGUID = Guid.Empty;

            // Since the web service calls this Save() when imported from an external source,
            // the settings to determine who created the rx and who prescribed it are null
            // because the user is not logged into the PCM application.
            if (username.Length > 0)
            {
                DetermineCreatedBy(username);
            }

            if (prescribedByID > 0)
            {
                this.Data.PrescribedByPersonID = prescribedByID;
            }

            //calculate checksum
            this.Data.CheckSum = CalculateChecksum();

            //validate the Prescription
            ValidationResults results = this.ValidationResults;
            this.Data.IsValid = results.IsValid;

            // Since we are doing a delete on the prescription data we need to wrap it in the transaction to prevent a problem where the delete succeeds but the following insert for some reason fails.
            IDALTransaction transaction = (IDALTransaction)DIContext.GetObject("DALTransaction");
            try
            {
                transaction.BeginTransaction();

                int createdByCompanyID = 0;
                EncoreIdentity createdByIdentity = _userDataAccess.GetIdentity(this.Data.CreatedByPersonID);

                if (createdByIdentity != null)
                {
                    createdByCompanyID = createdByIdentity.CompanyId;
                }

                _dataAccess.Save(this.Data, username);

                // Get the company the patient belongs to
                int patientCompanyId = _patientDataAccess.GetPatientCompanyId(this.Data.PatientID);

                // only update therapy summary if this is the latest prescription
                int latestPrescriptionID = _dataAccess.GetLatestPrescriptionID(this.Data.PatientID, patientCompanyId);

                if (this.Data.ID == latestPrescriptionID)
                {
                    UpdateSummaryValues(this.Data.ID);
                }

                // HL7 settings come from the creator's company. This is 0 when no identity is
                // found, whereas the other overload uses the patient's company.
                ProcessHL7Items(username, createdByCompanyID);

                //if all is successful commit the work to the database 
                transaction.CommitTransaction();
            }
            catch
            {
                transaction.RollbackTransaction();
                throw;
            }

            return results;
        }

        private void RemoveBilevelTrialCandiateStatus(int patientCompanyID)
        {
            string mode = (string)this.Data.DeviceRxSettings[0]["Mode"].CurrentValue;

            // Mode is compared ignoring case, so "BiLevelTrial" here and "BilevelTrial" in the
            // encoder match the same mode.
            if (string.Compare(mode, "BiLevelTrial", true) == 0 || string.Compare(mode, "AutoBilevelTrial", true) == 0)
            {
                bool result = _patientDataAccess.CandidateForBiLevelTrial(this.Data.PatientID);

                if (result == true)
                {
                    _patientDataAccess.MakePatientBiLevelTrialActive(this.Data.PatientID, patientCompanyID);
                }
            }
        }

        private void UpdateAutoTrialStatus()
        {
            if (this.Data.DeviceRxSettings[0].ContainsKey("AutoTrialDuration"))
            {
                int autoTrialDuration = Convert.ToInt32(this.Data.DeviceRxSettings[0]["AutoTrialDuration"].CurrentValue);

                // The device status is reset to the new duration with zero days used. A zero or
                // negative duration, or a missing serial number, leaves it alone.
                if (autoTrialDuration > 0 && !string.IsNullOrEmpty(this.Data.Equipment.SerialNumber))
                {
                    ITherapyDeviceDataAccess da = (ITherapyDeviceDataAccess)DIContext.GetObject("TherapyDeviceDataAccess");

                    DeviceStatusDataContainer container = da.GetDeviceStatusBySerialNumber(this.Data.Equipment.SerialNumber);

                    if (container != null)
                    {
                        container.AutoTrialRxDaysIssued = autoTrialDuration;
                        container.AutoTrialRxDaysUsed = 0;
                        da.InsertDeviceStatus(container);
                    }
                }
            }
        }

        /// <summary>
        /// The pressure summary depends on the order of the checks, because later checks overwrite
        /// earlier ones. In the non-CPAP branch, max ends as MaxIPAP if present, else IPAP, else
        /// MaxPressure, else the auto-trial/check values. Min ends as EPAP if present, else
        /// MinEPAP, else the auto-trial/check values, else MinPressure. Reordering these blocks
        /// changes the stored summary.
        /// </summary>
        private void UpdateSummaryValues(int lastRxID)
        {
            decimal minPressure = 0;
            decimal maxPressure = 0;

            // the prescription is in autotrial mode if there is no true CPAP setting and an autotrial value is set to 1 
            bool isAutoTrial = this.Data.DeviceRxSettings.Count >= 1  &&
                               this.Data.DeviceRxSettings[0].ContainsKey("AutoTrial") &&
                               (int)this.Data.DeviceRxSettings[0]["AutoTrial"].CurrentValue != 0;

            if (this.Data.DeviceRxSettings[0].ContainsKey("CPAP") && !isAutoTrial)
            {
                minPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["CPAP"].CurrentValue);
                maxPressure = minPressure;
            }
            else // Assume either legacy bilevel mode, Auto mode or assisted mode
            {
                if (this.Data.DeviceRxSettings[0].ContainsKey("MaxPressure"))
                {
                    maxPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["MaxPressure"].CurrentValue);
                }

                if (this.Data.DeviceRxSettings[0].ContainsKey("MinPressure"))
                {
                    minPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["MinPressure"].CurrentValue);
                }

                if (this.Data.DeviceRxSettings[0].ContainsKey("CPAPCheckPressure") && !isAutoTrial)
                {
                    minPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["CPAPCheckPressure"].CurrentValue);
                    maxPressure = minPressure;
                }

                if (this.Data.DeviceRxSettings[0].ContainsKey("AutoTrialDuration"))
                {
                    int autoTrialDuration = Convert.ToInt32(this.Data.DeviceRxSettings[0]["AutoTrialDuration"].CurrentValue);

                    // Auto-trial min/max apply when AutoTrial is on, or when there is no AutoTrial
                    // key and the duration is positive. Otherwise AutoCheckPressure pins min and
                    // max to the same value.
                    if ((isAutoTrial || !this.Data.DeviceRxSettings[0].ContainsKey("AutoTrial")) && autoTrialDuration > 0)
                    {
                        if (this.Data.DeviceRxSettings[0].ContainsKey("AutoTrialMax"))
                        {
                            maxPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["AutoTrialMax"].CurrentValue);
                        }

                        if (this.Data.DeviceRxSettings[0].ContainsKey("AutoTrialMin"))
                        {
                            minPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["AutoTrialMin"].CurrentValue);
                        }
                    }
                    else if (this.Data.DeviceRxSettings[0].ContainsKey("AutoCheckPressure"))
                    {
                        minPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["AutoCheckPressure"].CurrentValue);
                        maxPressure = minPressure;
                    }
                }

                if (this.Data.DeviceRxSettings[0].ContainsKey("MaxIPAP"))
                {
                    maxPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["MaxIPAP"].CurrentValue);
                }

                if (this.Data.DeviceRxSettings[0].ContainsKey("MinEPAP"))
                {
                    minPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["MinEPAP"].CurrentValue);
                }

                if (this.Data.DeviceRxSettings[0].ContainsKey("IPAP"))
                {
                    maxPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["IPAP"].CurrentValue);
                }

                if (this.Data.DeviceRxSettings[0].ContainsKey("EPAP"))
                {
                    minPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["EPAP"].CurrentValue);
                }

                if (this.Data.DeviceRxSettings[0].ContainsKey("MaxPressure"))
                {
                    maxPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["MaxPressure"].CurrentValue);
                }

                if (this.Data.DeviceRxSettings[0].ContainsKey("MinEPAP"))
                {
                    minPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["MinEPAP"].CurrentValue);
                }

                if (this.Data.DeviceRxSettings[0].ContainsKey("MaxIPAP"))
                {
                    maxPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["MaxIPAP"].CurrentValue);
                }

                if (this.Data.DeviceRxSettings[0].ContainsKey("EPAP"))
                {
                    minPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["EPAP"].CurrentValue);
                }

                if (this.Data.DeviceRxSettings[0].ContainsKey("IPAP"))
                {
                    maxPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["IPAP"].CurrentValue);
                }

                if (this.Data.DeviceRxSettings[0].ContainsKey("MaxIPAP"))
                {
                    maxPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["MaxIPAP"].CurrentValue);
                }

                if (this.Data.DeviceRxSettings[0].ContainsKey("EPAP"))
                {
                    minPressure = Convert.ToDecimal(this.Data.DeviceRxSettings[0]["EPAP"].CurrentValue);
                }
            }

            string mode = (string)this.Data.DeviceRxSettings[0]["Mode"].CurrentValue;
            string modeAttribute = (string)this.Data.DeviceRxSettings[0]["ModeAttribute"].CurrentValue;
            int therapyMode = _dataAccess.GetTherapyModeDBID(mode, modeAttribute);

            // In case of phones only, the mode can only be stored in settings index[1]. In the phone, you can only set one
            // CPAP at a time, therefore there will only be two settings in settings[0]: Mode and ModeAttribute.
            // They will always be CPAP and CPAP on the phone
            int? therapyMode2 = null;
            // A second settings dictionary only adds a second therapy mode. Min and max pressure
            // always come from settings[0].
            if(this.Data.DeviceRxSettings.Count > 1)
            {
                string mode2 = (string)this.Data.DeviceRxSettings[1]["Mode"].CurrentValue;
                string modeAttribute2 = (string)this.Data.DeviceRxSettings[1]["ModeAttribute"].CurrentValue;
                therapyMode2 = _dataAccess.GetTherapyModeDBID(mode2, modeAttribute2);
            }

            // The database ID is cast straight to UnitModes, so the IDs returned by
            // GetTherapyModeDBID must line up with the enum values for this check to hold.
            bool isAutoMode = IsAutoMode((UnitModes)therapyMode);
            _dataAccess.UpdatePrescriptionSummaryValues(this.Data.PatientID, minPressure, maxPressure, isAutoMode, therapyMode, lastRxID, therapyMode2);
        }

        private static bool IsAutoMode(UnitModes unitMode)
        {
            switch (unitMode)
            {
                case UnitModes.AutoNasalCPAP:
                case UnitModes.AutoBiLevelST:
                case UnitModes.AutoAdvance:
                case UnitModes.AutoAdvanceST:
                case UnitModes.BackUpA30:
                case UnitModes.BackUpA30ST:
                case UnitModes.BackUpA40:
                case UnitModes.BackUpA40ST:
                case UnitModes.BackUpE30:
                case UnitModes.BiLevelASTEzStart:                
                    return true;
            }

            return false;
        }

        private void QueueModemConfig()
        {
            IPrescriptionDataAccess da = (IPrescriptionDataAccess)DIContext.GetObject("PrescriptionDataAccess");
            da.QueueModemSendConfigRequest(this.Data.Equipment.SerialNumber, this.Data.ID, (int)ModemConfigurationInfo.ConfigPatient, this.Data.PatientID);

            // if the user has chosen to show the SetMaskReminder screen then SetMaskReminder
            if (this.Data.DeviceRxSettings[0].ContainsKey(SETTINGS_ATTRIBUTE_MASK_REMINDER_TEXT))
            {
                da.QueueModemSendConfigRequest(this.Data.Equipment.SerialNumber, this.Data.ID, (int)ModemConfigurationInfo.ConfigMaskReminder, this.Data.PatientID);
            }

            string mode = (this.Data.DeviceRxSettings[0]["Mode"].CurrentValue).ToString();
            string modeAttribute = (this.Data.DeviceRxSettings[0]["ModeAttribute"].CurrentValue).ToString();
            IList<string> settingTypeNames = DeviceDefinitionUtilities.GetSupportedConfigurationParameters(this.Data.Device, this.Data.CircuitType, mode, modeAttribute);

            if (settingTypeNames.Contains("PatientAlarms"))
            {
                da.QueueModemSendConfigRequest(this.Data.Equipment.SerialNumber,  this.Data.ID, (int)ModemConfigurationInfo.ConfigPatientAlarms, this.Data.PatientID);
            }

            if (settingTypeNames.Contains("InstantMessage"))
            {
                da.QueueModemSendConfigRequest(this.Data.Equipment.SerialNumber, this.Data.ID, (int)ModemConfigurationInfo.ConfigInstantMessage, this.Data.PatientID);
            }

            if (this.Data.PrescriptionType != PrescriptionTypes.Modem)
            {
                this.Data.PrescriptionType = PrescriptionTypes.Modem;
                this.InsertPrescriptionHistory();
            }
        }

        /// <summary>
        /// Sums the ASCII byte values of every setting's value text and ID, across all setting
        /// dictionaries. Because it is a plain sum, the order of settings does not change the
        /// result, and neither does moving characters between settings. Example: decimal CPAP 10
        /// gives "10.0" (49+48+46+48 = 191) plus "CPAP" (67+80+65+80 = 292), so it adds 483. A null
        /// DeviceRxSettings gives 0.
        /// </summary>
        public override int CalculateChecksum()
        {
            int checksum = 0;

            CultureInfo ci = new CultureInfo("en-US");
            ci.NumberFormat.NumberDecimalDigits = 1;

            if (this.Data.DeviceRxSettings != null)
            {
                foreach (IDictionary<string, DeviceRxSetting> settings in this.Data.DeviceRxSettings)
                {
                    foreach (DeviceRxSetting theSetting in settings.Values)
                    {
                        byte[] charsOfString;

                        // Decimals are rounded to one decimal place before summing. This means
                        // 10.04 and 10.0 both become "10.0" and give the same checksum. Changing
                        // this format changes every stored checksum, and CheckIfCorrupted would
                        // then report loaded prescriptions as corrupted.
                        if (theSetting.ValueType == typeof(decimal))
                        {
                            // Decimal values are formatted with one decimal digit in a fixed culture
                            // so that the checksum does not depend on how the pressure value was formatted

                            string resultString = string.Format(ci, "{0:0.0}", Convert.ToDecimal(theSetting.CurrentValue, ci.NumberFormat));

                            if (resultString.Contains(".") == false)
                            {
                                resultString = resultString + ".0";
                            }

                            charsOfString = System.Text.Encoding.ASCII.GetBytes(resultString);
                        }
                        else
                        {
                            // Non-decimal values go through ToString(), so a null CurrentValue
                            // throws here. Encoding.ASCII turns any non-ASCII character into '?'
                            // (63).
                            charsOfString = System.Text.Encoding.ASCII.GetBytes(theSetting.CurrentValue.ToString());
                        }

                        for (int i = 0; i < charsOfString.Length; i++)
                        {
                            checksum = checksum + charsOfString[i];
                        }
                        
                        byte[] charsOfID = System.Text.Encoding.ASCII.GetBytes(theSetting.ID);

                        for (int i = 0; i < charsOfID.Length; i++)
                        {
                            checksum = checksum + charsOfID[i];
                        }
                    }
                }
            }

            return checksum;
        }

        private void DeterminePrescribedBy()
        {
            // Get the current user
            IEncoreUserRole currentUser = UserFacade.GetCurrentUser();

            // A sleep physician user is recorded as the prescriber, and PrescribedByPersonGuid is
            // not set in that branch. With no sleep doctor on file, the prescriber is left
            // unchanged.
            if (currentUser.IsInRole(EncoreRoleType.SleepPhysician))
            {
                this.Data.PrescribedByPersonID = UserFacade.GetCurrentUserId();
                return;
            }

            Physician patientSleepPhysician = _patientDataAccess.GetSleepDoctorByPatientId(this.Data.PatientID);

            if (patientSleepPhysician != null)
            {
                this.Data.PrescribedByPersonID = patientSleepPhysician.AssociatedPerson.Id;
                this.Data.PrescribedByPersonGuid = patientSleepPhysician.AssociatedPerson.GUID;
            }
        }

        private void DetermineCreatedBy(string userName)
        {
            EncoreIdentity user = null;
            
            // RxDownloadUser is a special encore user account used by the scheduled rx download service
            if(this.Data.PrescriptionType == PrescriptionTypes.RxDownload)
            {
                user = _userDataAccess.GetIdentity("RxDownloadUser");
            }
            else
            {
                user = _userDataAccess.GetIdentity(userName);
            }

            if (user != null)
            {
                this.Data.CreatedByPersonID = user.UserId;
            }
        }

        /// <summary>
        /// Compares the stored checksum with a fresh one, so any setting change made since the
        /// checksum was last set reads as corrupted.
        /// </summary>
        private bool ValidateLoadedPrescriptionChecksum()
        {
            int currentCheckSum = this.Data.CheckSum;
            int calculatedCheckSum = CalculateChecksum();

            return (currentCheckSum == calculatedCheckSum);
        }

        private void ProcessHL7Items(string userName, int companyID)
        {
            // HL7 work runs only when HL7 is enabled and prescription polling is on for the given
            // company.
            HL7Settings hl7Settings = _hl7DataAccess.GetHL7Settings(companyID);

            // If the company's HL7 Enabled setting is false, there is no need for HL7 processing for this prescription
            if (hl7Settings.HL7Enabled == true)
            {
                // If the company's HL7 Poll For Prescriptions setting is false, there is no need for HL7 processing for prescriptions
                if (hl7Settings.PollForPrescriptions == true)
                {
                    int hl7OrderId = _hl7DataAccess.GetActiveOrder(this.Data.PatientID);
                    bool foundOrder = hl7OrderId > 0 ? true : false;

                    // If there is an active order, mark the order as REALIZED and update the device, mode
                    if (foundOrder == true)
                    {
                        HL7Order order = _hl7DataAccess.GetOrder(hl7OrderId);
                        _hl7DataAccess.MarkInteractionAsSent(order.InteractionID); //REALIZED
                        int deviceID = _dataAccess.GetDeviceDBID(this.Data.Device);
                        string mode = (string)this.Data.DeviceRxSettings[0]["Mode"].CurrentValue;
                        string modeAttribute = (string)this.Data.DeviceRxSettings[0]["ModeAttribute"].CurrentValue;
                        int modeID = _dataAccess.GetTherapyModeDBID(mode, modeAttribute);
                        _hl7DataAccess.UpdatedOrderDeviceAndMode(order.InteractionID, deviceID, modeID, companyID, userName);
                    }

                    // If the company's HL7 Only Active Orders setting is true and there is no active order, there is no need for HL7 processing for prescriptions
                    if (hl7Settings.OnlyActiveOrders == false || foundOrder == true)
                    {
                        // If the company's HL7 Results Trigger setting is "aut"omatically, mark the prescription as PENDING
                        if (string.Compare(hl7Settings.ResultsTrigger, "aut", true) == 0)
                        {
                            // Earlier pending interactions are deleted first, so the patient keeps
                            // at most one pending prescription.
                            _hl7DataAccess.DeletePendingPrescriptionInteractions(this.Data.PatientID);
                            _hl7DataAccess.MarkInteractionAsPending(this.Data.InteractionID);
                        }
                        // Otherwise, If the company's HL7 Results Trigger setting is "not"ification, create a notification
                        else if (string.Compare(hl7Settings.ResultsTrigger, "not", true) == 0)
                        {
                            PatientNotification notification = new PatientNotification();
                            notification.Category = NotificationCategory.Clinical;
                            notification.Reason = NotificationEvent.PrescribedInEncoreOutsideOrder;
                            notification.Type = NotificationType.HL7Order;
                            notification.Data = this.Data.Device;
                            Patient patient = _patientDataAccess.GetPatientDetail(this.Data.PatientID, userName);
                            notification.Patient = patient;

                            INotificationDataAccess da = (INotificationDataAccess)DIContext.GetObject("NotificationDataAccess");

                            IList<AccessLevelCarrier<PatientNotification>> notifications = da.GetNotificationsByPatient(this.Data.PatientID, NotificationCategory.Clinical);

                            // If there is already an unread HL7 order notification, delete it
                            foreach (AccessLevelCarrier<PatientNotification> theNotification in notifications)
                            {
                                if (theNotification.Carried.Type == NotificationType.HL7Order)
                                {
                                    da.DeleteNotification(theNotification.Carried.ID);
                                }
                            }

                            // Insert the HL7 order notification
                            da.InsertNotification(notification);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines a modem type: M-series, P-series, or unknown
        /// </summary>
        /// <param name="device">The device key</param>
        /// <returns>The ModemDeviceType for the specified device</returns>
        private ModemDeviceType DetermineModemDeviceType(string device)
        {
            ModemDeviceType modemType = ModemDeviceType.Unknown;
            switch (device)
            {
                case "REMstarProMSeries":
                case "REMstarAutoMSeries":
                case "BiPAPAutoMSeries":
                case "BiPAPPlusMSeries":
                case "REMstarAutoWithAFlexMSeries":
                case "REMstarMSeries":
                case "REMstarPlusMSeries":
                    modemType = ModemDeviceType.MSeries;
                    break;
                case "REMstarAutoPR":
                case "REMstarAutoPR_US":
                case "BiPAPAutoPR":
                case "BiPAPAutoPR_US":
                case "BiPAPProPR":
                case "BiPAPProPR_US":
                case "REMstarPlusPR":
                case "REMstarPlusPR_US":
                case "REMstarPR":
                case "REMstarProPR":
                case "REMstarProPR_US":
                case "REMstarProWithAutoIQ":
                case "REMstarAutoHTPhase1":
                case "REMstarAutoHTPhase1_US":
                case "REMstarAutoHTPhase1FR":
                case "REMstarSE2012":
                case "REMstarSE2012_US":
                case "REMstar2012":
                case "REMstarPro60Series":
                case "REMstarPro60Series_US":
                case "BiPAPPro60Series":
                case "BiPAPPro60Series_US":
                case "BiPAPAuto60Series":
                case "BiPAPAuto60Series_US":
                case "REMstarPlus60Series":
                case "REMstarPlus60Series_US":
                case "Somnia60Series":
                case "REMstarPro60SeriesFR":
                case "REMStarPro60SeriesDE":
                case "REMstarPro60SeriesInternational":
                case "Phonix60Series":
                case "REMstarAuto60SeriesFRDE":
                case "REMstarProCheck60Series":

                case "BiPapAutoBiFlexNirvana":
                case "BiPapAutoBiFlexNirvana_EzStart":
                case "BiPapAutoBiFlexNirvana_EzStart_US":
                case "BiPapProBiFlexNirvana":
                case "BiPapProBiFlexNirvana_EzStart":
                case "BiPapProBiFlexNirvana_EzStart_US":
                case "REMstarAutoWithAFlexNirvana_Full":
                case "REMstarAutoWithAFlexNirvana_Full_US":
                case "REMstarAutoWithAFlexNirvana_Partial":
                case "REMstarAutoWithAFlexNirvana_Partial_FRA":
                case "REMstarAutoWithPFlexNirvana":
                case "REMstarProWithCFlexPlusNirvana_Full":
                case "REMstarProWithCFlexPlusNirvana_Full_US":
                case "REMstarProWithCFlexPlusNirvana_Low":
                case "REMstarProWithCFlexPlusNirvana_Medium":
                case "REMstarPlusNirvana":
                case "REMstarPlusNirvana_US":
                case "REMstarProWithCFlexPlusNirvana_Full_CA":
                    modemType = ModemDeviceType.PSeries;
                    break;
                case "BiPAPSTCSeries":
                case "BiPAPAVAPSCSeries":
                case "BiPAPST20":
                case "BiPAPAVAPS60Series30cm":
                case "BiPAPAVAPS60Series25cm":
                case "BiPAPST20_60Series":
                case "BiPAPST60Series30cm":
                case "BiPAPST60Series25cm":
                    modemType = ModemDeviceType.CSeries;
                    break;
                case "BiPAPAutoSVAdvancedSystemOne":
                case "BiPAPAutoSVAdvancedSystemOne_US":
                case "BiPAPAutoSVAdvancedSystemOneB":
                case "ASV4wHeatedTubeInt":
                case "ASV4wHeatedTube":
                case "ASV4wHeatedTube_US":
                case "ASV4_30":
                case "ASV4_30Int":
                case "ASV4_30_USA":
                    modemType = ModemDeviceType.ASV4;
                    break;
                case "BiPAPA30":
                case "BiPAPA30S":
                case "BiPAPA40":
                case "BiPAPA30HT":
                case "BiPAPA30SHT":
                case "BiPAPA30HT_FRA":
                case "BiPAPA40HT":
                case "BiPAPSOH":
                    modemType = ModemDeviceType.Merlin;
                    break;
                default:
                    modemType = ModemDeviceType.Unknown;
                    break;
            }

            return modemType;
        }

        private void CreateRxChangeNotificationsAndNote(string username)
        {
            // No notification should be created if it is a download from the device
            if (this.Data.PrescriptionType == PrescriptionTypes.RxDownload)
            {
                return;
            }

            // Check that this user is associated with the patient. Creating notifications for users who don't have an association with the patient will result in a 
            // database error due to the trigger on the PatientNotification table to check for this.
            EncorePrincipal currentEncorePrincipal = (EncorePrincipal)Thread.CurrentPrincipal;
            // Notifications are only created for users with Sec_Login, Admin or Full access; the
            // PatientNotification trigger rejects others.
            AccessLevelTypes accessLevel = _patientDataAccess.GetUserAccessLevelByPatientID(username, this.Data.PatientID);

            // Ensure that the user is one of the users statically assigned to the patient.
            if (accessLevel == AccessLevelTypes.Sec_Login || accessLevel == AccessLevelTypes.Admin || accessLevel == AccessLevelTypes.Full)
            {
                // Now ensure the account is not a home care account 
                if (currentEncorePrincipal.EncoreIdentity.OfficeType != OfficeTypes.PersonalCareAccount)
                {
                    OfficeManagement om = new OfficeManagement();
                    UserManagement um = new UserManagement();
                    UserPersonProfile userProfile = um.GetUserByName(username);

                    string changedByfullName = string.Empty;
                    string noteText = string.Empty;


                    // FR and the listed overseas areas build the note with the UI culture set to
                    // fr-FR, so the Resources lookup and name formatting use French. The previous
                    // UI culture is then put back.
                    if (currentEncorePrincipal.EncoreIdentity.CompanyCountry == GeopoliticalArea.FR || currentEncorePrincipal.EncoreIdentity.CompanyCountry == GeopoliticalArea.GF ||
                        currentEncorePrincipal.EncoreIdentity.CompanyCountry == GeopoliticalArea.GP || currentEncorePrincipal.EncoreIdentity.CompanyCountry == GeopoliticalArea.MQ ||
                        currentEncorePrincipal.EncoreIdentity.CompanyCountry == GeopoliticalArea.RE)
                    {
                        CultureInfo storedCulture = Thread.CurrentThread.CurrentUICulture;
                        CultureInfo cultureInfo = new CultureInfo("fr-FR");
                        Thread.CurrentThread.CurrentUICulture = cultureInfo;

                        changedByfullName = userProfile.WhoAmI.GetFullName(LocalizationFormatUtilities.GetFullNameTemplateLastFirstMiddle());
                        noteText = string.Format(Resources.PrescriptionModifiedNote, changedByfullName);

                        Thread.CurrentThread.CurrentUICulture = storedCulture;
                    }
                    else
                    {
                        changedByfullName = userProfile.WhoAmI.GetFullName(LocalizationFormatUtilities.GetFullNameTemplateLastFirstMiddle());
                        noteText = string.Format(Resources.PrescriptionModifiedNote, changedByfullName);

                    }

                    PatientFacade pf = PatientFacade.Factory();

                    Patient patient = pf.GetPatientDetail(this.Data.PatientID, username);
                    // Create the appropriate CC note - clinician if the user is not a subscriber or subscriber note if the user is a subscriber
                    if (patient.SleepDoc.AssociatedPerson.IsRegistered && om.GetOfficeIdByPersonId(currentEncorePrincipal.EncoreIdentity.UserId) == om.GetOfficeIdByPersonId(patient.SleepDoc.AssociatedPerson.Id))
                    {
                        PhysicianNote subscriberNote = new PhysicianNote(currentEncorePrincipal.EncoreIdentity.UserId, NoteType.Clinical, noteText, this.Data.PatientID);
                        pf.AddNote(subscriberNote);
                    }
                    else
                    {
                        ClinicianNote clinicianNote = new ClinicianNote(currentEncorePrincipal.EncoreIdentity.UserId, NoteType.ClinicalCare, noteText, this.Data.PatientID);
                        pf.AddNote(clinicianNote);
                    }

                    // Create the notification for Rx has been modified
                    PatientNotification n = new PatientNotification();
                    n.Patient.AssociatedPerson.Id = this.Data.PatientID;
                    n.Category = NotificationCategory.Clinical;
                    n.Reason = NotificationEvent.PrescribedInEncoreOutsideOrder;
                    n.Type = NotificationType.Rx;
                    n.Data = noteText;

                    INotifications notificationHelper = (INotifications)DIContext.GetObject("Notifications");
                    notificationHelper.InsertNotfication(n);
                }
            }
        }

        private enum ModemDeviceType
        {
            MSeries,
            PSeries,
            CSeries,
            ASV4,
            Merlin,
            Unknown
        }

        /// <summary>
        /// Returns true when no recalculation is needed. Returns false when it is still pending
        /// after five checks, when conversion fails, or when an exception is thrown.
        /// </summary>
        private bool HandlePrescriptionRecalc(int patientID)
        {
            //If the prescription is old version. Check to see is the patient is a candidate for conversion
            IPatientRecalculationDataAccess patientRecalcDataAccess = (IPatientRecalculationDataAccess)DIContext.GetObject("PatientRecalculationDataAccess");

            bool recalculationNeeded = false;
            bool recalculationIsPending = false;
            bool isDeleted = false;
            bool successfullyConverted = false;
            int loopCount = 0;
            long currentRecalcID = 0;
            long queueID = 0;

            patientRecalcDataAccess.GetPatientRecalculationStatusByType(patientID, isDeleted, RecalculationTypes.DataToMDCi, out recalculationNeeded, out currentRecalcID, out recalculationIsPending, out queueID);

            try
            {
                // loop at most 5 time to try to get the recalc done
                for (; loopCount < 5; loopCount++)
                {
                    if (recalculationNeeded)
                    {
                        // If the patient has one pending but not complete -AND- the recalculation is still pending, wait 5 sec and see if it completes.
                        if (recalculationIsPending)
                        {
                            // Each pending check blocks the calling thread for 5 seconds, up to
                            // about 25 seconds in all.
                            Thread.Sleep(5000);

                            patientRecalcDataAccess.GetPatientRecalculationStatusByType(patientID, isDeleted, RecalculationTypes.DataToMDCi, out recalculationNeeded, out currentRecalcID, out recalculationIsPending, out queueID);
                            continue;
                        }

                        // if recalculationNeeded and recalculationIsPending is not false then recalculation is not pending
                        // so we need to convert the Rx here
                        // Delete queue item
                        patientRecalcDataAccess.DeleteRecalculationQueueItem(queueID);

                        // perform the conversion
                        successfullyConverted = Encore.BL.Entity.DataDrivenRxConversion.ConvertDataDrivenPrescriptionData(patientID);
                        break;
                    }
                    else
                    {
                        successfullyConverted = true;
                        break;
                    }
                }   
            }
            catch (System.Exception ex)
            {
                successfullyConverted = false;
                Log.LogError("Could not handle patient prescription conversion for patientid: " + patientID, ex.InnerException, MethodBase.GetCurrentMethod().DeclaringType);
            }

            return successfullyConverted;
        }

        /// <summary>
        /// Helper method to convert the prescription settings for a device that has heated tube enabled but hasn't been migrated yet such that the
        /// new app-specific prescription settings are returned.
        /// </summary>
        private void FixHeatedTubeSettingChanges()
        {
            // These values are captured before this.Data is replaced, because the settings-only
            // result does not carry them.
            string device = this.Data.Device;
            string mode = this.Data.DeviceRxSettings[0]["Mode"].CurrentValue.ToString();
            string modeAttribute = this.Data.DeviceRxSettings[0]["ModeAttribute"].CurrentValue.ToString();
            string circuitType = this.Data.CircuitType;

            // Save the current prescription settings that get lost
            int patientId = this.Data.PatientID;
            DateTime interactionTime = this.Data.InteractionTime;
            string serialNumber = this.Data.Equipment.SerialNumber;
            int id = this.Data.ID;

            DeviceUIPrescriptionDefinition devicePrescriptionDefinition = DeviceDefinitionUtilities.GetDeviceDefinition(typeof(DeviceDefinitionBO), device, circuitType, mode, modeAttribute);
            DeviceDefinitionBO deviceDefinitionParser = new DeviceDefinitionBO(this.Data, devicePrescriptionDefinition, 0, false);
            deviceDefinitionParser.RunPresentationRules(false);
            this.Data = deviceDefinitionParser.GetDevicePrescriptionSettingsOnly();

            // Since the code that fixes the prescription doesn't modify the UI attributes, for existing prescriptions insert the mode back in the settings dictionary so that the history viewer works
            this.Data.DeviceRxSettings[0].Add("Mode", new DeviceRxSetting("Mode", typeof(string), mode));
            this.Data.DeviceRxSettings[0].Add("ModeAttribute", new DeviceRxSetting("ModeAttribute", typeof(string), modeAttribute));

            // Fill back in the other prescription settings
            this.Data.PatientID = patientId;
            this.Data.Device = device;
            this.Data.Equipment.SerialNumber = serialNumber;
            this.Data.InteractionTime = interactionTime;
            this.Data.CircuitType = circuitType;
            this.Data.ID = id;
        }
      
        #endregion
    }
}
