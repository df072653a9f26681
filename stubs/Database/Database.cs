// Stand-in for the Encore SQL Server database: in-memory tables that the host program and tests fill directly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Encore.DAL.Publisher.Events;
using Encore.DataContainers;
using Encore.DataContainers.Communications;
using Encore.DataContainers.People;
using Encore.DataContainers.Prescription;
using Encore.DataContainers.Security;
using Obtedex.HL7.HL7Encore.DataContainers;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// The in-memory tables of the Encore database and the record logic shared by the data-access classes.
    /// </summary>
    public static class Database
    {
        public static readonly List<ESSData> ESS = new List<ESSData>();
        public static readonly List<FOSQData> FOSQ = new List<FOSQData>();
        public static readonly List<ShortFOSQData> ShortFOSQ = new List<ShortFOSQData>();
        public static readonly List<FollowUpData> FollowUps = new List<FollowUpData>();
        public static readonly List<PhoneInComplianceData> PhoneInCompliance = new List<PhoneInComplianceData>();
        public static readonly List<ComplianceVICData> ComplianceVIC = new List<ComplianceVICData>();
        public static readonly List<ComplianceVIC90Data> ComplianceVIC90 = new List<ComplianceVIC90Data>();
        public static readonly List<EquipmentData> Equipment = new List<EquipmentData>();
        public static readonly List<HumidifierPrescriptionData> HumidifierPrescriptions = new List<HumidifierPrescriptionData>();
        public static readonly List<MaskPrescriptionData> MaskPrescriptions = new List<MaskPrescriptionData>();
        public static readonly List<AccessoryPrescriptionData> AccessoryPrescriptions = new List<AccessoryPrescriptionData>();
        public static readonly List<DeviceRxData> DevicePrescriptions = new List<DeviceRxData>();
        public static readonly List<(int PrescriptionID, PrescriptionTypes Type, string UserName)> PrescriptionHistory = new List<(int PrescriptionID, PrescriptionTypes Type, string UserName)>();
        public static readonly Dictionary<int, Patient> Patients = new Dictionary<int, Patient>();
        public static readonly Dictionary<int, int> PatientCompanies = new Dictionary<int, int>();
        public static readonly List<int> BiLevelTrialCandidates = new List<int>();
        public static readonly List<(int PatientID, int CompanyID)> ActiveBiLevelTrials = new List<(int PatientID, int CompanyID)>();
        public static readonly Dictionary<string, EncoreIdentity> Identities = new Dictionary<string, EncoreIdentity>();
        public static readonly Dictionary<string, UserPersonProfile> UserProfiles = new Dictionary<string, UserPersonProfile>();
        public static readonly Dictionary<(string UserName, int PatientID), AccessLevelTypes> AccessLevels = new Dictionary<(string UserName, int PatientID), AccessLevelTypes>();
        public static readonly Dictionary<int, int> OfficeByPerson = new Dictionary<int, int>();
        public static readonly Dictionary<int, double> TimeZoneOffsets = new Dictionary<int, double>();
        public static readonly Dictionary<(string Mode, string ModeAttribute), int> TherapyModes = new Dictionary<(string Mode, string ModeAttribute), int>();
        public static readonly Dictionary<string, int> Devices = new Dictionary<string, int>();
        public static readonly Dictionary<string, DeviceStatusDataContainer> DeviceStatuses = new Dictionary<string, DeviceStatusDataContainer>();
        public static readonly Dictionary<int, DateTime> BiLevelTrialExpirations = new Dictionary<int, DateTime>();
        public static readonly List<(long QueueID, int PatientID, RecalculationTypes Type, bool IsPending)> RecalculationQueue = new List<(long QueueID, int PatientID, RecalculationTypes Type, bool IsPending)>();
        public static readonly Dictionary<int, HL7Settings> HL7Settings = new Dictionary<int, HL7Settings>();
        public static readonly Dictionary<int, HL7Order> HL7Orders = new Dictionary<int, HL7Order>();
        public static readonly Dictionary<int, int> ActiveHL7Orders = new Dictionary<int, int>();
        public static readonly List<int> SentHL7Interactions = new List<int>();
        public static readonly List<(int InteractionID, int DeviceID, int ModeID, int CompanyID, string UserName)> HL7OrderUpdates = new List<(int InteractionID, int DeviceID, int ModeID, int CompanyID, string UserName)>();
        public static readonly List<int> PendingPrescriptionInteractions = new List<int>();
        public static readonly List<PatientNotification> Notifications = new List<PatientNotification>();
        public static readonly List<Note> Notes = new List<Note>();
        public static readonly Dictionary<int, (decimal MinPressure, decimal MaxPressure, bool IsAutoMode, int TherapyMode, int LastRxID, int? TherapyMode2)> PrescriptionSummaries = new Dictionary<int, (decimal MinPressure, decimal MaxPressure, bool IsAutoMode, int TherapyMode, int LastRxID, int? TherapyMode2)>();
        public static readonly List<(int ModemEnabled, string EncoreID, int CheckSum, int InteractionID)> ModemInfoUpdates = new List<(int ModemEnabled, string EncoreID, int CheckSum, int InteractionID)>();
        public static readonly List<EncoreEvent> PublishedEvents = new List<EncoreEvent>();

        /// <summary>
        /// Saves a record: a new one (InteractionID 0, or as isNew tells) gets new IDs and a new GUID and is added; a known one replaces the stored one.
        /// </summary>
        public static void Save<T>(List<T> table, T record, Func<T, bool> isNew = null) where T : InteractionData
        {
            if (isNew == null ? record.InteractionID == 0 : isNew(record))
            {
                record.ID = table.Select(r => r.ID).DefaultIfEmpty(0).Max() + 1;
                record.InteractionID = NextInteractionID();
                record.InteractionGUID = Guid.NewGuid();
                table.Add(record);
                return;
            }

            int index = table.FindIndex(r => r.InteractionID == record.InteractionID);
            if (index < 0)
            {
                table.Add(record);
            }
            else
            {
                table[index] = record;
            }
        }

        /// <summary>
        /// The record of that interaction, null if none.
        /// </summary>
        public static T ByInteraction<T>(IEnumerable<T> table, int interactionID) where T : InteractionData
        {
            return table.FirstOrDefault(r => r.InteractionID == interactionID);
        }

        /// <summary>
        /// The record with that ID, null if none.
        /// </summary>
        public static T ByID<T>(IEnumerable<T> table, int id) where T : InteractionData
        {
            return table.FirstOrDefault(r => r.ID == id);
        }

        /// <summary>
        /// The patient's record with the highest ID, null if none.
        /// </summary>
        public static T LatestByPatient<T>(IEnumerable<T> table, int patientID) where T : InteractionData
        {
            return Latest(table.Where(r => r.PatientID == patientID));
        }

        /// <summary>
        /// The record with the highest ID, null if none.
        /// </summary>
        public static T Latest<T>(IEnumerable<T> records) where T : InteractionData
        {
            return records.OrderBy(r => r.ID).LastOrDefault();
        }

        /// <summary>
        /// All of the patient's questionnaires.
        /// </summary>
        public static IList<T> Questionnaires<T>(IEnumerable<T> table, int patientID) where T : QuestionnaireData
        {
            return table.Where(r => r.PatientID == patientID).ToList();
        }

        /// <summary>
        /// The questionnaires of that download (patient 0 means any patient).
        /// </summary>
        public static IList<T> Questionnaires<T>(IEnumerable<T> table, int patientID, int downloadInteractionID) where T : QuestionnaireData
        {
            return table.Where(r => (patientID == 0 || r.PatientID == patientID) && r.DownloadInteractionID == downloadInteractionID).ToList();
        }

        internal static Action TakeSnapshot()
        {
            List<Action> restores = new List<Action>();
            foreach (object table in Tables())
            {
                if (table is IList list)
                {
                    object[] rows = new object[list.Count];
                    list.CopyTo(rows, 0);
                    restores.Add(() =>
                    {
                        list.Clear();
                        foreach (object row in rows)
                        {
                            list.Add(row);
                        }
                    });
                }
                else if (table is IDictionary dictionary)
                {
                    DictionaryEntry[] entries = new DictionaryEntry[dictionary.Count];
                    dictionary.CopyTo(entries, 0);
                    restores.Add(() =>
                    {
                        dictionary.Clear();
                        foreach (DictionaryEntry entry in entries)
                        {
                            dictionary.Add(entry.Key, entry.Value);
                        }
                    });
                }
            }

            return () => restores.ForEach(restore => restore());
        }

        private static int NextInteractionID()
        {
            return Tables()
                .OfType<IEnumerable<InteractionData>>()
                .SelectMany(table => table)
                .Select(r => r.InteractionID)
                .DefaultIfEmpty(0)
                .Max() + 1;
        }

        private static IEnumerable<object> Tables()
        {
            return typeof(Database).GetFields(BindingFlags.Public | BindingFlags.Static).Select(field => field.GetValue(null));
        }
    }
}
