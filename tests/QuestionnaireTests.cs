/*
 * Tests scoring, saving and loading of ESS and FOSQ questionnaires, follow-up forms and compliance
 * records. Q builds an answer list from a compact "question:answer" string. Stored.Seed pre-fills
 * a table so the next save gets ID 2 and interaction 6. Stored.Loaded runs one load on a fresh
 * object, so Assert.Same shows that the stored record itself came back. PrescriptionTests also
 * uses the Stored helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Encore.DAL.SqlServer;
using Encore.DataContainers;
using Xunit;

namespace Encore.BL.TherapyData.Tests
{
    /// <summary>
    /// Scores, saves and loads of the questionnaires, follow-up forms and compliance records.
    /// </summary>
    public class QuestionnaireTests
    {
        [Fact]
        public void ESS_ScoresSumOfAnswersSavesAndLoads()
        {
            TestHost.Reset();
            Stored.Seed(Database.ESS);
            // The score is the plain sum of answers: 3+0+2+1+3+2+1+3 = 15.
            ESS ess = new ESS { Data = Q<ESSData>(1, 0, 0, "1:3 2:0 3:2 4:1 5:3 6:2 7:1 8:3") };

            ess.Save();

            Assert.Same(ess.Data, Database.ESS[1]);
            Assert.Equal(15, ess.Data.Score);
            Assert.Same(ess.Data, Stored.Loaded<ESS>(e => e.LoadByInteraction(6)).Data);
            Assert.Same(ess.Data, Stored.Loaded<ESS>(e => e.LoadByPatient(TestHost.PatientID)).Data);
        }

        [Fact]
        public void ESSList_LoadsByDownloadOrPatientAndSavesEach()
        {
            TestHost.Reset();
            // Patient 1 on download 5, patient 1 on download 6, and patient 2 on download 5, so
            // each load picks a different pair.
            ESSData mine = Q<ESSData>(1, 5, 1, "1:2 2:3");
            ESSData otherDownload = Q<ESSData>(1, 6, 2, "1:1");
            ESSData otherPatient = Q<ESSData>(2, 5, 3, "1:4");
            Database.ESS.AddRange(new[] { mine, otherDownload, otherPatient });
            ESSList list = new ESSList();

            list.LoadByPatient(TestHost.PatientID);
            Assert.Equal(new[] { mine, otherDownload }, list.Select(e => e.Data));
            // Load takes a download ID and replaces the list's previous contents.
            list.Load(5);
            Assert.Equal(new[] { mine, otherPatient }, list.Select(e => e.Data));
            list.Add(new ESS { Data = Q<ESSData>(1, 5, 0, "1:3 2:3") });
            Assert.Equal(3, list.Count);
            Assert.True(list.Validate().IsValid);

            list.Save("clinician");

            // Saving scores and stores only list members. The first is 2+3=5, the patient-1 record
            // on download 6 was dropped from the list and keeps 0, patient 2 scores 4, and the
            // added record (3+3=6) is appended last.
            Assert.Equal(new[] { 5, 0, 4, 6 }, Database.ESS.Select(e => e.Score));
        }

        [Fact]
        public void FOSQ_ScoresSumOfSubscaleMeansSavesAndLoads()
        {
            TestHost.Reset();
            Stored.Seed(Database.FOSQ);
            // The answers are written subscale by subscale, and the expected means match: nine
            // items averaging 2, seven averaging 3, four averaging 2.5, eight averaging 3.25 and
            // two averaging 3.5. These sum to 14.25.
            FOSQ fosq = new FOSQ { Data = Q<FOSQData>(1, 0, 0,
                "5:1 14:1 15:1 16:1 22:1 23:4 24:4 25:4 26:1 6:4 7:4 17:4 18:4 19:1 20:2 21:2 " +
                "27:1 28:1 29:4 30:4 1:4 2:4 3:4 4:4 8:4 9:4 10:1 11:1 12:3 13:4") };

            fosq.Save();

            Assert.Equal(14.25, Database.FOSQ[1].Score);
            Assert.Equal(new[] { 2, 3, 2.5, 3.25, 3.5 }, new[] { fosq.ActivityLevel, fosq.Vigilance, fosq.Intimacy, fosq.GeneralProductivity, fosq.SocialOutcome });
            Assert.Same(fosq.Data, Stored.Loaded<FOSQ>(f => f.LoadByInteraction(6)).Data);
            Assert.Same(fosq.Data, Stored.Loaded<FOSQ>(f => f.LoadByPatient(TestHost.PatientID)).Data);
        }

        [Fact]
        public void ShortFOSQ_ScoresSumOfSubscaleMeansSavesAndLoads()
        {
            TestHost.Reset();
            Stored.Seed(Database.ShortFOSQ);
            // Groups matching the expected means: questions 6, 8 and 9 average 3; questions 3, 4
            // and 7 average 2; question 10 is 4; questions 1 and 2 average 2.5; question 5 is 3.
            // The sum is 14.5.
            ShortFOSQ fosq = new ShortFOSQ { Data = Q<ShortFOSQData>(1, 0, 0, "6:4 8:4 9:1 3:1 4:1 7:4 10:4 1:1 2:4 5:3") };

            fosq.Save();

            Assert.Equal(14.5, Database.ShortFOSQ[1].Score);
            Assert.Equal(new[] { 3, 2, 4, 2.5, 3 }, new[] { fosq.ActivityLevel, fosq.Vigilance, fosq.Intimacy, fosq.GeneralProductivity, fosq.SocialOutcome });
            Assert.Same(fosq.Data, Stored.Loaded<ShortFOSQ>(f => f.LoadByInteraction(6)).Data);
            Assert.Same(fosq.Data, Stored.Loaded<ShortFOSQ>(f => f.LoadByPatient(TestHost.PatientID)).Data);
        }

        /// <summary>
        /// A zero answer is skipped, and the sum of subscale means is scaled by 5 over the number
        /// of answered subscales. Row one has means 2 and 4 over two subscales: 6×5/2 = 15. Four
        /// subscales summing to 10 give 10×5/4 = 12.5. With all answers zero the score is 0.
        /// </summary>
        [Theory]
        [InlineData(false, "5:2 14:0 27:4", 15.0)]
        [InlineData(false, "1:4 6:2 12:3 27:1 14:0", 12.5)]
        [InlineData(false, "5:0 12:0", 0.0)]
        [InlineData(true, "6:2 8:0 10:4", 15.0)]
        [InlineData(true, "1:4 3:2 5:3 10:1 9:0", 12.5)]
        [InlineData(true, "6:0 5:0", 0.0)]
        public void FOSQ_SkipsUnansweredAndScalesWhenFewerThanFiveSubscalesAnswered(bool shortForm, string answers, double expected)
        {
            TestHost.Reset();

            double score = shortForm
                ? new ShortFOSQ { Data = Q<ShortFOSQData>(1, 0, 0, answers) }.Score
                : new FOSQ { Data = Q<FOSQData>(1, 0, 0, answers) }.Score;

            Assert.Equal(expected, score);
        }

        [Fact]
        public void FOSQList_LoadsByDownloadOrPatientAndSaves()
        {
            TestHost.Reset();
            FOSQData mine = Q<FOSQData>(1, 5, 1, "1:2");
            FOSQData other = Q<FOSQData>(2, 5, 2, "1:3");
            Database.FOSQ.AddRange(new[] { mine, other });
            FOSQList list = new FOSQList();

            list.Load(5);
            Assert.Equal(new[] { mine, other }, list.Select(f => f.Data));
            // Loading by patient replaces the two download-5 records with patient 1's only, so
            // only that record is saved.
            list.LoadByPatient(TestHost.PatientID);
            list.Save("clinician");

            Assert.Equal(new[] { mine }, list.Select(f => f.Data));
            // Question 1 alone answers one subscale with 2, scaled 2×5/1 = 10. The other record is
            // not saved and keeps 0.
            Assert.Equal(new[] { 10.0, 0.0 }, Database.FOSQ.Select(f => f.Score));
        }

        [Fact]
        public void ShortFOSQList_LoadsByDownloadOrPatientAndSaves()
        {
            TestHost.Reset();
            ShortFOSQData mine = Q<ShortFOSQData>(1, 5, 1, "1:2");
            ShortFOSQData other = Q<ShortFOSQData>(2, 5, 2, "1:3");
            Database.ShortFOSQ.AddRange(new[] { mine, other });
            ShortFOSQList list = new ShortFOSQList();

            list.Load(5);
            Assert.Equal(new[] { mine, other }, list.Select(f => f.Data));
            list.LoadByPatient(TestHost.PatientID);
            list.Save("clinician");

            Assert.Equal(new[] { mine }, list.Select(f => f.Data));
            Assert.Equal(new[] { 10.0, 0.0 }, Database.ShortFOSQ.Select(f => f.Score));
        }

        [Fact]
        public void FollowUpForm_SavesWithScoreZeroAndLoads()
        {
            TestHost.Reset();
            Stored.Seed(Database.FollowUps);
            // Score is set to 7 beforehand, so the stored 0 shows that the save overwrites it.
            FollowUpForm form = new FollowUpForm { Data = new FollowUpData { PatientID = TestHost.PatientID, Score = 7 } };

            form.Save();

            Assert.Equal(0, Database.FollowUps[1].Score);
            Assert.Same(form.Data, Stored.Loaded<FollowUpForm>(f => f.LoadByInteraction(6)).Data);
            Assert.Same(form.Data, Stored.Loaded<FollowUpForm>(f => f.LoadByPatient(TestHost.PatientID)).Data);
        }

        [Fact]
        public void PhoneInCompliance_SavesAndLoads()
        {
            TestHost.Reset();
            Stored.Seed(Database.PhoneInCompliance);
            PhoneInCompliance compliance = new PhoneInCompliance { Data = new PhoneInComplianceData { PatientID = TestHost.PatientID } };

            compliance.Save();

            Assert.Same(compliance.Data, Stored.Loaded<PhoneInCompliance>(c => c.LoadByInteractionID(6)).Data);
            Assert.Same(compliance.Data, Stored.Loaded<PhoneInCompliance>(c => c.LoadByPatient(TestHost.PatientID)).Data);
        }

        [Fact]
        public void ComplianceVIC_SavesAndLoads()
        {
            TestHost.Reset();
            Stored.Seed(Database.ComplianceVIC);
            ComplianceVIC compliance = new ComplianceVIC { Data = new ComplianceVICData { PatientID = TestHost.PatientID } };

            compliance.Save();

            Assert.Same(compliance.Data, Stored.Loaded<ComplianceVIC>(c => c.LoadByInteractionID(6)).Data);
            Assert.Same(compliance.Data, Stored.Loaded<ComplianceVIC>(c => c.LoadByPatient(TestHost.PatientID)).Data);
        }

        [Fact]
        public void ComplianceVIC90_LoadsByInteractionAndPatientsLatest()
        {
            TestHost.Reset();
            // No seed here, so each save assigns IDs from an empty table.
            ComplianceVIC90 first = new ComplianceVIC90 { Data = new ComplianceVIC90Data { PatientID = TestHost.PatientID } };
            ComplianceVIC90 latest = new ComplianceVIC90 { Data = new ComplianceVIC90Data { PatientID = TestHost.PatientID } };

            first.Save();
            latest.Save();

            Assert.Same(first.Data, Stored.Loaded<ComplianceVIC90>(c => c.LoadByInteractionID(first.Data.InteractionID)).Data);
            // Loading by patient returns the later of the two saved records.
            Assert.Same(latest.Data, Stored.Loaded<ComplianceVIC90>(c => c.LoadByPatient(TestHost.PatientID)).Data);
        }

        /// <summary>
        /// A questionnaire of the patient, download and interaction, answered as "question:answer ...".
        /// </summary>
        private static T Q<T>(int patientID, int downloadID, int interactionID, string answers) where T : QuestionnaireData, new()
        {
            // Tokens are split on single spaces. A token without a colon fails on a[1], and a
            // non-number fails int.Parse.
            List<Question> questions = answers.Split(' ').Select(a => a.Split(':'))
                .Select(a => new Question { QuestionNumber = int.Parse(a[0]), Answer = int.Parse(a[1]) }).ToList();
            // ID is set equal to the interaction ID so tests can give both with one number.
            return new T { PatientID = patientID, DownloadInteractionID = downloadID, InteractionID = interactionID, ID = interactionID, Questions = questions };
        }
    }

    /// <summary>
    /// Fills the tables and loads through the business objects.
    /// </summary>
    internal static class Stored
    {
        /// <summary>
        /// Adds a record of patient 2 (ID 1, interaction 5), so the next saved record gets ID 2 and interaction 6.
        /// </summary>
        public static void Seed<T>(List<T> table) where T : InteractionData, new()
        {
            table.Add(new T { ID = 1, InteractionID = 5, PatientID = 2 });
        }

        /// <summary>
        /// A new business object after the load.
        /// </summary>
        public static TBO Loaded<TBO>(Action<TBO> load) where TBO : new()
        {
            // A fresh object ensures the result reflects only what the load put into it.
            TBO businessObject = new TBO();
            load(businessObject);
            return businessObject;
        }
    }
}
