using Encore.DAL.Interface;
using Encore.DI;

namespace Encore.BL
{
    /// <summary>
    /// Business logic of offices.
    /// </summary>
    public class OfficeManagement
    {
        /// <summary>
        /// Gets the ID of the person's office.
        /// </summary>
        /// <param name="personID">The person ID.</param>
        /// <returns>The office ID.</returns>
        public int GetOfficeIdByPersonId(int personID)
        {
            IOfficeDataAccess dataAccess = (IOfficeDataAccess)DIContext.GetObject("OfficeDataAccess");
            return dataAccess.GetOfficeIdByPersonId(personID);
        }
    }
}
