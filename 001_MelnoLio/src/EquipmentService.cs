/*
 * Exposes equipment inventory, checkout, check-in, dispute and favourite operations by handing
 * each call to the injected IEquipmentRepository. Only AddEquipment and UpdateEquipment do work of
 * their own: they run the shared EquipmentValidator on the incoming equipment before the
 * repository is called. Every other method returns the repository's result unchanged. The
 * repository passed to the constructor is the only per-instance state the methods share.
 */
namespace MelnoLio {

    using MelnoLio.Abstraction.Equipment;
    using MelnoLio.Validator;
    using System;
    using System.Collections.Generic;

    public class EquipmentService : IEquipmentService {

        /// <summary>
        /// Set once by the constructor and used by every method; there is no null check, so a null
        /// repository surfaces as a NullReferenceException on the first method call.
        /// </summary>
        private IEquipmentRepository _repository;
        /// <summary>
        /// Static, so one validator is created on first use of the class and shared by every
        /// EquipmentService instance.
        /// </summary>
        private static EquipmentValidator EquipmentValidator { get; } = new EquipmentValidator();

        public EquipmentService(IEquipmentRepository repository) {
            this._repository = repository;
        }

        public List<IEquipment> GetEquipments() {
            return _repository.GetEquipments();
        }

        public List<IEquipmentCategory> GetEquipmentCategories() {
            return _repository.GetEquipmentCategories();
        }

        public IEquipment AddEquipment(IEquipment equipment) {

            // Validation comes first, so the repository is reached only after the validator has
            // processed the equipment.
            EquipmentValidator.IsValid(equipment);

            return _repository.AddEquipment(equipment);
        }

        public IEquipment UpdateEquipment(int id, IEquipment equipment) {
            // Same validation as AddEquipment; the id travels separately and goes to the
            // repository without any check.
            EquipmentValidator.IsValid(equipment);
            return _repository.UpdateEquipment(id, equipment);
        }

        public bool DeleteEquipment(int equipmentId) {
            return _repository.DeleteEquipment(equipmentId);
        }
        /// <summary>
        /// The new order arrives as one string and is neither parsed nor checked here.
        /// </summary>
        public bool ReorderEquipments(string equipmentNOrder) {
            return _repository.ReorderEquipments(equipmentNOrder);
        }

        public IEquipment GetEquipmentById(int equipmentId) {
            return _repository.GetEquipmentById(equipmentId);
        }

        public List<IEquipment> EquipmentsByCategory(int equipmentCategoryId) {
            return _repository.EquipmentsByCategory(equipmentCategoryId);
        }

        public List<IEquipment> GetCheckedOutEquipments() {
            return _repository.GetCheckedOutEquipments();
        }

        /// <summary>
        /// equipmentIds is a single string passed on without splitting, and none of the three
        /// arguments is validated, unlike AddEquipment.
        /// </summary>
        public Boolean CheckoutEquipments(string badgeId, string equipmentIds, string userName) {
            return _repository.CheckoutEquipments(badgeId, equipmentIds, userName);
        }

        public Boolean RemovelastCheckoutEquipments(string badgeId, string equipmentIds, string userName) {
            return _repository.RemovelastCheckoutEquipments(badgeId, equipmentIds, userName);
        }

        public List<IEquipment> GetPreviouslyCheckedoutEquipmentsByEmployee(string badgeId) {
            return _repository.GetPreviouslyCheckedoutEquipmentsByEmployee(badgeId);
        }

        public List<IEquipmentfavourite> GetfavouriteEquipmentsByEmployee(string badgeId) {
            return _repository.GetfavouriteEquipmentsByEmployee(badgeId);
        }

        public List<IEquipment> GetCheckedoutEquipmentsByEmployee(string badgeId) {
            return _repository.GetCheckedoutEquipmentsByEmployee(badgeId);
        }

        /// <summary>
        /// Takes transaction ids rather than the equipment ids used by CheckoutEquipments and
        /// RemovelastCheckoutEquipments.
        /// </summary>
        public Boolean CheckInEquipments(string badgeId, string transactionIds, string userName) {
            return _repository.CheckInEquipments(badgeId, transactionIds, userName);
        }

        /// <summary>
        /// Works on one integer transaction id, not a string of ids.
        /// </summary>
        public Boolean ReAssignEquipment(Int32 transactionId, Int32 newBorrowerId) {
            return _repository.ReAssignEquipment(transactionId, newBorrowerId);
        }

        public Boolean ReturnEquipmentDispute(Int32 transactionId, String disputeText, String userName) {
            return _repository.ReturnEquipmentDispute(transactionId, disputeText, userName);
        }

        /// <summary>
        /// Removing and adding favourites take the same badge, id-string and user arguments and
        /// forward them unchanged.
        /// </summary>
        public Boolean RemoveEquipmentsfavourite(string badgeId, string equipmentIds, string userName) {
            return _repository.RemoveEquipmentsfavourite(badgeId, equipmentIds, userName);
        }

        public Boolean AddEquipmentsfavourite(string badgeId, string equipmentIds, string userName) {
            return _repository.AddEquipmentsfavourite(badgeId, equipmentIds, userName);
        }
    }
}
