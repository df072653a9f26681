/*
 * Runs the business layer end to end: it seeds the Database tables with one patient, a sleep
 * doctor, a clinician and the keys that link them, then makes that clinician the thread's
 * principal before any business object is built. It saves and reloads an ESS and a FOSQ
 * questionnaire and prints each score beside the reloaded one. It then saves a CPAP device
 * prescription, sends it to a folder that plays the SD card, and prints every file found there.
 * The IDs seeded first are the ones the later calls pass in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Encore.BL.TherapyData;
using Encore.DAL.SqlServer;
using Encore.DataContainers;
using Encore.DataContainers.People;
using Encore.DataContainers.Prescription;
using Encore.DataContainers.Security;
using Encore.MediaController.Common;

namespace Example
{
    /// <summary>
    /// Plays the host application: fills the database stand-in, logs a clinician in and calls the business objects.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the example; the first argument is the folder that stands for the SD card.
        /// </summary>
        public static void Main(string[] args)
        {
            // With an argument, that folder is created if missing or reused as it is; without one,
            // a new temporary folder with an sdcard prefix is made, and either way the absolute
            // path is kept.
            string sdCard = args.Length > 0 ? Directory.CreateDirectory(args[0]).FullName : Directory.CreateTempSubdirectory("sdcard").FullName;

            // A company office, a patient with a sleep doctor, and the clinician who logs in
            Patient patient = new Patient { SleepDoc = new Physician() };
            patient.AssociatedPerson.Id = 1;
            patient.AssociatedPerson.GUID = Guid.NewGuid();
            patient.SleepDoc.AssociatedPerson.Id = 10;
            patient.SleepDoc.AssociatedPerson.GUID = Guid.NewGuid();
            Database.Patients[1] = patient;
            // Patient 1 belongs to company 100, the clinician's CompanyId below, and sleep doctor
            // 10 and clinician 20 both map to office 7.
            Database.PatientCompanies[1] = 100;
            Database.TimeZoneOffsets[1] = -5;
            Database.OfficeByPerson[10] = 7;
            Database.OfficeByPerson[20] = 7;
            // The key pairs the Mode and ModeAttribute values of the prescription below and maps
            // to 1, the value of UnitModes.CPAP.
            Database.TherapyModes[("CPAP", "CPAP")] = (int)UnitModes.CPAP;
            EncoreIdentity clinician = new EncoreIdentity { Name = "clinician", UserId = 20, CompanyId = 100, CompanyCountry = GeopoliticalArea.US };
            clinician.Roles.Add(EncoreRoleType.Clinician);
            Database.Identities["clinician"] = clinician;
            Database.UserProfiles["clinician"] = new UserPersonProfile { WhoAmI = new Person { Id = 20, FirstName = "Ada", LastName = "Clark" } };
            Database.AccessLevels[("clinician", 1)] = AccessLevelTypes.Full;
            Thread.CurrentPrincipal = new EncorePrincipal(clinician);

            ESS ess = new ESS { Data = new ESSData { PatientID = 1 } };
            FOSQ fosq = new FOSQ { Data = new FOSQData { PatientID = 1 } };
            // ESS gets questions 1 to 8 with answers number % 4, so 1, 2, 3, 0, 1, 2, 3, 0; FOSQ
            // gets all 30 with answers moved into 1 to 4, so question 4 answers 1 and question 5
            // answers 2.
            for (int number = 1; number <= 30; number++)
            {
                if (number <= 8)
                {
                    ess.Data.Questions.Add(new Question { QuestionNumber = number, Answer = number % 4 });
                }
                fosq.Data.Questions.Add(new Question { QuestionNumber = number, Answer = number % 4 + 1 });
            }
            ess.Save();
            fosq.Save();
            ESS loadedEss = new ESS();
            loadedEss.LoadByInteraction(ess.Data.InteractionID);
            FOSQ loadedFosq = new FOSQ();
            loadedFosq.LoadByPatient(1);
            Console.WriteLine("ESS score {0}, loaded back {1}", ess.Score, loadedEss.Data.Score);
            Console.WriteLine("FOSQ score {0}, loaded back {1}", fosq.Score, loadedFosq.Data.Score);

            DeviceRxBO prescription = new DeviceRxBO();
            prescription.Data = new DeviceRxData { PatientID = 1, Device = "REMstarPro60Series", InteractionTime = DateTime.Now };
            prescription.Data.Equipment.SerialNumber = "p1234567890";
            prescription.Data.DeviceRxSettings.Add(new Dictionary<string, DeviceRxSetting>
            {
                { "Mode", new DeviceRxSetting("Mode", typeof(string), "CPAP") },
                { "ModeAttribute", new DeviceRxSetting("ModeAttribute", typeof(string), "CPAP") },
                { "CPAP", new DeviceRxSetting("CPAP", typeof(decimal), 9.5m) }
            });
            bool modemShouldBeReset;
            bool clearTherapyDataWarning;
            prescription.Save(out modemShouldBeReset, out clearTherapyDataWarning);
            Console.WriteLine("Prescription {0} saved with checksum {1}", prescription.Data.ID, prescription.Data.CheckSum);

            MediaControllerStatus status = prescription.SendToMedia(new MediaDescriptor { TransportMedia = MCTransportTypes.SDCard, MediaID = sdCard }, true);
            Console.WriteLine("Sent to the SD card in {0}: {1}", sdCard, status);
            // Lists everything in the folder, so files already in a reused folder are printed too.
            foreach (string file in Directory.GetFiles(sdCard))
            {
                Console.WriteLine("{0}:{1}{2}", Path.GetFileName(file), Environment.NewLine, File.ReadAllText(file));
            }
        }
    }
}
