/*
 * Declares an internal FollowUpFormList class with only an empty constructor and no state.
 */
using System.Data.SqlClient;
using Encore.BL.Infrastructure;
using Encore.BL.Interface.FollowUp;
using Encore.DataContainers;
using Encore.DAL.Interface;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Encore.BL.TherapyData
{
    class FollowUpFormList
    {
        public FollowUpFormList()
        {
        }
    }
}
