using Encore.DataContainers;

namespace Encore.DAL.Interface
{
    /// <summary>
    /// Data access to offices.
    /// </summary>
    public interface IOfficeDataAccess
    {
        /// <summary>
        /// Gets the office data holding the patient's time zone offset.
        /// </summary>
        OfficeData GetTzOffsetByPatient(int patientID);

        /// <summary>
        /// Gets the ID of the person's office.
        /// </summary>
        int GetOfficeIdByPersonId(int personID);
    }
}
