/*
 * Service contract that repeats IEquipmentRepository member for member, with the same signatures
 * and order, so each call can pass straight through.
 */
using MelnoLio.Abstraction.Equipment;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Equipment
{
    public interface IEquipmentService
    {
        List<IEquipment> GetEquipments();
        List<IEquipmentCategory> GetEquipmentCategories();
        IEquipment AddEquipment(IEquipment equipment);
        IEquipment UpdateEquipment(int id, IEquipment equipment);
        bool DeleteEquipment(int equipmentId);
        bool ReorderEquipments(string equipmentNOrder);
        IEquipment GetEquipmentById(int equipmentId);
        List<IEquipment> EquipmentsByCategory(int equipmentCategoryId);
        List<IEquipment> GetCheckedOutEquipments();
        /// <summary>
        /// Checkout and its undo, RemovelastCheckoutEquipments, both take a badge id, the equipment
        /// ids and the acting user name.
        /// </summary>
        bool CheckoutEquipments(string badgeId, string equipmentIds, string userName);
        bool RemovelastCheckoutEquipments(string badgeId, string equipmentIds, string userName);

        List<IEquipment> GetPreviouslyCheckedoutEquipmentsByEmployee(string badgeId);
        List<IEquipment> GetCheckedoutEquipmentsByEmployee(string badgeId);
        /// <summary>
        /// Check-in works on transaction ids, not equipment ids. ReAssignEquipment and
        /// ReturnEquipmentDispute each take a single int transaction id.
        /// </summary>
        bool CheckInEquipments(string badgeId, string transactionIds, string userName);
        bool ReAssignEquipment(int transactionId, int newBorrowerId);
        bool ReturnEquipmentDispute(int transactionId, string disputeText, string userName);
        /// <summary>
        /// Favourites are keyed by badge id and come back as IEquipmentfavourite rows rather than
        /// IEquipment.
        /// </summary>
        List<IEquipmentfavourite> GetfavouriteEquipmentsByEmployee(string badgeId);
        bool RemoveEquipmentsfavourite(string badgeId, string equipmentIds, string userName);
        bool AddEquipmentsfavourite(string badgeId, string equipmentIds, string userName);

    }
}
