using Encore.DataContainers.Prescription;

namespace Encore.DAL.Interface.Prescription
{
    /// <summary>
    /// Data access to equipment.
    /// </summary>
    public interface IEquipmentDataAccess
    {
        /// <summary>
        /// Loads equipment by type and description.
        /// </summary>
        EquipmentData LoadByDescription(string userName, EquipmentType equipmentType, string description);

        /// <summary>
        /// Saves equipment.
        /// </summary>
        void Save(EquipmentData data, string userName);
    }
}
