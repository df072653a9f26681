/*
 * Tests how DeviceRxBO saves, loads, checksums and checks prescriptions for corruption, using the
 * static Database tables and the TestHost fixture. Every test calls TestHost.Reset first, because
 * both are shared across tests. A test seeds the tables it needs, builds a prescription with Cpap
 * or TestHost.NewPrescription, and saves it through Save or one of DeviceRxBO's overloads. It then
 * asserts on the stored prescriptions, summaries, published events, notes, notifications, device
 * statuses and HL7 tables. Tests that save more than once depend on the order of the saves, since
 * each save sees the rows written by the earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Encore.DAL.Publisher.Events;
using Encore.DAL.SqlServer;
using Encore.DataContainers;
using Encore.DataContainers.Communications;
using Encore.DataContainers.Prescription;
using Encore.DataContainers.Security;
using Obtedex.HL7.HL7Encore.DataContainers;
using Xunit;

namespace Encore.BL.TherapyData.Tests
{
    /// <summary>
    /// Load and save jobs of DeviceRxBO.
    /// </summary>
    public class DeviceRxTests
    {
        /// <summary>
        /// Builds a single-pressure CPAP prescription whose serial is lower-case "p1234567890". The
        /// first save test shows it stored as "P1234567890", so saving upper-cases the serial
        /// number.
        /// </summary>
        private static DeviceRxBO Cpap(decimal pressure = 9.5m)
        {
            return TestHost.NewPrescription("REMstarPro60Series", "p1234567890", "CPAP", "CPAP", pressure);
        }

        /// <summary>
        /// Saves as the given user and fails the test on any validation result. It discards the
        /// modem-reset flag and returns only the clear-therapy-data warning, which the
        /// serial-number reassignment test checks.
        /// </summary>
        private static bool Save(DeviceRxBO prescription, string userName = "clinician")
        {
            bool modemShouldBeReset;
            bool clearTherapyDataWarning;
            Assert.True(prescription.Save(userName, out modemShouldBeReset, out clearTherapyDataWarning).IsValid);
            return clearTherapyDataWarning;
        }

        /// <summary>
        /// Adds up the ASCII byte values of the text; for example "AB" gives 65 + 66 = 131. The
        /// checksum test builds its expected value from these sums.
        /// </summary>
        private static int Ascii(string text)
        {
            return Encoding.ASCII.GetBytes(text).Sum(b => b);
        }

        /// <summary>
        /// Uses the overload without a user name; the stored creator is person 20, the same creator
        /// the import test gets for "clinician".
        /// </summary>
        [Fact]
        public void Save_StoresPrescriptionWithCreatorPrescriberChecksumSummaryEventNoteAndNotification()
        {
            TestHost.Reset();
            // Maps the CPAP mode pair to UnitModes.CPAP, so the summary carries that mode as its
            // fourth element.
            Database.TherapyModes[("CPAP", "CPAP")] = (int)UnitModes.CPAP;
            DeviceRxBO prescription = Cpap();
            bool modemShouldBeReset;
            bool clearTherapyDataWarning;

            Assert.True(prescription.Save(out modemShouldBeReset, out clearTherapyDataWarning).IsValid);

            DeviceRxData stored = Assert.Single(Database.DevicePrescriptions);
            Assert.Equal(20, stored.CreatedByPersonID);
            Assert.Equal(TestHost.SleepDoctorID, stored.PrescribedByPersonID);
            Assert.Equal(TestHost.Patient.SleepDoc.AssociatedPerson.GUID, stored.PrescribedByPersonGuid);
            Assert.Equal("P1234567890", stored.Equipment.SerialNumber);
            Assert.Equal(prescription.CalculateChecksum(), stored.CheckSum);
            Assert.False(clearTherapyDataWarning);
            // The summary tuple is min pressure, max pressure, auto flag, unit mode, last
            // prescription ID and a trailing null. A single 9.5 pressure fills both min and max.
            Assert.Equal((9.5m, 9.5m, false, (int)UnitModes.CPAP, stored.ID, (int?)null), Database.PrescriptionSummaries[TestHost.PatientID]);
            PatientPrescriptionChangedEvent changed = Assert.IsType<PatientPrescriptionChangedEvent>(Assert.Single(Database.PublishedEvents));
            Assert.Equal(TestHost.Patient.AssociatedPerson.GUID, changed.PatientGuid);
            Assert.Equal(stored.InteractionGUID, changed.InteractionGuid);
            ClinicianNote note = Assert.IsType<ClinicianNote>(Assert.Single(Database.Notes));
            Assert.Equal(NoteType.ClinicalCare, note.NoteType);
            Assert.Equal("A new prescription was created by Clark, Ada.", note.Text);
            PatientNotification notification = Assert.Single(Database.Notifications);
            Assert.Equal(NotificationType.Rx, notification.Type);
            Assert.Equal(note.Text, notification.Data);
            Assert.Equal(TestHost.PatientID, notification.Patient.AssociatedPerson.Id);
        }

        [Fact]
        public void Save_BySleepPhysicianOfTheSleepDoctorsOffice_PrescribesAndWritesPhysicianNote()
        {
            TestHost.Reset();
            // Logs in a sleep-physician user with person ID 30. The save then makes that user the
            // prescriber and writes a Clinical PhysicianNote instead of a ClinicalCare
            // ClinicianNote.
            TestHost.Login(TestHost.AddUser("doctor", 30, 7, EncoreRoleType.SleepPhysician));
            DeviceRxBO prescription = Cpap();

            Save(prescription, "doctor");

            Assert.Equal(30, prescription.Data.PrescribedByPersonID);
            Assert.Equal(NoteType.Clinical, Assert.IsType<PhysicianNote>(Assert.Single(Database.Notes)).NoteType);
        }

        [Fact]
        public void Save_WithoutAccessOrFromPersonalCareAccount_WritesNoNoteOrNotification()
        {
            TestHost.Reset();
            // The first save runs with no access level at all. The second has Admin access but
            // comes from a personal-care-account office. Neither writes a note or a notification.
            Database.AccessLevels.Clear();
            Save(Cpap());
            Database.AccessLevels[("clinician", TestHost.PatientID)] = AccessLevelTypes.Admin;
            TestHost.Clinician.OfficeType = OfficeTypes.PersonalCareAccount;
            Save(Cpap());

            Assert.Empty(Database.Notes);
            Assert.Empty(Database.Notifications);
        }

        [Fact]
        public void Save_ForFrenchCompany_WritesNoteAndRestoresCulture()
        {
            TestHost.Reset();
            // A company country of MQ yields the French note text. The UI culture must be the same
            // before and after Save.
            TestHost.Clinician.CompanyCountry = GeopoliticalArea.MQ;
            CultureInfo culture = CultureInfo.CurrentUICulture;

            Save(Cpap());

            Assert.Equal("Une nouvelle prescription a été créée par Clark, Ada.", Assert.Single(Database.Notes).Text);
            Assert.Equal(culture, CultureInfo.CurrentUICulture);
        }

        [Fact]
        public void Save_RxDownload_IsCreatedByRxDownloadUserWithoutEventNoteOrNotification()
        {
            TestHost.Reset();
            TestHost.AddUser("RxDownloadUser", 40, 9, EncoreRoleType.Clinician);
            DeviceRxBO prescription = Cpap();
            // An RxDownload prescription is credited to the RxDownloadUser, person 40. It
            // publishes no event and writes no note or notification.
            prescription.Data.PrescriptionType = PrescriptionTypes.RxDownload;

            Save(prescription);

            Assert.Equal(40, prescription.Data.CreatedByPersonID);
            Assert.Empty(Database.PublishedEvents);
            Assert.Empty(Database.Notes);
            Assert.Empty(Database.Notifications);
        }

        [Fact]
        public void Save_WarnsToClearTherapyDataOnlyWhenSerialNumberWasLastAssignedToAnotherPatient()
        {
            TestHost.Reset();
            Assert.False(Save(Cpap()));
            Assert.False(Save(Cpap()));
            // Two saves for the same patient raise no warning. Moving only the latest stored
            // record to patient 2 makes the third save warn, so the check looks at the last record
            // holding this serial.
            Database.DevicePrescriptions.Last().PatientID = 2;

            Assert.True(Save(Cpap()));
        }

        /// <summary>
        /// Each row holds the mode, flat ID/value pairs, the expected min and max pressure, and the
        /// auto flag. CPAP uses its 8 for both ends and ignores MinPressure. Bilevel takes EPAP 6
        /// and IPAP 12 over Min/MaxPressure 4/20. AutoCPAP uses MinPressure/MaxPressure 4/20 and is
        /// auto.
        /// </summary>
        public static IEnumerable<object[]> SummaryCases()
        {
            yield return new object[] { "CPAP", new object[] { "CPAP", 8m, "MinPressure", 4m }, 8m, 8m, false };
            yield return new object[] { "Bilevel", new object[] { "EPAP", 6m, "IPAP", 12m, "MinPressure", 4m, "MaxPressure", 20m }, 6m, 12m, false };
            yield return new object[] { "AutoCPAP", new object[] { "MinPressure", 4m, "MaxPressure", 20m }, 4m, 20m, true };
        }

        [Theory]
        [MemberData(nameof(SummaryCases))]
        public void Save_SummaryValues(string mode, object[] settings, decimal minPressure, decimal maxPressure, bool isAutoMode)
        {
            TestHost.Reset();
            // Only the AutoCPAP row uses this mapping; it is set for every row so each run starts
            // from the same table.
            Database.TherapyModes[("AutoCPAP", "AutoCPAP")] = (int)UnitModes.AutoNasalCPAP;
            DeviceRxBO prescription = TestHost.NewPrescription("REMstarAutoPR", "P1234567890", mode, settings);

            Save(prescription);

            var summary = Database.PrescriptionSummaries[TestHost.PatientID];
            Assert.Equal((minPressure, maxPressure, isAutoMode), (summary.MinPressure, summary.MaxPressure, summary.IsAutoMode));
        }

        [Fact]
        public void Save_AutoTrial_SummarisesTrialPressuresAndIssuesTrialDays()
        {
            TestHost.Reset();
            // The device starts with 3 auto-trial days used.
            Database.DeviceStatuses["P1234567890"] = new DeviceStatusDataContainer { SerialNumber = "P1234567890", AutoTrialRxDaysUsed = 3 };
            DeviceRxBO prescription = Cpap(8m);
            // AutoTrial=1 with a 14-day duration and a 5 to 15 range is added on top of the CPAP 8
            // pressure.
            foreach (DeviceRxSetting setting in new[] { new DeviceRxSetting("AutoTrial", typeof(int), 1), new DeviceRxSetting("AutoTrialDuration", typeof(int), 14), new DeviceRxSetting("AutoTrialMin", typeof(decimal), 5m), new DeviceRxSetting("AutoTrialMax", typeof(decimal), 15m) })
            {
                prescription.Data.DeviceRxSettings[0].Add(setting.ID, setting);
            }

            Save(prescription);

            var summary = Database.PrescriptionSummaries[TestHost.PatientID];
            // The summary takes the trial range 5/15 rather than the CPAP 8. The device status
            // gets 14 days issued, matching AutoTrialDuration, and its used days are reset from 3
            // to 0.
            Assert.Equal((5m, 15m), (summary.MinPressure, summary.MaxPressure));
            Assert.Equal((14, 0), (Database.DeviceStatuses["P1234567890"].AutoTrialRxDaysIssued, Database.DeviceStatuses["P1234567890"].AutoTrialRxDaysUsed));
        }

        [Fact]
        public void Save_BiLevelTrial_MakesCandidateTrialActive()
        {
            TestHost.Reset();
            // Saving a BiLevelTrial prescription for a candidate patient moves that patient out of
            // the candidates. The patient is then recorded with the company ID as an active trial.
            Database.BiLevelTrialCandidates.Add(TestHost.PatientID);

            Save(TestHost.NewPrescription("BiPAPAutoMSeries", "M123456789", "BiLevelTrial", "EPAP", 5m, "IPAP", 10m));

            Assert.Empty(Database.BiLevelTrialCandidates);
            Assert.Equal((TestHost.PatientID, TestHost.CompanyID), Assert.Single(Database.ActiveBiLevelTrials));
        }

        [Fact]
        public void Save_HL7DisabledOrWithoutRequiredActiveOrder_DoesNothing()
        {
            TestHost.Reset();
            Database.HL7Orders[3] = new HL7Order { InteractionID = 60 };
            Database.ActiveHL7Orders[TestHost.PatientID] = 3;
            // The first save has HL7 disabled. The second enables it with OnlyActiveOrders but
            // clears the active order, so neither save sends an interaction or leaves one pending.
            Database.HL7Settings[TestHost.CompanyID] = new HL7Settings { HL7Enabled = false, PollForPrescriptions = true, ResultsTrigger = "aut" };
            Save(Cpap());
            Database.ActiveHL7Orders.Clear();
            Database.HL7Settings[TestHost.CompanyID] = new HL7Settings { HL7Enabled = true, PollForPrescriptions = true, OnlyActiveOrders = true, ResultsTrigger = "aut" };
            Save(Cpap());

            Assert.Empty(Database.SentHL7Interactions);
            Assert.Empty(Database.PendingPrescriptionInteractions);
        }

        [Fact]
        public void Save_HL7ActiveOrderWithAutomaticResults_MarksOrderSentAndOnlyThisPrescriptionPending()
        {
            TestHost.Reset();
            Database.Devices["REMstarPro60Series"] = 4;
            Database.TherapyModes[("CPAP", "CPAP")] = (int)UnitModes.CPAP;
            Database.HL7Orders[3] = new HL7Order { InteractionID = 60 };
            Database.ActiveHL7Orders[TestHost.PatientID] = 3;
            // The trigger here is "AUT", while the import test uses "aut" and also leaves an
            // interaction pending, so both spellings lead to automatic results.
            Database.HL7Settings[TestHost.CompanyID] = new HL7Settings { HL7Enabled = true, PollForPrescriptions = true, OnlyActiveOrders = true, ResultsTrigger = "AUT" };
            DeviceRxBO first = Cpap();
            Save(first);
            DeviceRxBO second = Cpap();

            Save(second);

            // Both saves send interaction 60, the order's own. The order update records that
            // interaction, device 4, the CPAP unit mode, the company and the user.
            Assert.Equal(new[] { 60, 60 }, Database.SentHL7Interactions);
            Assert.Equal((60, 4, (int)UnitModes.CPAP, TestHost.CompanyID, "clinician"), Database.HL7OrderUpdates.Last());
            // Only the second save's interaction stays pending, so each save replaces the previous
            // pending one.
            Assert.Equal(second.Data.InteractionID, Assert.Single(Database.PendingPrescriptionInteractions));
        }

        [Fact]
        public void Save_HL7NotificationResults_ReplaceUnreadHL7OrderNotification()
        {
            TestHost.Reset();
            Database.HL7Settings[TestHost.CompanyID] = new HL7Settings { HL7Enabled = true, PollForPrescriptions = true, ResultsTrigger = "not" };
            // With no access level, Save writes no Rx note or notification of its own, so the
            // count of 2 is due only to the replacement.
            Database.AccessLevels.Clear();
            PatientNotification unread = new PatientNotification { ID = 1, Category = NotificationCategory.Clinical, Type = NotificationType.HL7Order, Patient = TestHost.Patient };
            PatientNotification other = new PatientNotification { ID = 2, Category = NotificationCategory.Clinical, Type = NotificationType.Rx, Patient = TestHost.Patient };
            Database.Notifications.AddRange(new[] { unread, other });

            Save(Cpap());

            Assert.Equal(2, Database.Notifications.Count);
            Assert.Contains(other, Database.Notifications);
            // The unread HL7Order notification is replaced by a new object whose Data is the
            // device name. The Rx notification is kept.
            PatientNotification inserted = Database.Notifications.Single(n => n.Type == NotificationType.HL7Order);
            Assert.NotSame(unread, inserted);
            Assert.Equal("REMstarPro60Series", inserted.Data);
            Assert.Same(TestHost.Patient, inserted.Patient);
        }

        [Fact]
        public void SaveImport_UsesGivenPrescriberAndCreatorsCompanyForHL7()
        {
            TestHost.Reset();
            // The HL7 settings are looked up under the creator's company 200, not the fixture's
            // company.
            TestHost.Clinician.CompanyId = 200;
            Database.HL7Settings[200] = new HL7Settings { HL7Enabled = true, PollForPrescriptions = true, ResultsTrigger = "aut" };
            DeviceRxBO prescription = Cpap();

            // The import overload takes the creator's user name and prescriber 30. It updates the
            // summary and leaves the interaction pending without an active order or
            // OnlyActiveOrders, and it writes no note.
            Assert.True(prescription.Save("clinician", 30).IsValid);

            DeviceRxData stored = Assert.Single(Database.DevicePrescriptions);
            Assert.Equal((20, 30), (stored.CreatedByPersonID, stored.PrescribedByPersonID));
            Assert.Equal(prescription.CalculateChecksum(), stored.CheckSum);
            Assert.Equal(stored.ID, Database.PrescriptionSummaries[TestHost.PatientID].LastRxID);
            Assert.Equal(stored.InteractionID, Assert.Single(Database.PendingPrescriptionInteractions));
            Assert.Empty(Database.Notes);
        }

        [Fact]
        public void Save_FailureInsideTransaction_RollsBackAndRethrows()
        {
            TestHost.Reset();
            Database.HL7Settings[TestHost.CompanyID] = new HL7Settings { HL7Enabled = true, PollForPrescriptions = true };
            // Active order 99 has no HL7Orders entry, so both save overloads throw. The asserts
            // that follow show that nothing the transaction wrote remains.
            Database.ActiveHL7Orders[TestHost.PatientID] = 99;

            Assert.Throws<NullReferenceException>(() => Save(Cpap()));
            Assert.Throws<NullReferenceException>(() => Cpap().Save("clinician", 30));

            Assert.Empty(Database.DevicePrescriptions);
            Assert.Empty(Database.PrescriptionSummaries);
            Assert.Empty(Database.PublishedEvents);
            Assert.Empty(Database.Notes);
        }

        [Fact]
        public void Loads_ReturnTheStoredPrescription()
        {
            TestHost.Reset();
            DeviceRxBO saved = Cpap();
            Save(saved);
            DeviceRxBO loaded = new DeviceRxBO();

            // Each loader in turn must land on the same stored record.
            loaded.LoadByInteractionID(saved.Data.InteractionID);
            Assert.Equal(saved.Data.ID, loaded.Data.ID);
            loaded.LoadByInteractionGuid(saved.Data.InteractionGUID);
            Assert.Equal(saved.Data.ID, loaded.Data.ID);
            loaded.LoadByPrescriptionID(saved.Data.ID);
            Assert.Equal(saved.Data.InteractionID, loaded.Data.InteractionID);
            loaded.LoadByPatientID(TestHost.PatientID);
            Assert.Equal(saved.Data.ID, loaded.Data.ID);
            Assert.False(loaded.CheckIfCorrupted());
        }

        [Fact]
        public void LoadByPatientID_NoneOrLegacyPrescription_ConvertedOnlyWhenQueuedAndNotPending()
        {
            TestHost.Reset();
            DeviceRxBO prescription = new DeviceRxBO();
            prescription.LoadByPatientID(TestHost.PatientID);
            // With no stored prescription, the loaded data has InteractionID 0.
            Assert.Equal(0, prescription.Data.InteractionID);

            // A legacy record with ID 1 is inserted directly, without an interaction. It loads
            // unchanged until a recalculation entry is queued for the patient.
            DeviceRxData legacy = Cpap().Data;
            legacy.ID = 1;
            Database.DevicePrescriptions.Add(legacy);
            prescription.LoadByPatientID(TestHost.PatientID);
            Assert.Equal(0, prescription.Data.InteractionID);

            Database.RecalculationQueue.Add((5, TestHost.PatientID, RecalculationTypes.DataToMDCi, false));
            prescription.LoadByPatientID(TestHost.PatientID);

            // Once a DataToMDCi entry is queued, loading converts the record. It gains an
            // interaction, keeps its 9.5 pressure, empties the queue and stores a second
            // prescription row.
            Assert.NotEqual(0, prescription.Data.InteractionID);
            Assert.Equal(9.5m, prescription.Data.DeviceRxSettings[0]["CPAP"].CurrentValue);
            Assert.Empty(Database.RecalculationQueue);
            Assert.Equal(2, Database.DevicePrescriptions.Count);
        }

        [Fact]
        public void CalculateChecksum_SumsSettingIDsAndValuesWithDecimalsToOneDigit()
        {
            TestHost.Reset();
            // The checksum sums ID plus value for each setting: Mode=CPAP, ModeAttribute=CPAP and
            // CPAP=10.0. The 10m value is written with one decimal digit, so 9.5 and 9.50 give the
            // same checksum.
            int expected = Ascii("ModeCPAP") + Ascii("ModeAttributeCPAP") + Ascii("CPAP10.0");

            Assert.Equal(expected, Cpap(10m).CalculateChecksum());
            Assert.Equal(Cpap(9.5m).CalculateChecksum(), Cpap(9.50m).CalculateChecksum());
        }

        [Fact]
        public void CheckIfCorrupted_WhenSettingsNoLongerMatchStoredChecksum()
        {
            TestHost.Reset();
            DeviceRxBO prescription = Cpap();
            Save(prescription);
            Assert.False(prescription.CheckIfCorrupted());

            // Changing a setting after saving makes the recalculated checksum differ from the
            // stored one.
            prescription.Data.DeviceRxSettings[0]["CPAP"].CurrentValue = 12m;

            Assert.True(prescription.CheckIfCorrupted());
        }
    }
}
