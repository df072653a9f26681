using System;

namespace Encore.DAL.Publisher.Events
{
    /// <summary>
    /// A device prescription was delivered.
    /// </summary>
    public class DevicePrescriptionDeliveredEvent : EncoreEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePrescriptionDeliveredEvent"/> class.
        /// </summary>
        /// <param name="patientGuid">The patient GUID.</param>
        /// <param name="interactionGuid">The interaction GUID of the prescription.</param>
        /// <param name="deliveredUtc">When it was delivered (UTC).</param>
        public DevicePrescriptionDeliveredEvent(Guid patientGuid, Guid interactionGuid, DateTime deliveredUtc)
            : base(patientGuid, interactionGuid)
        {
            DeliveredUtc = deliveredUtc;
        }

        /// <summary>
        /// Gets when it was delivered (UTC).
        /// </summary>
        public DateTime DeliveredUtc { get; private set; }
    }
}
