/*
 * Tests how a device prescription chooses transport media, builds its encoded settings, writes
 * them to a card folder, records delivery history and publishes events. Most tests first call
 * TestHost.Reset to clear the shared static tables and log in the clinician, then save a CPAP
 * prescription through SavedCpap. Card media are temporary directories, so file assertions read
 * what SendToMedia wrote into the folder named by MediaID. Outcomes are checked in
 * Database.PrescriptionHistory, PublishedEvents and ModemInfoUpdates, which persist across calls
 * until the next Reset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Encore.DAL.Publisher.Events;
using Encore.DAL.SqlServer;
using Encore.DataContainers.Prescription;
using Encore.Exception;
using Encore.MediaController.Common;
using Xunit;

namespace Encore.BL.TherapyData.Tests
{
    /// <summary>
    /// Media and delivery jobs of DeviceRxBO.
    /// </summary>
    public class MediaTests
    {
        /// <summary>
        /// Builds a CPAP prescription with pressure 9.5 for patient 1 and saves it under the
        /// "clinician" name. It needs a prior TestHost.Reset. Asserting validity makes a failed
        /// save stop the test here, before any media assertion runs.
        /// </summary>
        private static DeviceRxBO SavedCpap()
        {
            DeviceRxBO prescription = TestHost.NewPrescription("REMstarPro60Series", "P1234567890", "CPAP", "CPAP", 9.5m);
            Assert.True(prescription.Save("clinician", 0).IsValid);
            return prescription;
        }

        private static string NewCard()
        {
            // Each call creates a new empty temporary directory whose path is used as a card's
            // MediaID, so sends in one test never see another send's files. The directories are
            // not deleted afterwards.
            return Directory.CreateTempSubdirectory("card").FullName;
        }

        [Fact]
        public void GetValidTransportMedia_AreTheDevicesTransportTypes()
        {
            // The object has no Data, so the media list depends only on the device name passed in.
            DeviceRxBO prescription = new DeviceRxBO();

            Assert.Equal(new[] { MCTransportTypes.SDCard, MCTransportTypes.Modem, MCTransportTypes.Direct }, prescription.GetValidTransportMedia("REMstarAutoPR"));
            // An empty device name yields an empty list rather than an exception.
            Assert.Empty(prescription.GetValidTransportMedia(""));
        }

        [Fact]
        public void GetEncodedSettings_AddsNonPrescriptionValuesAndEncodesSupportedTypes()
        {
            TestHost.Reset();
            DeviceRxBO prescription = SavedCpap();

            // For the SD card with false, exactly three settings come back in this order, and each
            // is marked UseOnce.
            List<Setting> settings = prescription.GetEncodedSettings(false, MCTransportTypes.SDCard);

            Assert.Equal(new[] { MediaControllerSettingType.PatientID, MediaControllerSettingType.Patient, MediaControllerSettingType.MaskReminder }, settings.Select(s => s.SettingType));
            Assert.All(settings, s => Assert.True(s.UseOnce));
            Assert.Equal("PatientID=" + TestHost.Patient.AssociatedPerson.GUID, settings[0].Data);
            // Patient data is newline-joined key=value lines: mode and attribute, the 9.5
            // pressure, the -5 offset from TestHost's TimeZoneOffsets table, the serial number and
            // a humidifier flag.
            Assert.Equal("Mode=CPAP\nModeAttribute=CPAP\nCPAP=9.5\nTimeZoneOffset=-5\nDeviceSerialNumber=P1234567890\nHumidifierEnabled=True", settings[1].Data);

            // Modem transport with true drops the PatientID setting and clears UseOnce on every
            // remaining setting.
            List<Setting> modemSettings = prescription.GetEncodedSettings(true, MCTransportTypes.Modem);
            Assert.DoesNotContain(modemSettings, s => s.SettingType == MediaControllerSettingType.PatientID);
            Assert.All(modemSettings, s => Assert.False(s.UseOnce));
            // A different device model gets no HumidifierEnabled line, so that key depends on the
            // device.
            Assert.DoesNotContain("HumidifierEnabled", TestHost.NewPrescription("REMstarAutoPR", "P1234567890", "AutoCPAP").GetEncodedSettings(true, MCTransportTypes.SDCard)[1].Data);
        }

        /// <summary>
        /// Traced rows: with no stored expiry and no earlier prescription the duration is 30. An
        /// expiry one day past gives 0. An expiry 10 days ahead plus an earlier prescription on the
        /// same serial gives -1. The same expiry with an earlier prescription on another serial
        /// gives the 10 remaining days.
        /// </summary>
        [Theory]
        [InlineData(null, null, 30)]
        [InlineData(-1, null, 0)]
        [InlineData(10, "M123456789", -1)]
        [InlineData(10, "M999999999", 10)]
        public void GetEncodedSettings_BiLevelTrialDuration(int? expiresInDays, string previousSerialNumber, int duration)
        {
            TestHost.Reset();
            if (expiresInDays.HasValue)
            {
                // The expiry is the UTC date plus the offset, so the whole days left from today
                // equal expiresInDays.
                Database.BiLevelTrialExpirations[TestHost.PatientID] = DateTime.UtcNow.Date.AddDays(expiresInDays.Value);
            }
            if (previousSerialNumber != null)
            {
                // Only the data record is stored, so it reads as an earlier saved prescription of
                // patient 1 on that serial number.
                Database.DevicePrescriptions.Add(TestHost.NewPrescription("BiPAPAutoMSeries", previousSerialNumber, "BilevelTrial").Data);
            }
            DeviceRxBO prescription = TestHost.NewPrescription("BiPAPAutoMSeries", "M123456789", "BilevelTrial", "EPAP", 5m, "IPAP", 10m);

            List<Setting> settings = prescription.GetEncodedSettings(true, MCTransportTypes.SmartCard);

            // Splitting into lines makes the match compare whole lines, so "=10" cannot match a
            // longer number.
            Assert.Contains("BiLevelTrialDuration=" + duration, settings[1].Data.Split('\n'));
        }

        [Fact]
        public void SendToMedia_RefusesMissingMediaCorruptedPrescriptionDirectAndModem()
        {
            TestHost.Reset();
            DeviceRxBO prescription = SavedCpap();

            // A null descriptor, Direct transport and Modem transport are each refused before
            // anything is written.
            Assert.Throws<ArgumentNullException>(() => prescription.SendToMedia(null, true));
            Assert.Throws<EncoreNetException>(() => prescription.SendToMedia(new MediaDescriptor { TransportMedia = MCTransportTypes.Direct, MediaID = NewCard() }, true));
            Assert.Throws<EncoreNetException>(() => prescription.SendToMedia(new MediaDescriptor { TransportMedia = MCTransportTypes.Modem, MediaID = NewCard() }, true));
            // Bumping the stored checksum makes it disagree with the settings, so even an allowed
            // SD card send throws.
            prescription.Data.CheckSum++;
            Assert.Throws<EncoreNetException>(() => prescription.SendToMedia(new MediaDescriptor { TransportMedia = MCTransportTypes.SDCard, MediaID = NewCard() }, true));
            // None of the refused sends leaves a history row.
            Assert.Empty(Database.PrescriptionHistory);
        }

        [Fact]
        public void SendToMedia_SDCard_WritesCardRecordsHistoryAndPublishesDelivery()
        {
            TestHost.Reset();
            DeviceRxBO prescription = SavedCpap();
            prescription.Data.PrescriptionType = PrescriptionTypes.SDCard;
            string card = NewCard();
            // Events published by the earlier save are cleared, so the single-event assertion
            // counts only the delivery.
            Database.PublishedEvents.Clear();

            Assert.Equal(MediaControllerStatus.Success, prescription.SendToMedia(new MediaDescriptor { TransportMedia = MCTransportTypes.SDCard, MediaID = card }, true));

            Assert.Equal("PatientID=" + TestHost.Patient.AssociatedPerson.GUID, File.ReadAllText(Path.Combine(card, "PatientID.txt")));
            Assert.Contains("CPAP=9.5", File.ReadAllText(Path.Combine(card, "Patient.txt")));
            // The history row is the prescription ID, the type and the name of the logged-in user.
            Assert.Equal((prescription.Data.ID, PrescriptionTypes.SDCard, "clinician"), Assert.Single(Database.PrescriptionHistory));
            DevicePrescriptionDeliveredEvent delivered = Assert.IsType<DevicePrescriptionDeliveredEvent>(Assert.Single(Database.PublishedEvents));
            Assert.Equal(prescription.Data.InteractionGUID, delivered.InteractionGuid);
            // Sending again to a fresh card also succeeds, so one prescription can be delivered
            // more than once.
            Assert.Equal(MediaControllerStatus.Success, prescription.SendToMedia(new MediaDescriptor { TransportMedia = MCTransportTypes.SDCard, MediaID = NewCard() }, true));
        }

        [Fact]
        public void SendToMedia_SmartCard_ErasesThenWritesAndRecordsHistory()
        {
            TestHost.Reset();
            DeviceRxBO prescription = SavedCpap();
            string card = NewCard();
            // This file was not written by the send, so its removal shows that the smart-card send
            // empties the card first.
            File.WriteAllText(Path.Combine(card, "Old.txt"), "old");
            Database.PublishedEvents.Clear();

            Assert.Equal(MediaControllerStatus.Success, prescription.SendToMedia(new MediaDescriptor { TransportMedia = MCTransportTypes.SmartCard, MediaID = card }, false));

            Assert.False(File.Exists(Path.Combine(card, "Old.txt")));
            Assert.True(File.Exists(Path.Combine(card, "PatientID.txt")));
            // The history type is SmartCard even though the prescription type was never set to it.
            Assert.Equal(PrescriptionTypes.SmartCard, Assert.Single(Database.PrescriptionHistory).Type);
            // Unlike the SD card send, this one publishes no delivery event.
            Assert.Empty(Database.PublishedEvents);
        }

        [Fact]
        public void SendToMedia_FailedWrite_RecordsNoHistory()
        {
            TestHost.Reset();
            DeviceRxBO prescription = SavedCpap();

            // MediaID names a subfolder that does not exist. The write fails, and the send returns
            // WriteFailed instead of throwing.
            Assert.Equal(MediaControllerStatus.WriteFailed, prescription.SendToMedia(new MediaDescriptor { TransportMedia = MCTransportTypes.SDCard, MediaID = Path.Combine(NewCard(), "absent") }, true));

            Assert.Empty(Database.PrescriptionHistory);
        }

        [Fact]
        public void IsSerialNumberValid_ChecksTheDevicesSerialNumberType()
        {
            TestHost.Reset();
            DeviceRxBO prescription = TestHost.NewPrescription("REMstarPro60Series", "P1234567890", "CPAP");
            Assert.True(prescription.IsSerialNumberValid());

            // A serial number of the form used for the bi-level device in other tests does not
            // match this device's serial-number type.
            prescription.Data.Equipment.SerialNumber = "M123456789";

            Assert.False(prescription.IsSerialNumberValid());
        }

        [Fact]
        public void SendRxOutsideEncore_MarksRecordsAndRequestsSync()
        {
            TestHost.Reset();
            DeviceRxBO prescription = SavedCpap();

            prescription.SendRxOutsideEncore();

            Assert.Equal(PrescriptionTypes.OutsideEncore, prescription.Data.PrescriptionType);
            Assert.Equal((prescription.Data.ID, PrescriptionTypes.OutsideEncore, "clinician"), Assert.Single(Database.PrescriptionHistory));
            // Last is used because the save may already have published other events.
            RxPCMSyncRequest request = Assert.IsType<RxPCMSyncRequest>(Database.PublishedEvents.Last());
            Assert.Equal(TestHost.Patient.AssociatedPerson.GUID, request.PatientGuid);
        }

        [Fact]
        public void InsertPrescriptionHistory_UnderLoggedInUserAndPublishesDirectDelivery()
        {
            TestHost.Reset();
            DeviceRxBO prescription = SavedCpap();
            prescription.Data.PrescriptionType = PrescriptionTypes.Direct;
            // A second user, person 50 in office 8, becomes the current principal after the save.
            TestHost.Login(TestHost.AddUser("therapist", 50, 8, Encore.DataContainers.Security.EncoreRoleType.Clinician));

            prescription.InsertPrescriptionHistory();

            // History is attributed to the current principal, not to the user who saved the
            // prescription.
            Assert.Equal((prescription.Data.ID, PrescriptionTypes.Direct, "therapist"), Assert.Single(Database.PrescriptionHistory));
            Assert.IsType<DevicePrescriptionDeliveredEvent>(Database.PublishedEvents.Last());
        }

        [Fact]
        public void ProcessDecomissionedModem_OnlyWithModemSettings()
        {
            TestHost.Reset();
            DeviceRxBO withoutModem = SavedCpap();
            // Without a UseModem setting the call changes nothing: the checksum is kept and no
            // history is written.
            int checksum = withoutModem.Data.CheckSum;
            withoutModem.ProcessDecomissionedModem();
            Assert.Equal(checksum, withoutModem.Data.CheckSum);
            Assert.Empty(Database.PrescriptionHistory);

            // The extra settings are ID and value pairs handed to NewPrescription.
            DeviceRxBO prescription = TestHost.NewPrescription("REMstarPro60Series", "P1234567890", "CPAP", "UseModem", 1, "EncoreID", "E42");
            Assert.True(prescription.Save("clinician", 0).IsValid);
            prescription.Data.PrescriptionType = PrescriptionTypes.Modem;

            prescription.ProcessDecomissionedModem();

            // Both modem settings are reset, the flag to 0 and the ID to an empty string.
            Assert.Equal((0, ""), ((int)prescription.Data.DeviceRxSettings[0]["UseModem"].CurrentValue, (string)prescription.Data.DeviceRxSettings[0]["EncoreID"].CurrentValue));
            Assert.Equal((DeviceSupportType.OutSideEncore, PrescriptionTypes.Standard), (prescription.Data.CurrentSupportType, prescription.Data.PrescriptionType));
            // The stored checksum is recomputed over the cleared settings, so it matches a fresh
            // calculation.
            Assert.Equal(prescription.CalculateChecksum(), prescription.Data.CheckSum);
            Assert.Equal((prescription.Data.ID, PrescriptionTypes.Standard, "clinician"), Assert.Single(Database.PrescriptionHistory));
            // One modem-info update records the cleared values, the new checksum and the
            // interaction ID.
            Assert.Equal((0, "", prescription.Data.CheckSum, prescription.Data.InteractionID), Assert.Single(Database.ModemInfoUpdates));
        }
    }
}
