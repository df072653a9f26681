// Stand-in for the Encore SQL Server data access of the patient recalculation queue: works over Database.RecalculationQueue.
using Encore.DAL.Interface;
using Encore.DataContainers;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of the recalculation queue over the in-memory table.
    /// </summary>
    public class PatientRecalculationDataAccess : IPatientRecalculationDataAccess
    {
        /// <summary>
        /// Gives the status of the patient's queued recalculation of that type (queued rows are never deleted ones).
        /// </summary>
        public void GetPatientRecalculationStatusByType(int patientID, bool isDeleted, RecalculationTypes recalculationType, out bool recalculationNeeded, out long currentRecalcID, out bool recalculationIsPending, out long queueID)
        {
            int index = isDeleted ? -1 : Database.RecalculationQueue.FindIndex(row => row.PatientID == patientID && row.Type == recalculationType);
            recalculationNeeded = index >= 0;
            recalculationIsPending = recalculationNeeded && Database.RecalculationQueue[index].IsPending;
            queueID = recalculationNeeded ? Database.RecalculationQueue[index].QueueID : 0;
            currentRecalcID = queueID;
        }

        /// <summary>
        /// Removes the queue row.
        /// </summary>
        public void DeleteRecalculationQueueItem(long queueID)
        {
            Database.RecalculationQueue.RemoveAll(row => row.QueueID == queueID);
        }
    }
}
