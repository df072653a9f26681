/*
 * Holds the shared state behind every test class. Reset clears each list and dictionary field of
 * the static Database class and refills the patient, company, time-zone and office entries, then
 * logs in the clinician. NewPrescription builds device prescriptions for patient 1, and Login sets
 * the thread principal. Because this state is static and the principal is thread-wide, the
 * assembly attribute disables parallel test runs, and a test must call Reset before relying on any
 * of it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Encore.DAL.SqlServer;
using Encore.DataContainers.People;
using Encore.DataContainers.Prescription;
using Encore.DataContainers.Security;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Encore.BL.TherapyData.Tests
{
    /// <summary>
    /// Plays the host: empties the database stand-in, fills in patient 1 of company 100 with sleep
    /// doctor 10 (office 7), and logs in clinician 20 ("clinician", office 8, Full access to patient 1).
    /// </summary>
    internal static class TestHost
    {
        public const int PatientID = 1;
        public const int CompanyID = 100;
        public const int SleepDoctorID = 10;

        /// <summary>
        /// Replaced on every Reset, so a reference kept from an earlier Reset points at a patient
        /// no longer in the tables.
        /// </summary>
        public static Patient Patient;
        public static EncoreIdentity Clinician;

        public static void Reset()
        {
            // Only public fields are read. A field that is neither a list nor a dictionary is left
            // unchanged.
            foreach (FieldInfo table in typeof(Database).GetFields())
            {
                (table.GetValue(null) as IList)?.Clear();
                (table.GetValue(null) as IDictionary)?.Clear();
            }

            Patient = new Patient { SleepDoc = new Physician() };
            Patient.AssociatedPerson.Id = PatientID;
            // New GUIDs on each reset, so tests compare against TestHost.Patient rather than fixed
            // values.
            Patient.AssociatedPerson.GUID = Guid.NewGuid();
            Patient.SleepDoc.AssociatedPerson.Id = SleepDoctorID;
            Patient.SleepDoc.AssociatedPerson.GUID = Guid.NewGuid();
            Patient.SleepDoc.AssociatedPerson.IsRegistered = true;
            Database.Patients[PatientID] = Patient;
            Database.PatientCompanies[PatientID] = CompanyID;
            // This offset surfaces as TimeZoneOffset=-5 in encoded device settings.
            Database.TimeZoneOffsets[PatientID] = -5;
            Database.OfficeByPerson[SleepDoctorID] = 7;

            // The clinician becomes the current principal only after the tables are filled.
            Clinician = AddUser("clinician", 20, 8, EncoreRoleType.Clinician);
            Login(Clinician);
        }

        public static EncoreIdentity AddUser(string name, int personID, int officeID, EncoreRoleType role)
        {
            EncoreIdentity identity = new EncoreIdentity { Name = name, UserId = personID, CompanyId = CompanyID };
            identity.Roles.Add(role);
            Database.Identities[name] = identity;
            Database.UserProfiles[name] = new UserPersonProfile { WhoAmI = new Person { Id = personID, FirstName = "Ada", LastName = "Clark" } };
            // Each added user gets Full access to patient 1 only, and its person is mapped to the
            // given office.
            Database.AccessLevels[(name, PatientID)] = AccessLevelTypes.Full;
            Database.OfficeByPerson[personID] = officeID;
            return identity;
        }

        /// <summary>
        /// A device prescription of patient 1 with Mode and ModeAttribute set to the mode, and the other settings given as ID, value pairs.
        /// </summary>
        public static DeviceRxBO NewPrescription(string device, string serialNumber, string mode, params object[] settings)
        {
            // Settings are read pairwise as ID then value. An odd count fails on settings[i + 1],
            // and a repeated ID, including Mode, fails in Dictionary.Add.
            DeviceRxBO prescription = new DeviceRxBO();
            prescription.Data = new DeviceRxData { PatientID = PatientID, Device = device, InteractionTime = DateTime.Now };
            prescription.Data.Equipment.SerialNumber = serialNumber;
            Dictionary<string, DeviceRxSetting> values = new Dictionary<string, DeviceRxSetting>();
            values.Add("Mode", new DeviceRxSetting("Mode", typeof(string), mode));
            values.Add("ModeAttribute", new DeviceRxSetting("ModeAttribute", typeof(string), mode));
            for (int i = 0; i < settings.Length; i += 2)
            {
                // The value's runtime type is recorded, so 9.5m becomes decimal and 1 becomes int.
                values.Add((string)settings[i], new DeviceRxSetting((string)settings[i], settings[i + 1].GetType(), settings[i + 1]));
            }
            // The single settings dictionary becomes entry 0, which tests read as
            // DeviceRxSettings[0].
            prescription.Data.DeviceRxSettings.Add(values);
            return prescription;
        }

        public static void Login(EncoreIdentity identity)
        {
            // Setting Thread.CurrentPrincipal changes who the code under test sees as the
            // logged-in user, for example the name written into history rows.
            Thread.CurrentPrincipal = new EncorePrincipal(identity);
        }
    }
}
