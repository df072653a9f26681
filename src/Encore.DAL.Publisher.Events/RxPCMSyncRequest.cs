using System;

namespace Encore.DAL.Publisher.Events
{
    /// <summary>
    /// Asks for a prescription delivered outside Encore to be synchronized.
    /// </summary>
    public class RxPCMSyncRequest : EncoreEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RxPCMSyncRequest"/> class.
        /// </summary>
        /// <param name="patientGuid">The patient GUID.</param>
        /// <param name="interactionGuid">The interaction GUID of the prescription.</param>
        public RxPCMSyncRequest(Guid patientGuid, Guid interactionGuid)
            : base(patientGuid, interactionGuid)
        {
        }
    }
}
