namespace Encore.DataContainers.Communications
{
    /// <summary>
    /// A note on a patient written by a clinician.
    /// </summary>
    public class ClinicianNote : Note
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClinicianNote"/> class.
        /// </summary>
        /// <param name="authorID">The person ID of the author.</param>
        /// <param name="noteType">The type of note.</param>
        /// <param name="text">The text.</param>
        /// <param name="patientID">The patient ID.</param>
        public ClinicianNote(int authorID, NoteType noteType, string text, int patientID)
            : base(authorID, noteType, text, patientID)
        {
        }
    }
}
