// Stand-in for the Encore SQL Server data access of equipment: works over Database.Equipment.
using Encore.DAL.Interface.Prescription;
using Encore.DataContainers.Prescription;

namespace Encore.DAL.SqlServer
{
    /// <summary>
    /// Data access of equipment over the in-memory table.
    /// </summary>
    public class EquipmentDataAccess : IEquipmentDataAccess
    {
        /// <summary>
        /// Loads the equipment of that type and description, null if none.
        /// </summary>
        public EquipmentData LoadByDescription(string userName, EquipmentType equipmentType, string description)
        {
            int index = IndexOf(equipmentType, description);
            return index < 0 ? null : Database.Equipment[index];
        }

        /// <summary>
        /// Replaces the equipment of the same type and description, else adds it.
        /// </summary>
        public void Save(EquipmentData data, string userName)
        {
            int index = IndexOf(data.EquipmentType, data.Description);
            if (index < 0)
            {
                Database.Equipment.Add(data);
            }
            else
            {
                Database.Equipment[index] = data;
            }
        }

        private static int IndexOf(EquipmentType equipmentType, string description)
        {
            return Database.Equipment.FindIndex(e => e.EquipmentType == equipmentType && e.Description == description);
        }
    }
}
