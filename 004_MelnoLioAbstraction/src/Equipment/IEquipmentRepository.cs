/*
 * Data-access contract for equipment. It covers listing and editing items, categories and order;
 * checking items out and in by badge id; reassigning or disputing a transaction; and keeping
 * favourites per badge. Every call is synchronous, and most writes report success as a bool.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Equipment
{
    public interface IEquipmentRepository
    {
        List<IEquipment> GetEquipments();
        List<IEquipmentCategory> GetEquipmentCategories();
        IEquipment AddEquipment(IEquipment equipment);
        IEquipment UpdateEquipment(int id, IEquipment equipment);
        bool DeleteEquipment(int equipmentId);
        /// <summary>
        /// The whole new order arrives as one string, not as a list of ids.
        /// </summary>
        bool ReorderEquipments(string equipmentNOrder);
        IEquipment GetEquipmentById(int equipmentId);
        List<IEquipment> EquipmentsByCategory(int equipmentCategoryId);
        List<IEquipment> GetCheckedOutEquipments();
        /// <summary>
        /// Several equipment ids are passed together in one string, and CheckInEquipments passes
        /// transaction ids the same way.
        /// </summary>
        bool CheckoutEquipments(string badgeId, string equipmentIds, string userName);
        bool RemovelastCheckoutEquipments(string badgeId, string equipmentIds, string userName);

        List<IEquipment> GetPreviouslyCheckedoutEquipmentsByEmployee(string badgeId);
        List<IEquipment> GetCheckedoutEquipmentsByEmployee(string badgeId);
        bool CheckInEquipments(string badgeId, string transactionIds, string userName);
        bool ReAssignEquipment(int transactionId, int newBorrowerId);
        bool ReturnEquipmentDispute(int transactionId, string disputeText, string userName);

        List<IEquipmentfavourite> GetfavouriteEquipmentsByEmployee(string badgeId);
        bool RemoveEquipmentsfavourite(string badgeId, string equipmentIds, string userName);
        bool AddEquipmentsfavourite(string badgeId, string equipmentIds, string userName);

    }
}
