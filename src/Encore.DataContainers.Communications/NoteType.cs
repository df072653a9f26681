namespace Encore.DataContainers.Communications
{
    /// <summary>
    /// Types of note.
    /// </summary>
    public enum NoteType
    {
        Clinical,
        ClinicalCare
    }
}
