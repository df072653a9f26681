using Encore.DataContainers;

namespace Encore.DAL.Interface
{
    /// <summary>
    /// Data access to the patient recalculation queue.
    /// </summary>
    public interface IPatientRecalculationDataAccess
    {
        /// <summary>
        /// Gets the patient's recalculation status of a type.
        /// </summary>
        void GetPatientRecalculationStatusByType(int patientID, bool isDeleted, RecalculationTypes recalculationType, out bool recalculationNeeded, out long currentRecalcID, out bool recalculationIsPending, out long queueID);

        /// <summary>
        /// Deletes a recalculation queue item.
        /// </summary>
        void DeleteRecalculationQueueItem(long queueID);
    }
}
