// Stand-in for the Encore SQL Server data access of HL7 orders: works over the HL7 tables of Database.
using System.Linq;
using Obtedex.HL7.HL7Encore.DAL.Interface;
using Obtedex.HL7.HL7Encore.DataContainers;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of HL7 settings and orders over the in-memory tables.
    /// </summary>
    public class HL7DataAccess : IHL7DataAccess
    {
        /// <summary>
        /// The company's HL7 settings (HL7 disabled if none).
        /// </summary>
        public HL7Settings GetHL7Settings(int companyID)
        {
            return Database.HL7Settings.TryGetValue(companyID, out HL7Settings settings) ? settings : new HL7Settings();
        }

        /// <summary>
        /// The patient's active order id, 0 if none.
        /// </summary>
        public int GetActiveOrder(int patientID)
        {
            return Database.ActiveHL7Orders.TryGetValue(patientID, out int orderID) ? orderID : 0;
        }

        /// <summary>
        /// The order with that id, null if none.
        /// </summary>
        public HL7Order GetOrder(int orderID)
        {
            return Database.HL7Orders.TryGetValue(orderID, out HL7Order order) ? order : null;
        }

        /// <summary>
        /// Marks the interaction as sent.
        /// </summary>
        public void MarkInteractionAsSent(int interactionID)
        {
            Database.SentHL7Interactions.Add(interactionID);
        }

        /// <summary>
        /// Records the device and mode of the order.
        /// </summary>
        public void UpdatedOrderDeviceAndMode(int interactionID, int deviceID, int modeID, int companyID, string userName)
        {
            Database.HL7OrderUpdates.Add((interactionID, deviceID, modeID, companyID, userName));
        }

        /// <summary>
        /// Removes the pending interactions of the patient's device prescriptions.
        /// </summary>
        public void DeletePendingPrescriptionInteractions(int patientID)
        {
            Database.PendingPrescriptionInteractions.RemoveAll(interactionID => Database.DevicePrescriptions.Any(r => r.PatientID == patientID && r.InteractionID == interactionID));
        }

        /// <summary>
        /// Marks the interaction as pending.
        /// </summary>
        public void MarkInteractionAsPending(int interactionID)
        {
            Database.PendingPrescriptionInteractions.Add(interactionID);
        }
    }
}
