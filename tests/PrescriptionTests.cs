/*
 * Checks that equipment and humidifier, mask and accessory prescriptions save into their tables
 * and load back the same data objects. It also checks how a save fills an unset prescriber and
 * creator. Rx seeds each table with another patient's record, so the saved record lands at index 1
 * with ID 2 and interaction 6, which the load calls then look up. AssertSaved checks that position
 * and the resolved prescriber ID and GUID. Person 10 is the sleep doctor and person 20 the
 * logged-in clinician set up by TestHost.Reset.
 */
using System;
using System.Collections.Generic;
using Encore.DAL.SqlServer;
using Encore.DataContainers.Prescription;
using Xunit;

namespace Encore.BL.TherapyData.Tests
{
    /// <summary>
    /// Saves and loads of equipment and of humidifier, mask and accessory prescriptions.
    /// </summary>
    public class PrescriptionTests
    {
        /// <summary>
        /// Person ID that TestHost.Reset gives the logged-in "clinician" user; an unset creator is
        /// expected to become this.
        /// </summary>
        private const int ClinicianID = 20;
        /// <summary>
        /// Fixed GUID paired with any nonzero prescriber, so a kept GUID can be told apart from one
        /// copied off the sleep doctor.
        /// </summary>
        private static readonly Guid PresetGuid = new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301");

        [Fact]
        public void Equipment_LoadByDescriptionFindsSaved()
        {
            TestHost.Reset();
            Equipment equipment = new Equipment { Data = new EquipmentData { EquipmentType = EquipmentType.Mask, Description = "Mirage", SerialNumber = "M1" } };

            equipment.Save();

            // Assert.Same shows the load returns the very data object that was saved.
            Assert.Same(equipment.Data, Stored.Loaded<Equipment>(e => e.LoadByDescription(EquipmentType.Mask, "Mirage")).Data);
        }

        /// <summary>
        /// Humidifier rows: prescriber 0 takes the sleep doctor's ID 10, a set prescriber 33 is
        /// kept, and with no sleep doctor it stays 0 with an empty GUID.
        /// </summary>
        [Theory]
        [InlineData(0, true, TestHost.SleepDoctorID)]
        [InlineData(33, true, 33)]
        [InlineData(0, false, 0)]
        public void Humidifier_PrescriberFromSleepDoctorOnlyWhenUnset(int prescriber, bool sleepDoctor, int expectedPrescriber)
        {
            TestHost.Reset();
            HumidifierPrescription rx = new HumidifierPrescription { Data = Rx(Database.HumidifierPrescriptions, prescriber, 0, sleepDoctor) };

            rx.Save();

            AssertSaved(Database.HumidifierPrescriptions, rx.Data, expectedPrescriber);
            // Interaction 6 and ID 2 follow from the record seeded by Rx.
            Assert.Same(rx.Data, Stored.Loaded<HumidifierPrescription>(h => h.LoadByInteractionID(6)).Data);
            Assert.Same(rx.Data, Stored.Loaded<HumidifierPrescription>(h => h.LoadByPrescriptionID(2)).Data);
            Assert.Same(rx.Data, Stored.Loaded<HumidifierPrescription>(h => h.LoadByPatientID(TestHost.PatientID)).Data);
        }

        /// <summary>
        /// Mask rows: prescriber 33 is replaced by the sleep doctor even when set, while creator 44
        /// is kept. Creator 0 becomes 20 whether or not a sleep doctor exists.
        /// </summary>
        [Theory]
        [InlineData(0, 0, true, TestHost.SleepDoctorID, ClinicianID)]
        [InlineData(33, 44, true, TestHost.SleepDoctorID, 44)]
        [InlineData(0, 0, false, 0, ClinicianID)]
        public void Mask_PrescriberAlwaysFromSleepDoctorCreatorWhenUnset(int prescriber, int creator, bool sleepDoctor, int expectedPrescriber, int expectedCreator)
        {
            TestHost.Reset();
            MaskPrescription rx = new MaskPrescription { Data = Rx(Database.MaskPrescriptions, prescriber, creator, sleepDoctor) };

            rx.Save();

            AssertSaved(Database.MaskPrescriptions, rx.Data, expectedPrescriber);
            Assert.Equal(expectedCreator, rx.Data.CreatedByPersonID);
            Assert.Same(rx.Data, Stored.Loaded<MaskPrescription>(m => m.LoadByInteractionID(6)).Data);
            Assert.Same(rx.Data, Stored.Loaded<MaskPrescription>(m => m.LoadByPrescriptionID(2)).Data);
            Assert.Same(rx.Data, Stored.Loaded<MaskPrescription>(m => m.LoadByPatientID(TestHost.PatientID)).Data);
        }

        /// <summary>
        /// Accessory rows: a set prescriber and creator are both kept; unset ones take the sleep
        /// doctor and the logged-in clinician.
        /// </summary>
        [Theory]
        [InlineData(0, 0, true, TestHost.SleepDoctorID, ClinicianID)]
        [InlineData(33, 44, true, 33, 44)]
        [InlineData(0, 0, false, 0, ClinicianID)]
        public void Accessory_PrescriberFromSleepDoctorAndCreatorOnlyWhenUnset(int prescriber, int creator, bool sleepDoctor, int expectedPrescriber, int expectedCreator)
        {
            TestHost.Reset();
            AccessoryPrescription rx = new AccessoryPrescription { Data = Rx(Database.AccessoryPrescriptions, prescriber, creator, sleepDoctor) };

            rx.Save();

            AssertSaved(Database.AccessoryPrescriptions, rx.Data, expectedPrescriber);
            Assert.Equal(expectedCreator, rx.Data.CreatedByPersonID);
            Assert.Same(rx.Data, Stored.Loaded<AccessoryPrescription>(a => a.LoadByInteractionID(6)).Data);
            Assert.Same(rx.Data, Stored.Loaded<AccessoryPrescription>(a => a.LoadByPrescriptionID(2)).Data);
        }

        /// <summary>
        /// A new prescription of the patient (prescriber with PresetGuid when set), another patient's in the table,
        /// and the patient's sleep doctor removed when asked.
        /// </summary>
        private static T Rx<T>(List<T> table, int prescriber, int creator, bool sleepDoctor) where T : PrescriptionData, new()
        {
            // Seeding puts another patient's record at index 0; the new record is not added here,
            // and Save appends it.
            Stored.Seed(table);
            if (!sleepDoctor)
            {
                // Clearing the sleep doctor leaves nothing to fill an unset prescriber from.
                TestHost.Patient.SleepDoc = null;
            }
            return new T
            {
                PatientID = TestHost.PatientID,
                PrescribedByPersonID = prescriber,
                PrescribedByPersonGuid = prescriber == 0 ? Guid.Empty : PresetGuid,
                CreatedByPersonID = creator
            };
        }

        private static void AssertSaved<T>(List<T> table, T data, int expectedPrescriber) where T : PrescriptionData
        {
            // Mirrors the rule under test: the sleep doctor's GUID when the ID is 10, Guid.Empty
            // when 0, otherwise PresetGuid.
            Guid expectedGuid = expectedPrescriber == TestHost.SleepDoctorID ? TestHost.Patient.SleepDoc.AssociatedPerson.GUID
                : expectedPrescriber == 0 ? Guid.Empty : PresetGuid;
            // Index 1 because Seed placed the other patient's record at index 0.
            Assert.Same(data, table[1]);
            Assert.Equal(expectedPrescriber, data.PrescribedByPersonID);
            Assert.Equal(expectedGuid, data.PrescribedByPersonGuid);
        }
    }
}
