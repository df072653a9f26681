using System;

namespace Encore.DAL.Publisher.Events
{
    /// <summary>
    /// A patient's device prescription changed.
    /// </summary>
    public class PatientPrescriptionChangedEvent : EncoreEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PatientPrescriptionChangedEvent"/> class.
        /// </summary>
        /// <param name="patientGuid">The patient GUID.</param>
        /// <param name="interactionGuid">The interaction GUID of the prescription.</param>
        /// <param name="interactionTime">The time of the prescription.</param>
        public PatientPrescriptionChangedEvent(Guid patientGuid, Guid interactionGuid, DateTime interactionTime)
            : base(patientGuid, interactionGuid)
        {
            InteractionTime = interactionTime;
        }

        /// <summary>
        /// Gets the time of the prescription.
        /// </summary>
        public DateTime InteractionTime { get; private set; }
    }
}
