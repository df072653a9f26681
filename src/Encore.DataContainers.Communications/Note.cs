namespace Encore.DataContainers.Communications
{
    /// <summary>
    /// A note on a patient.
    /// </summary>
    public class Note
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Note"/> class.
        /// </summary>
        /// <param name="authorID">The person ID of the author.</param>
        /// <param name="noteType">The type of note.</param>
        /// <param name="text">The text.</param>
        /// <param name="patientID">The patient ID.</param>
        public Note(int authorID, NoteType noteType, string text, int patientID)
        {
            AuthorID = authorID;
            NoteType = noteType;
            Text = text;
            PatientID = patientID;
        }

        /// <summary>
        /// Gets the person ID of the author.
        /// </summary>
        public int AuthorID { get; private set; }

        /// <summary>
        /// Gets the type of note.
        /// </summary>
        public NoteType NoteType { get; private set; }

        /// <summary>
        /// Gets the text.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Gets the patient ID.
        /// </summary>
        public int PatientID { get; private set; }
    }
}
