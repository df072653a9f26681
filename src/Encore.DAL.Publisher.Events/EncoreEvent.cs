using System;

namespace Encore.DAL.Publisher.Events
{
    /// <summary>
    /// Base of the events that Encore publishes about a patient's interaction.
    /// </summary>
    public abstract class EncoreEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EncoreEvent"/> class.
        /// </summary>
        /// <param name="patientGuid">The patient GUID.</param>
        /// <param name="interactionGuid">The interaction GUID.</param>
        protected EncoreEvent(Guid patientGuid, Guid interactionGuid)
        {
            PatientGuid = patientGuid;
            InteractionGuid = interactionGuid;
        }

        /// <summary>
        /// Gets the patient GUID.
        /// </summary>
        public Guid PatientGuid { get; private set; }

        /// <summary>
        /// Gets the interaction GUID.
        /// </summary>
        public Guid InteractionGuid { get; private set; }
    }
}
