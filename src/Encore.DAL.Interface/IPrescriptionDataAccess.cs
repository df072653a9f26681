namespace Encore.DAL.Interface
{
    /// <summary>
    /// Data access to modem prescription requests.
    /// </summary>
    public interface IPrescriptionDataAccess
    {
        /// <summary>
        /// Queues a request to send a configuration to a modem.
        /// </summary>
        void QueueModemSendConfigRequest(string serialNumber, int prescriptionID, int configuration, int patientID);
    }
}
