using Obtedex.HL7.HL7Encore.DataContainers;

namespace Obtedex.HL7.HL7Encore.DAL.Interface
{
    /// <summary>
    /// Data access to HL7 settings and orders.
    /// </summary>
    public interface IHL7DataAccess
    {
        /// <summary>
        /// Gets the HL7 settings of a company.
        /// </summary>
        HL7Settings GetHL7Settings(int companyID);

        /// <summary>
        /// Gets the ID of the patient's active order, 0 if none.
        /// </summary>
        int GetActiveOrder(int patientID);

        /// <summary>
        /// Gets an order.
        /// </summary>
        HL7Order GetOrder(int orderID);

        /// <summary>
        /// Marks an order interaction as sent (realized).
        /// </summary>
        void MarkInteractionAsSent(int interactionID);

        /// <summary>
        /// Updates the device and mode of an order.
        /// </summary>
        void UpdatedOrderDeviceAndMode(int interactionID, int deviceID, int modeID, int companyID, string userName);

        /// <summary>
        /// Deletes the patient's pending prescription interactions.
        /// </summary>
        void DeletePendingPrescriptionInteractions(int patientID);

        /// <summary>
        /// Marks a prescription interaction as pending.
        /// </summary>
        void MarkInteractionAsPending(int interactionID);
    }
}
