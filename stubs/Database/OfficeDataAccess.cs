// Stand-in for the Encore SQL Server data access of offices: works over Database.TimeZoneOffsets and Database.OfficeByPerson.
using Encore.DAL.Interface;
using Encore.DataContainers;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of offices over the in-memory tables.
    /// </summary>
    public class OfficeDataAccess : IOfficeDataAccess
    {
        /// <summary>
        /// The time zone offset of the patient's office (0 if none).
        /// </summary>
        public OfficeData GetTzOffsetByPatient(int patientID)
        {
            return new OfficeData { TimeZoneOffset = Database.TimeZoneOffsets.TryGetValue(patientID, out double offset) ? offset : 0 };
        }

        /// <summary>
        /// The office of that person, 0 if none.
        /// </summary>
        public int GetOfficeIdByPersonId(int personID)
        {
            return Database.OfficeByPerson.TryGetValue(personID, out int officeID) ? officeID : 0;
        }
    }
}
