/*
 * Reads and writes equipment inventory through the HRMSEntities context and returns results as
 * Abstraction.Equipment objects, copying the fields of each entity by hand. Equipment rows are
 * soft-deleted by clearing IsActive, and most read methods show only active rows. Borrowing runs
 * through the EquipmentTransactions table: CheckoutEquipments opens one transaction per item and
 * marks the item checked out, GetCheckedoutEquipmentsByEmployee lists the open transactions with
 * their ids, and CheckInEquipments or ReturnEquipmentDispute closes them and frees the item. Write
 * methods that take a badge first resolve it to an employee's ADPFileNo, parse the comma-separated
 * ids with int.Parse, and wrap their saves in a TransactionScope, so the saves commit only when
 * Complete is reached.
 */
using MelnoLio.Abstraction.Equipment;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelnoLio.Repository
{
    /// <summary>
    /// Every method works on the one context passed to the constructor, so entities loaded by one
    /// call stay tracked for later calls on the same instance.
    /// </summary>
    public class EquipmentRepository : IEquipmentRepository
    {
        /// <summary>
        /// The context is supplied by the caller and never disposed here; its lifetime belongs to
        /// whoever built the repository.
        /// </summary>
        private readonly HRMSEntities _context;

        public EquipmentRepository(HRMSEntities context)
        {
            _context = context;
        }

        /// <summary>
        /// Inserts a new active, not-checked-out equipment row, places it after every active item
        /// in the display order, and writes the generated key back into the caller's object, which
        /// is then returned.
        /// </summary>
        public IEquipment AddEquipment(IEquipment equipment)
        {
            if (equipment == null)
            {
                throw new ArgumentNullException("equipment", "Equipment object should not be null.");
            }

            // RecOrder comes from the active rows only. For example, active items with RecOrder 3
            // and 7 give 8. With no active rows the value stays 1, and the count check avoids
            // calling Max over an empty set, which would throw.
            var recOrder = 1;
            var count = _context.Equipments.Where(x => x.IsActive == true).Count();
            if (count > 0)
                recOrder = _context.Equipments.Where(x => x.IsActive == true).Max(e => e.RecOrder) + 1;

            // IsFinite is not taken from the input; it is copied from the chosen category. An
            // unknown CategoryId leaves it false.
            var category = _context.EquipmentCategories.Where(e => e.CategoryId == equipment.CategoryId).FirstOrDefault();
            bool? isFinite = false;
            if (category != null)
            {
                isFinite = category.IsFinite;
            }

            // StartingInventory is copied as given. LastBorrower and LastCheckoutTime are left
            // unset until a checkout fills them.
            var equip = new Equipment()
            {
                EquipmentName = equipment.EquipmentName,
                CategoryId = equipment.CategoryId,
                StartingInventory = equipment.StartingInventory,
                IsFinite = isFinite,
                IsCheckedOut = false,
                RecOrder = recOrder,
                CreatedOn = DateTime.Now,
                UpdatedOn = null,
                IsActive = true
            };

            // EquipmentId is only known after SaveChanges has run the insert, which is why it is
            // read from the tracked entity afterwards.
            Equipment entity = _context.Equipments.Add(equip);
            _context.SaveChanges();
            equipment.EquipmentId = entity.EquipmentId;

            return equipment;
        }

        /// <summary>
        /// Overwrites name, category, checkout flag and active flag on an existing row and stamps
        /// UpdatedOn. RecOrder, StartingInventory and the borrower fields are not touched. The
        /// input object is returned as received.
        /// </summary>
        public IEquipment UpdateEquipment(int id, IEquipment equipment)
        {
            if (id <= 0)
            {
                throw new KeyNotFoundException("EquipmentId should not be less than equal to 0.");
            }
            if (equipment == null)
            {
                throw new ArgumentNullException("equipment", "Equipment should not be null.");
            }

            // Find checks the context's tracked entities before querying the database.
            Equipment equip = _context.Equipments.Find(id);

            // As in AddEquipment, IsFinite is derived again from the category, so moving an item
            // to another category can change it.
            var category = _context.EquipmentCategories.Where(e => e.CategoryId == equipment.CategoryId).FirstOrDefault();
            bool? isFinite = false;
            if (category != null)
            {
                isFinite = category.IsFinite;
            }

            // When no row has this id, nothing is changed. SaveChanges still runs and the input is
            // returned, so the caller gets no error.
            if (equip != null)
            {
                equip.EquipmentName = equipment.EquipmentName;
                equip.CategoryId = equipment.CategoryId;
                equip.IsFinite = isFinite;
                equip.IsCheckedOut = equipment.IsCheckedOut;
                equip.UpdatedOn = DateTime.Now;
                // Setting IsActive to false here hides the item from the active-only reads, just
                // as DeleteEquipment does.
                equip.IsActive = equipment.IsActive;
            }

            _context.SaveChanges();

            return equipment;
        }

        /// <summary>
        /// Returns only active categories, mapped one by one to the abstraction type. An empty
        /// table gives an empty list.
        /// </summary>
        public List<IEquipmentCategory> GetEquipmentCategories()
        {
            var repositoryCategories = _context.EquipmentCategories.Where(x => x.IsActive).ToList();
            List<IEquipmentCategory> lstCategories = new List<IEquipmentCategory>();
            Abstraction.Equipment.EquipmentCategory category;

            foreach (var repositoryCategory in repositoryCategories)
            {
                category = new Abstraction.Equipment.EquipmentCategory()
                {
                    CategoryId = repositoryCategory.CategoryId,
                    CategoryName = repositoryCategory.CategoryName,
                    CreatedOn = repositoryCategory.CreatedOn,
                    UpdatedOn = repositoryCategory.UpdatedOn,
                    IsActive = repositoryCategory.IsActive
                };

                lstCategories.Add(category);
            }
            return lstCategories;
        }

        /// <summary>
        /// Lists every active equipment item. For each one, two extra lookups add the display name
        /// of its last borrower and its category name.
        /// </summary>
        public List<IEquipment> GetEquipments()
        {
            var lstRepositoryEquipment = _context.Equipments.Where(x => x.IsActive).ToList();
            if (lstRepositoryEquipment == null)
                throw new NullReferenceException("lstRepositoryEquipment");

            List<IEquipment> lstEquipment = new List<IEquipment>();

            foreach (var equipment in lstRepositoryEquipment)
            {
                // LastBorrower holds an ADPFileNo. If no employee has that number, or the item has
                // never been borrowed, the name stays an empty string.
                var emp = _context.Employees.FirstOrDefault(x => x.ADPFileNo == equipment.LastBorrower);
                string empName = string.Empty;
                if (emp != null)
                {
                    empName = emp.FirstName + " " + emp.LastName;
                }

                // An unknown CategoryId leaves CategoryName empty rather than failing.
                var equip = _context.EquipmentCategories.FirstOrDefault(x => x.CategoryId == equipment.CategoryId);
                string categoryName = string.Empty;
                if (equip != null)
                {
                    categoryName = equip.CategoryName;
                }
                Abstraction.Equipment.Equipment eq = new Abstraction.Equipment.Equipment()
                {
                    EquipmentId = equipment.EquipmentId,
                    EquipmentName = equipment.EquipmentName,
                    CategoryId = equipment.CategoryId,
                    CategoryName = categoryName,
                    LastBorrower = equipment.LastBorrower,
                    LastBorrowerName = empName,
                    LastCheckoutTime = equipment.LastCheckoutTime,
                    IsCheckedOut = equipment.IsCheckedOut,
                    IsFinite = equipment.IsFinite,
                    RecOrder = equipment.RecOrder,
                    StartingInventory = equipment.StartingInventory,
                    CreatedOn = equipment.CreatedOn,
                    UpdatedOn = equipment.UpdatedOn,
                    IsActive = equipment.IsActive
                };

                lstEquipment.Add(eq);
            }
            return lstEquipment;
        }

        /// <summary>
        /// Soft delete: the row stays in the table with IsActive false, so transactions and
        /// favourites that point to it keep a target. The method returns true or throws.
        /// </summary>
        public bool DeleteEquipment(int equipmentId)
        {
            var selectedEquipment = false;

            if (equipmentId <= 0)
            {
                throw new KeyNotFoundException("EquipmentId should not be less than equal to 0.");
            }

            // An id with no row throws ArgumentNullException here, unlike GetEquipmentById, which
            // throws KeyNotFoundException.
            Equipment equipment = _context.Equipments.Find(equipmentId);
            if (equipment == null)
            {
                throw new ArgumentNullException("equipment");
            }
            // Once IsActive is false, GetEquipmentById rejects the item and the list methods that
            // filter on IsActive skip it.
            equipment.IsActive = false;
            equipment.UpdatedOn = DateTime.Now;

            _context.SaveChanges();
            selectedEquipment = true;
            return selectedEquipment;
        }

        /// <summary>
        /// Runs the stored procedure reorderequipments with the caller's string as its only
        /// argument. The string's format is left entirely to that procedure.
        /// </summary>
        public bool ReorderEquipments(string equipmentNOrder)
        {
            try
            {
                // With ExecuteSqlCommand, the {0} placeholder is sent as a SQL parameter, not
                // spliced into the command text.
                _context.Database.ExecuteSqlCommand("exec reorderequipments {0}", equipmentNOrder);
                return true;
            }
            catch (Exception ex)
            {
                // The exception is written to the console and then rethrown unchanged, so the
                // method returns true or throws.
                Console.WriteLine(ex);
                throw;
            }

        }

        /// <summary>
        /// Loads one active item with the same borrower-name and category-name enrichment that
        /// GetEquipments uses.
        /// </summary>
        public IEquipment GetEquipmentById(int equipmentId)
        {
            if (equipmentId <= 0)
            {
                // Non-positive ids fail as ArgumentException before any query runs. Missing or
                // inactive rows fail as KeyNotFoundException below.
                throw new ArgumentException("EquipmentId should be greater then 0");
            }
            Equipment equipment = _context.Equipments.Find(equipmentId);
            // A soft-deleted row is reported as missing, so callers cannot tell deleted items
            // apart from ids that never existed.
            if ((equipment == null) || (!equipment.IsActive))
            {
                throw new KeyNotFoundException("No such equipment exist in a system.");
            }

            var emp = _context.Employees.FirstOrDefault(x => x.ADPFileNo == equipment.LastBorrower);
            string empName = string.Empty;
            if (emp != null)
            {
                empName = emp.FirstName + " " + emp.LastName;
            }

            var equip = _context.EquipmentCategories.FirstOrDefault(x => x.CategoryId == equipment.CategoryId);
            string categoryName = string.Empty;
            if (equip != null)
            {
                categoryName = equip.CategoryName;
            }
            Abstraction.Equipment.Equipment eq = new Abstraction.Equipment.Equipment()

            {
                EquipmentId = equipment.EquipmentId,
                EquipmentName = equipment.EquipmentName,
                CategoryId = equipment.CategoryId,
                CategoryName = categoryName,
                StartingInventory = equipment.StartingInventory,
                IsFinite = equipment.IsFinite,
                IsCheckedOut = equipment.IsCheckedOut,
                LastBorrower = equipment.LastBorrower,
                LastBorrowerName = empName,
                LastCheckoutTime = equipment.LastCheckoutTime,
                RecOrder = equipment.RecOrder,
                CreatedOn = equipment.CreatedOn,
                UpdatedOn = equipment.UpdatedOn,
                IsActive = equipment.IsActive
            };

            return eq;
        }

        /// <summary>
        /// Returns the active items of one category, enriched like GetEquipments.
        /// </summary>
        public List<IEquipment> EquipmentsByCategory(int equipmentCategoryId)
        {
            var lstRepositoryEquipment = new List<Equipment>();
            // Category id 1 returns all of its active items, including checked-out ones. Every
            // other category returns only items with IsCheckedOut false.
            if (equipmentCategoryId == 1)
                lstRepositoryEquipment = _context.Equipments.Where(x => x.IsActive && x.CategoryId == equipmentCategoryId).ToList();
            else
                lstRepositoryEquipment = _context.Equipments.Where(x => x.IsActive && x.CategoryId == equipmentCategoryId && x.IsCheckedOut == false).ToList();
            if (lstRepositoryEquipment == null)
                throw new NullReferenceException("lstRepositoryEquipment");

            List<IEquipment> lstEquipment = new List<IEquipment>();

            foreach (var equipment in lstRepositoryEquipment)
            {
                var emp = _context.Employees.FirstOrDefault(x => x.ADPFileNo == equipment.LastBorrower);
                string empName = string.Empty;
                if (emp != null)
                {
                    empName = emp.FirstName + " " + emp.LastName;
                }

                var equip = _context.EquipmentCategories.FirstOrDefault(x => x.CategoryId == equipment.CategoryId);
                string categoryName = string.Empty;
                if (equip != null)
                {
                    categoryName = equip.CategoryName;
                }
                Abstraction.Equipment.Equipment eq = new Abstraction.Equipment.Equipment()
                {
                    EquipmentId = equipment.EquipmentId,
                    EquipmentName = equipment.EquipmentName,
                    CategoryId = equipment.CategoryId,
                    CategoryName = categoryName,
                    LastBorrower = equipment.LastBorrower,
                    LastBorrowerName = empName,
                    LastCheckoutTime = equipment.LastCheckoutTime,
                    IsCheckedOut = equipment.IsCheckedOut,
                    IsFinite = equipment.IsFinite,
                    RecOrder = equipment.RecOrder,
                    StartingInventory = equipment.StartingInventory,
                    CreatedOn = equipment.CreatedOn,
                    UpdatedOn = equipment.UpdatedOn,
                    IsActive = equipment.IsActive
                };

                lstEquipment.Add(eq);
            }
            return lstEquipment;
        }

        /// <summary>
        /// Lists the items that have at least one open transaction and are not flagged finite, one
        /// entry per item.
        /// </summary>
        public List<IEquipment> GetCheckedOutEquipments()
        {
            // Only transactions that are not yet returned are considered, and rows are grouped by
            // EquipmentId so each equipment appears once, whichever employee holds it.
            // ADPFileNumber is not copied to the result.
            var equipments = (from et in _context.EquipmentTransactions
                              join eq in _context.Equipments on et.EquipmentId equals eq.EquipmentId
                              where eq.IsFinite == false && et.IsReturned == false
                              select new
                              {
                                  // ADPFileNumber is projected only so Distinct compares whole
                                  // rows. Two open transactions on the same item by different
                                  // employees survive Distinct as separate rows and are merged by
                                  // GroupBy.
                                  EquipmentId = eq.EquipmentId,
                                  EquipmentName = eq.EquipmentName,
                                  CategoryId = eq.CategoryId,
                                  LastBorrower = eq.LastBorrower,
                                  LastCheckoutTime = eq.LastCheckoutTime,
                                  IsCheckedOut = eq.IsCheckedOut,
                                  IsFinite = eq.IsFinite,
                                  RecOrder = eq.RecOrder,
                                  StartingInventory = eq.StartingInventory,
                                  CreatedOn = eq.CreatedOn,
                                  UpdatedOn = eq.UpdatedOn,
                                  IsActive = eq.IsActive,
                                  ADPFileNumber = et.ADPFileNo
                              }).ToList().Distinct().GroupBy(x => x.EquipmentId).Select(g => g.First());

            if (equipments == null)
                throw new NullReferenceException("lstRepositoryEquipment");

            List<IEquipment> lstEquipment = new List<IEquipment>();

            // The borrower name comes from the item's LastBorrower, not from the open
            // transaction's employee, so after a ReAssignEquipment it can name the earlier holder.
            foreach (var equipment in equipments)
            {
                var emp = _context.Employees.FirstOrDefault(x => x.ADPFileNo == equipment.LastBorrower);
                string empName = string.Empty;
                if (emp != null)
                {
                    empName = emp.FirstName + " " + emp.LastName;
                }

                var equip = _context.EquipmentCategories.FirstOrDefault(x => x.CategoryId == equipment.CategoryId);
                string categoryName = string.Empty;
                if (equip != null)
                {
                    categoryName = equip.CategoryName;
                }
                Abstraction.Equipment.Equipment eq = new Abstraction.Equipment.Equipment()
                {
                    EquipmentId = equipment.EquipmentId,
                    EquipmentName = equipment.EquipmentName,
                    CategoryId = equipment.CategoryId,
                    CategoryName = categoryName,
                    LastBorrower = equipment.LastBorrower,
                    LastBorrowerName = empName,
                    LastCheckoutTime = equipment.LastCheckoutTime,
                    IsCheckedOut = equipment.IsCheckedOut,
                    IsFinite = equipment.IsFinite,
                    RecOrder = equipment.RecOrder,
                    StartingInventory = equipment.StartingInventory,
                    CreatedOn = equipment.CreatedOn,
                    UpdatedOn = equipment.UpdatedOn,
                    IsActive = equipment.IsActive
                };

                lstEquipment.Add(eq);
            }
            return lstEquipment;
        }

        /// <summary>
        /// Adds one favourite row for this employee per equipment id found. No existing favourites
        /// are looked up, so repeating a call adds further rows. userName is not stored.
        /// </summary>
        public bool AddEquipmentsfavourite(string badgeId, string equipmentIds, string userName)
        {
            bool success = false;
            // int.Parse throws FormatException on any entry that is not a whole number. For
            // example, "3,,4" or a trailing comma fails before the transaction begins.
            string[] equipmentIdArray = equipmentIds.Split(',');

            List<int> lstEquipmentIds = new List<int>();

            foreach (string item in equipmentIdArray)
            {
                lstEquipmentIds.Add(int.Parse(item));
            }

            // TransactionScopeOption.Required joins an ambient transaction if one exists. Leaving
            // the using block by an exception, without Complete, rolls back the work.
            using (System.Transactions.TransactionScope ts = new System.Transactions.TransactionScope(
                                                System.Transactions.TransactionScopeOption.Required))
            {


                // The badge must exist, otherwise ArgumentNullException is thrown with the message
                // passed as its parameter name.
                var employeeBadgeItem = _context.EmployeeBadges.FirstOrDefault(b => b.BadgeID == badgeId);
                if (employeeBadgeItem == null)
                {
                    throw new ArgumentNullException("No such badgeid found in a system");
                }

                var employee = _context.Employees.FirstOrDefault(x => x.ADPFileNo == employeeBadgeItem.ADPFileNo);
                // Ids with no matching row are skipped silently. Duplicate ids in the string match
                // the same row once, so "5,5" adds a single favourite.
                var equipments = _context.Equipments.Where(e => lstEquipmentIds.Contains(e.EquipmentId)).ToList();
                equipments.ForEach((Equipment equipment) =>
                {
                    // EmployeeName and CategoryName are stored as copies, so later renames do not
                    // reach existing favourites.
                    _context.Equipmentfavourites.Add(new Equipmentfavourite()
                    {
                        ADPFileNo = employee.ADPFileNo,
                        EmployeeName = employee.FirstName + " " + employee.LastName,
                        CategoryId = equipment.CategoryId,
                        CategoryName = _context.EquipmentCategories.Where(i => i.CategoryId == equipment.CategoryId).Select(i => i.CategoryName).FirstOrDefault(),
                        EquipmentId = equipment.EquipmentId,
                        EquipmentName = equipment.EquipmentName,
                        CreatedOn = DateTime.Now,
                        UpdatedOn = DateTime.Now,
                        Isfavourite = true
                    });
                });
                _context.SaveChanges();
                // Complete only marks the scope for commit. The commit itself happens when the
                // using block disposes the scope.
                ts.Complete();
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Records a checkout of each listed item to the employee behind the badge. userName is
        /// stored as AssignedBy.
        /// </summary>
        public bool CheckoutEquipments(string badgeId, string equipmentIds, string userName)
        {
            bool success = false;
            string[] equipmentIdArray = equipmentIds.Split(',');

            List<int> lstEquipmentIds = new List<int>();

            foreach (string item in equipmentIdArray)
            {
                lstEquipmentIds.Add(int.Parse(item));
            }

            using (System.Transactions.TransactionScope ts = new System.Transactions.TransactionScope(
                                                System.Transactions.TransactionScopeOption.Required))
            {


                var employeeBadgeItem = _context.EmployeeBadges.FirstOrDefault(b => b.BadgeID == badgeId);
                if (employeeBadgeItem == null)
                {
                    throw new ArgumentNullException("No such badgeid found in a system");
                }

                var employee = _context.Employees.FirstOrDefault(x => x.ADPFileNo == employeeBadgeItem.ADPFileNo);

                // Items are not filtered by IsCheckedOut or IsActive, so an item already checked
                // out gets a further open transaction and a new LastBorrower.
                var equipments = _context.Equipments.Where(e => lstEquipmentIds.Contains(e.EquipmentId)).ToList();
                equipments.ForEach((Equipment equipment) =>
                {
                    equipment.LastCheckoutTime = DateTime.Now;
                    equipment.LastBorrower = employee.ADPFileNo;
                    equipment.IsCheckedOut = true;
                    // IsBorrowed true and IsReturned false mark the transaction as open.
                    // CheckInEquipments later flips both flags, and
                    // GetCheckedoutEquipmentsByEmployee lists rows in this state.
                    _context.EquipmentTransactions.Add(new EquipmentTransaction()
                    {
                        ADPFileNo = employee.ADPFileNo,
                        CheckoutDate = DateTime.Now,
                        CreatedOn = DateTime.Now,
                        AssignedBy = userName,
                        IsBorrowed = true,
                        IsReturned = false,
                        EquipmentId = equipment.EquipmentId,
                        Qty = 1
                    });
                });
                // One SaveChanges writes the item updates and the new transactions together,
                // inside the scope.
                _context.SaveChanges();
                ts.Complete();
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Deletes this employee's favourite rows for the listed equipment ids. Ids that are not
        /// favourites are ignored, and every matching duplicate row is removed.
        /// </summary>
        public bool RemoveEquipmentsfavourite(string badgeId, string equipmentIds, string userName)
        {
            bool success = false;
            string[] equipmentIdArray = equipmentIds.Split(',');

            List<int> lstEquipmentIds = new List<int>();

            foreach (string item in equipmentIdArray)
            {
                lstEquipmentIds.Add(int.Parse(item));
            }

            using (System.Transactions.TransactionScope ts = new System.Transactions.TransactionScope(
                                                System.Transactions.TransactionScopeOption.Required))
            {


                var employeeBadgeItem = _context.EmployeeBadges.FirstOrDefault(b => b.BadgeID == badgeId);
                if (employeeBadgeItem == null)
                {
                    throw new ArgumentNullException("No such badgeid found in a system");
                }

                var employee = _context.Employees.FirstOrDefault(x => x.ADPFileNo == employeeBadgeItem.ADPFileNo);
                // The filter keeps rows that belong to this employee only, so one employee's badge
                // cannot remove another employee's favourites.
                var equipmentFavourites = _context.Equipmentfavourites.Where(et => et.ADPFileNo == employee.ADPFileNo && et.Isfavourite == true && lstEquipmentIds.Contains(et.EquipmentId)).ToList();
                equipmentFavourites.ForEach((Equipmentfavourite transaction) =>
                {
                    _context.Equipmentfavourites.Remove(transaction);
                });

                _context.SaveChanges();

                ts.Complete();
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Clears an employee's history for the listed items, which removes them from
        /// GetPreviouslyCheckedoutEquipmentsByEmployee's result.
        /// </summary>
        public bool RemovelastCheckoutEquipments(string badgeId, string equipmentIds, string userName)
        {
            bool success = false;
            string[] equipmentIdArray = equipmentIds.Split(',');

            List<int> lstEquipmentIds = new List<int>();

            foreach (string item in equipmentIdArray)
            {
                lstEquipmentIds.Add(int.Parse(item));
            }

            using (System.Transactions.TransactionScope ts = new System.Transactions.TransactionScope(
                                                System.Transactions.TransactionScopeOption.Required))
            {


                var employeeBadgeItem = _context.EmployeeBadges.FirstOrDefault(b => b.BadgeID == badgeId);
                if (employeeBadgeItem == null)
                {
                    throw new ArgumentNullException("No such badgeid found in a system");
                }

                var employee = _context.Employees.FirstOrDefault(x => x.ADPFileNo == employeeBadgeItem.ADPFileNo);

                //delete the returned equipmenttransactions which are not borrowed.
                var equipmentTransactions = _context.EquipmentTransactions.Where(et => et.ADPFileNo == employee.ADPFileNo && et.IsReturned == true && lstEquipmentIds.Contains(et.EquipmentId) && et.IsBorrowed == false).ToList();
                // The transactions matched here, with IsReturned true and IsBorrowed false, are
                // exactly the state CheckInEquipments leaves behind. Disputed returns keep
                // IsBorrowed true and so are kept.
                equipmentTransactions.ForEach((EquipmentTransaction transaction) =>
                {
                    _context.EquipmentTransactions.Remove(transaction);
                });

                // This first save runs inside the same scope as the second one, so both commit or
                // both roll back.
                _context.SaveChanges();

                // Only items that are currently free and whose last borrower is this employee are
                // cleared. An item that someone else has borrowed since keeps its borrower data.
                var equipments = _context.Equipments.Where(e => lstEquipmentIds.Contains(e.EquipmentId) && e.IsCheckedOut == false && e.LastBorrower == employee.ADPFileNo).ToList();
                equipments.ForEach((Equipment equipment) =>
                {
                    // Setting IsCheckedOut to false has no effect here, because the query already
                    // selected rows where it is false.
                    equipment.LastCheckoutTime = null;
                    equipment.LastBorrower = null;
                    equipment.IsCheckedOut = false;
                });

                _context.SaveChanges();

                ts.Complete();
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Returns the stored favourite rows for the employee behind the badge, mapped to the
        /// abstraction type. The names come from the copies taken when each favourite was added.
        /// </summary>
        public List<IEquipmentfavourite> GetfavouriteEquipmentsByEmployee(string badgeId)
        {
            List<IEquipmentfavourite> lstfavouriteEquipments = new List<IEquipmentfavourite>();
            var employeeBadgeItem = _context.EmployeeBadges.FirstOrDefault(b => b.BadgeID == badgeId);
            if (employeeBadgeItem == null)
            {
                throw new ArgumentNullException("No such badgeid found in a system");
            }

            var employee = _context.Employees.FirstOrDefault(x => x.ADPFileNo == employeeBadgeItem.ADPFileNo);
            // Only rows with Isfavourite true are returned. AddEquipmentsfavourite always sets it
            // true, and RemoveEquipmentsfavourite deletes rows rather than clearing the flag.
            var lstEquipmentFavourites = _context.Equipmentfavourites.Where(i => i.ADPFileNo == employee.ADPFileNo && i.Isfavourite == true).ToList();
            if (lstEquipmentFavourites.Count == 0)
                return new List<IEquipmentfavourite>();

            foreach (var equipmentfavourite in lstEquipmentFavourites)
            {
                // Each database row becomes a new abstraction object, so callers cannot change
                // tracked entities through the result.
                Abstraction.Equipment.Equipmentfavourite fav = new Abstraction.Equipment.Equipmentfavourite()
                {
                    EquipmentfavouriteId = equipmentfavourite.EquipmentfavouriteId,
                    ADPFileNo = equipmentfavourite.ADPFileNo,
                    EmployeeName = equipmentfavourite.EmployeeName,
                    EquipmentId = equipmentfavourite.EquipmentId,
                    EquipmentName = equipmentfavourite.EquipmentName,
                    CategoryId = equipmentfavourite.CategoryId,
                    CategoryName = equipmentfavourite.CategoryName,
                    Isfavourite = equipmentfavourite.Isfavourite,
                    CreatedOn = equipmentfavourite.CreatedOn,
                    UpdatedOn = equipmentfavourite.UpdatedOn
                };

                lstfavouriteEquipments.Add(fav);
            }
            return lstfavouriteEquipments;
        }

        /// <summary>
        /// Lists the items the employee has borrowed and returned through a normal check-in. These
        /// are the choices that RemovelastCheckoutEquipments can clear.
        /// </summary>
        public List<IEquipment> GetPreviouslyCheckedoutEquipmentsByEmployee(string badgeId)
        {
            List<int> lstequipmentids;
            List<IEquipment> lstEquipment = new List<IEquipment>();
            var employeeBadgeItem = _context.EmployeeBadges.FirstOrDefault(b => b.BadgeID == badgeId);
            if (employeeBadgeItem == null)
            {
                throw new ArgumentNullException("No such badgeid found in a system");
            }

            var employee = _context.Employees.FirstOrDefault(x => x.ADPFileNo == employeeBadgeItem.ADPFileNo);
            // Only whether a returned transaction exists is tested, as an early exit. The record
            // it fetches is not used further.
            var lastCheckout = _context.EquipmentTransactions.Where(t => t.ADPFileNo == employee.ADPFileNo && t.IsReturned == true).OrderByDescending(t => t.CreatedOn).FirstOrDefault();
            if (lastCheckout == null)
                return new List<IEquipment>();

            // IsBorrowed false picks check-ins made by CheckInEquipments and leaves out disputed
            // returns. Distinct makes an item returned several times appear once.
            lstequipmentids = _context.EquipmentTransactions.Where(i => i.ADPFileNo == employee.ADPFileNo && i.IsReturned == true && i.IsBorrowed == false).Select(i => i.EquipmentId).Distinct().ToList();
            if (lstequipmentids.Count == 0)
                return new List<IEquipment>();

            // Items currently checked out and deleted items are excluded. CategoryName and
            // LastBorrowerName are left unset in this list.
            var lstRepositoryEquipment = _context.Equipments.Where(e => lstequipmentids.Contains(e.EquipmentId) && e.IsCheckedOut == false && e.IsActive == true).ToList();

            // Result order is whatever the database returns, since no ordering is applied to this
            // query.
            foreach (var equipment in lstRepositoryEquipment)
            {
                Abstraction.Equipment.Equipment eq = new Abstraction.Equipment.Equipment()
                {
                    EquipmentId = equipment.EquipmentId,
                    EquipmentName = equipment.EquipmentName,
                    CategoryId = equipment.CategoryId,
                    LastBorrower = equipment.LastBorrower,
                    LastCheckoutTime = equipment.LastCheckoutTime,
                    IsCheckedOut = equipment.IsCheckedOut,
                    IsFinite = equipment.IsFinite,
                    RecOrder = equipment.RecOrder,
                    StartingInventory = equipment.StartingInventory,
                    CreatedOn = equipment.CreatedOn,
                    UpdatedOn = equipment.UpdatedOn,
                    IsActive = equipment.IsActive
                };
                lstEquipment.Add(eq);
            }

            return lstEquipment;
        }

        /// <summary>
        /// Lists the employee's open transactions as equipment objects that carry the transaction
        /// id.
        /// </summary>
        public List<IEquipment> GetCheckedoutEquipmentsByEmployee(string badgeId)
        {
            List<IEquipment> lstEquipment = new List<IEquipment>();
            var employeeBadgeItem = _context.EmployeeBadges.FirstOrDefault(b => b.BadgeID == badgeId);
            if (employeeBadgeItem == null)
            {
                throw new ArgumentNullException("No such badgeid found in a system");
            }

            var employee = _context.Employees.FirstOrDefault(x => x.ADPFileNo == employeeBadgeItem.ADPFileNo);
            // One item per transaction the employee has not returned, oldest checkout first, so
            // the same item checked out twice is listed twice. EquipmentTransactionId is set for
            // CheckInEquipments, and the borrower fields describe this employee's checkout.
            var checkedOut = (from et in _context.EquipmentTransactions
                              join eq in _context.Equipments on et.EquipmentId equals eq.EquipmentId
                              where et.ADPFileNo == employee.ADPFileNo && et.IsReturned == false
                              orderby et.CheckoutDate
                              select new { Transaction = et, Equipment = eq, CategoryName = eq.EquipmentCategory.CategoryName }).ToList();

            // The navigation property EquipmentCategory is read inside the query, so the category
            // name arrives with the same round trip, without the per-item lookups used elsewhere.
            foreach (var item in checkedOut)
            {
                Abstraction.Equipment.Equipment eq = new Abstraction.Equipment.Equipment()
                {
                    EquipmentId = item.Equipment.EquipmentId,
                    EquipmentTransactionId = item.Transaction.EquipmentTransactionId,
                    EquipmentName = item.Equipment.EquipmentName,
                    CategoryId = item.Equipment.CategoryId,
                    CategoryName = item.CategoryName,
                    LastBorrower = item.Transaction.ADPFileNo,
                    LastBorrowerName = employee.FirstName + " " + employee.LastName,
                    LastCheckoutTime = item.Transaction.CheckoutDate,
                    IsCheckedOut = item.Equipment.IsCheckedOut,
                    IsFinite = item.Equipment.IsFinite,
                    RecOrder = item.Equipment.RecOrder,
                    StartingInventory = item.Equipment.StartingInventory,
                    CreatedOn = item.Equipment.CreatedOn,
                    UpdatedOn = item.Equipment.UpdatedOn,
                    IsActive = item.Equipment.IsActive
                };
                lstEquipment.Add(eq);
            }

            return lstEquipment;
        }

        /// <summary>
        /// Closes the listed transactions and frees their items. It takes transaction ids, as
        /// supplied by GetCheckedoutEquipmentsByEmployee, not equipment ids.
        /// </summary>
        public bool CheckInEquipments(string badgeId, string transactionIds, string userName)
        {
            bool success = false;
            // Unlike the other badge methods, the id string is parsed inside the scope. A
            // FormatException still leaves before any save.
            using (System.Transactions.TransactionScope ts = new System.Transactions.TransactionScope(
                                                System.Transactions.TransactionScopeOption.Required))
            {
                string[] transactionIdArray = transactionIds.Split(',');

                List<int> lstTransactionIds = new List<int>();

                foreach (string item in transactionIdArray)
                {
                    lstTransactionIds.Add(int.Parse(item));
                }

                var employeeBadgeItem = _context.EmployeeBadges.FirstOrDefault(b => b.BadgeID == badgeId);
                if (employeeBadgeItem == null)
                {
                    throw new ArgumentNullException("No such badgeid found in a system");
                }

                var employee = _context.Employees.FirstOrDefault(x => x.ADPFileNo == employeeBadgeItem.ADPFileNo);
                // Transactions are matched by id alone. The badge is only checked for existence,
                // not compared with each transaction's ADPFileNo, and unknown ids are skipped.
                var transactions = _context.EquipmentTransactions.Where(e => lstTransactionIds.Contains(e.EquipmentTransactionId)).ToList();
                List<int> lstEquipmentIds = new List<int>();

                foreach (var transaction in transactions)
                {
                    transaction.IsReturned = true;
                    transaction.IsBorrowed = false;
                    transaction.ReturnedTo = userName;
                    // The chained assignment gives UpdatedOn and CheckInDate the same timestamp.
                    transaction.UpdatedOn = transaction.CheckInDate = DateTime.Now;
                    lstEquipmentIds.Add(transaction.EquipmentId);
                }

                // The transaction changes are saved before the equipment query. Both saves still
                // commit together through the scope.
                _context.SaveChanges();

                // Each item behind a closed transaction is set free, whether or not other open
                // transactions on it exist.
                var equipments = _context.Equipments.Where(e => lstEquipmentIds.Contains(e.EquipmentId)).ToList();
                foreach (var equipment in equipments)
                {
                    equipment.IsCheckedOut = false;
                    equipment.UpdatedOn = DateTime.Now;
                }

                _context.SaveChanges();
                success = true;

                ts.Complete();
            }
            return success;
        }

        /// <summary>
        /// Moves an open or closed transaction to another borrower and records the change in
        /// EquipmentAssignmentLogs.
        /// </summary>
        public bool ReAssignEquipment(int transactionId, int newBorrowerId)
        {
            bool success = false;

            using (System.Transactions.TransactionScope ts = new System.Transactions.TransactionScope(
                                                System.Transactions.TransactionScopeOption.Required))
            {

                // Validation runs inside the scope, so a throw here disposes it without Complete
                // and nothing is written.
                if (transactionId <= 0)
                {
                    throw new ArgumentException("TransactionId should be greater then 0");
                }
                if (newBorrowerId <= 0)
                {
                    throw new ArgumentException("NewBorrowerId should be greater then 0");
                }
                EquipmentTransaction transaction = _context.EquipmentTransactions.FirstOrDefault(x => x.EquipmentTransactionId == transactionId);
                if (transaction == null)
                {
                    throw new NullReferenceException("No such equipment transaction found in a system.");
                }

                // PreviousBorrowerID is read before the transaction is overwritten below.
                // Reversing these steps would log the new borrower twice.
                EquipmentAssignmentLog log = new EquipmentAssignmentLog()
                {
                    EquipmentId = transaction.EquipmentId,
                    PreviousBorrowerID = transaction.ADPFileNo,
                    BorrowerID = newBorrowerId,
                    LoggedOn = DateTime.Now
                };

                _context.EquipmentAssignmentLogs.Add(log);

                // newBorrowerId is written as an ADPFileNo without a check against Employees. The
                // equipment row, including its LastBorrower, is not touched here.
                transaction.ADPFileNo = newBorrowerId;

                _context.SaveChanges();

                success = true;

                ts.Complete();
            }
            return success;
        }

        /// <summary>
        /// Closes one transaction under a dispute: it saves the dispute text, marks the transaction
        /// returned, and frees the item, all in one scope.
        /// </summary>
        public bool ReturnEquipmentDispute(int transactionId, string disputeText, string userName)
        {
            bool success = false;

            using (System.Transactions.TransactionScope ts = new System.Transactions.TransactionScope(
                                                System.Transactions.TransactionScopeOption.Required))
            {

                if (transactionId <= 0)
                {
                    throw new ArgumentException("TransactionId should be greater then 0");
                }
                if (string.IsNullOrEmpty(disputeText))
                {
                    throw new ArgumentException("Dispute text must be supplied.");
                }
                if (string.IsNullOrEmpty(userName))
                {
                    throw new ArgumentException("UserName must be supplied.");
                }

                // The dispute is only queued on the context. It reaches the database at the final
                // SaveChanges, so a missing transaction or equipment below throws before anything
                // is written.
                TransactionDispute dispute = new TransactionDispute()
                {
                    TransactionId = transactionId,
                    DisputeText = disputeText,
                    CreatedOn = DateTime.Now
                };

                _context.TransactionDisputes.Add(dispute);

                EquipmentTransaction transaction = _context.EquipmentTransactions.FirstOrDefault(x => x.EquipmentTransactionId == transactionId);
                if (transaction == null)
                {
                    throw new NullReferenceException("No such equipment transaction found in a system.");
                }

                // IsBorrowed is left as it was, so the closed transaction keeps IsBorrowed true.
                // This keeps disputed returns out of GetPreviouslyCheckedoutEquipmentsByEmployee
                // and out of RemovelastCheckoutEquipments.
                transaction.IsReturned = true;
                transaction.ReturnedTo = userName;
                transaction.CheckInDate = DateTime.Now;
                transaction.UpdatedOn = DateTime.Now;

                Equipment equipment = _context.Equipments.FirstOrDefault(x => x.EquipmentId == transaction.EquipmentId);
                if (equipment == null)
                {
                    throw new NullReferenceException("No such equipment found in a system.");
                }
                // The item is freed even if other open transactions on it remain.
                equipment.IsCheckedOut = false;
                equipment.UpdatedOn = DateTime.Now;

                // A single SaveChanges writes the dispute, the transaction and the equipment
                // changes together.
                _context.SaveChanges();
                success = true;

                ts.Complete();
            }
            return success;
        }
    }
}
