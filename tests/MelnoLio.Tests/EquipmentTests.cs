/*
 * Tests that drive the equipment endpoints over HTTP through the shared Api helper and check each
 * effect by reading the catalogue back. Add creates a fresh item, Lend or Lending changes its loan
 * state, and Item, Row and Open read the result. Tests share only the seeded categories and
 * badges, and every item gets a random name. Calls must come in order: an item is added before it
 * is lent, and lent before Open can return the transaction id that check-in, reassign and dispute
 * need.
 */
using System;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelnoLio.Tests
{
    /// <summary>
    /// The equipment catalogue, checkout and check-in (EquipmentController). Seeded
    /// categories: 1 Radios (not finite), 2 Uniform shirts (finite); badges B1001..B1005 belong to
    /// the employees with ADP file numbers 1001..1005. Every test makes its own items.
    /// </summary>
    public class EquipmentTests
    {
        /// <summary>
        /// Creates one item with a starting inventory of 1 and returns its new EquipmentId. When no
        /// name is given it uses "Eq " plus the first 8 hex digits of a new Guid, so repeated runs
        /// never reuse a name.
        /// </summary>
        private static int Add(int categoryId, string name = null)
        {
            var body = new { EquipmentName = name ?? "Eq " + Guid.NewGuid().ToString("N").Substring(0, 8), CategoryId = categoryId, StartingInventory = 1 };
            return (int)Api.Post("api/Equipment", body).Ok()["EquipmentId"];
        }

        /// <summary>
        /// Reads one item by id and goes through Ok() before the JSON is used.
        /// </summary>
        private static JToken Item(int id) => Api.Get("api/Equipment/" + id).Ok();

        /// <summary>
        /// Only CheckedInEquipments takes transaction ids; every other action here takes equipment
        /// ids. For example, Lending("CheckOutEquipments", "B1004", "3,4") asks for
        /// api/Equipment/CheckOutEquipments?badgeId=B1004&amp;equipmentIds=3,4&amp;userName=tester.
        /// </summary>
        private static Answer Lending(string action, string badge, string ids) =>
            Api.Get($"api/Equipment/{action}?badgeId={badge}&{(action == "CheckedInEquipments" ? "transactionIds" : "equipmentIds")}={ids}&userName=tester");

        /// <summary>
        /// Joins the ids with commas so that one request lends them all, then asserts that the
        /// answer body is true.
        /// </summary>
        private static void Lend(string badge, params int[] ids) => Assert.True((bool)Lending("CheckOutEquipments", badge, string.Join(",", ids)).Ok());

        /// <summary>The row of item <paramref name="id"/> in a list answer, or null.</summary>
        private static JToken Row(string url, int id) => Api.Get(url).Ok().FirstOrDefault(e => (int)e["EquipmentId"] == id);

        /// <summary>
        /// Returns null when the item has no open loan under that badge, so tests use it both to
        /// find a transaction id and to prove that a loan is closed.
        /// </summary>
        private static JToken Open(string badge, int id) => Row("api/Equipment/CheckedOutEquipmentsByEmployee/" + badge, id);

        [Fact]
        public void ListShowsActiveItemsWithTheirCategoryName()
        {
            // Category 2 is the finite one, so the row should carry its name.
            var id = Add(2);
            Assert.Equal("Uniform shirts", (string)Row("api/Equipment", id)["CategoryName"]);
        }

        [Fact]
        public void CategoriesListsTheSeededCategories()
        {
            // Collects the category names so the check does not depend on category ids or order.
            var names = Api.Get("api/Equipment/Categories").Ok().Select(c => (string)c["CategoryName"]).ToList();
            Assert.Contains("Radios", names);
            Assert.Contains("Uniform shirts", names);
        }

        [Fact]
        public void AddStoresTheItemLastInOrderWithItsCategorysFiniteFlag()
        {
            // Reads the current highest RecOrder before adding, because a new item is expected to
            // take the next number.
            var highest = Api.Get("api/Equipment").Ok().Max(e => (int)e["RecOrder"]);
            var name = "Shirt " + Guid.NewGuid().ToString("N").Substring(0, 8);
            var item = Item(Add(2, name));
            Assert.Equal(name, (string)item["EquipmentName"]);
            // If the highest RecOrder was 12, the new item should get 13.
            Assert.Equal(highest + 1, (int)item["RecOrder"]);
            // The item's IsFinite is copied from category 2, which is finite.
            Assert.True((bool)item["IsFinite"]);
            Assert.False((bool)item["IsCheckedOut"]);
        }

        [Fact]
        public void UpdateRenamesAndMovesTheItemToAnotherCategory()
        {
            var id = Add(2);
            // Moves the item from the finite shirts category into Radios, with a new name.
            Api.Post("api/Equipment/UpdateEquipment/" + id, new { EquipmentName = "Radio renamed", CategoryId = 1, IsCheckedOut = false, IsActive = true }).Ok();
            var item = Item(id);
            Assert.Equal("Radio renamed", (string)item["EquipmentName"]);
            Assert.Equal("Radios", (string)item["CategoryName"]);
            // IsFinite now follows the new, non-finite category rather than keeping the old value.
            Assert.False((bool)item["IsFinite"]);
        }

        [Fact]
        public void DeleteTakesTheItemOutOfTheCatalogue()
        {
            var id = Add(1);
            // Delete is a GET that answers true; afterwards the item is gone from both the
            // single-item read and the full list.
            Assert.True((bool)Api.Get("api/Equipment/DeleteEquipment/" + id).Ok());
            Api.Get("api/Equipment/" + id).Is(HttpStatusCode.NotFound);
            Assert.Null(Row("api/Equipment", id));
        }

        [Fact]
        public void ReorderNumbersTheListedItemsByTheirPlace()
        {
            // Three new items, so their relative order is known.
            int a = Add(1), b = Add(1), c = Add(1);
            // The body is a comma-separated list of ids in the new order, and each item is
            // numbered by its place in it.
            Assert.True((bool)Api.Post("api/Equipment/Reorder", $"{c},{a},{b}").Ok());
            // With c,a,b, c becomes 1, a becomes 2 and b becomes 3, so a,b,c read back as 2,3,1.
            Assert.Equal(new[] { 2, 3, 1 }, new[] { a, b, c }.Select(id => (int)Item(id)["RecOrder"]));
        }

        [Fact]
        public void ByCategoryHidesLentItemsExceptInCategoryOne()
        {
            // One item in each category, lent together in a single call.
            int radio = Add(1), shirt = Add(2);
            Lend("B1004", radio, shirt);
            // Category 1 still lists its lent item, flagged as checked out.
            Assert.True((bool)Row("api/Equipment/ByCategory/1", radio)["IsCheckedOut"]);
            // Category 2 drops its lent item, while an unlent item added to it is still listed.
            Assert.Null(Row("api/Equipment/ByCategory/2", shirt));
            Assert.NotNull(Row("api/Equipment/ByCategory/2", Add(2)));
        }

        [Fact]
        public void CheckoutOpensOneTransactionPerItemForTheBadgesEmployee()
        {
            int radio = Add(1), shirt = Add(2);
            Lend("B1005", radio);
            // Keeps the time of the first loan so the second checkout can be shown to leave it
            // alone.
            var lentAt = (DateTime)Open("B1005", radio)["LastCheckoutTime"];
            Lend("B1005", shirt);
            // An earlier loan keeps the date it was made.
            Assert.Equal(lentAt, (DateTime)Open("B1005", radio)["LastCheckoutTime"]);
            var rows = new[] { Open("B1005", radio), Open("B1005", shirt) };
            // LastBorrower holds the ADP file number 1005 that badge B1005 maps to, not the badge
            // text.
            Assert.All(rows, r => Assert.Equal(1005, (int)r["LastBorrower"]));
            // Two separate checkouts must give two separate transaction ids.
            Assert.NotEqual((int)rows[0]["EquipmentTransactionId"], (int)rows[1]["EquipmentTransactionId"]);
            Assert.Equal("Eve Frost", (string)Item(radio)["LastBorrowerName"]);
        }

        [Fact]
        public void CheckedOutListsLentItemsThatAreNotFinite()
        {
            // Only the non-finite radio should appear in the CheckedOut list; the finite shirt is
            // lent too but left out.
            int radio = Add(1), shirt = Add(2);
            Lend("B1004", radio, shirt);
            Assert.Equal("Dan Egan", (string)Row("api/Equipment/CheckedOut", radio)["LastBorrowerName"]);
            Assert.Null(Row("api/Equipment/CheckedOut", shirt));
        }

        [Fact]
        public void CheckInClosesTheTransactionAndFreesTheItem()
        {
            // A second item stays lent to prove that check-in closes only the transaction that was
            // named.
            int radio = Add(1), kept = Add(1);
            Lend("B1004", radio, kept);
            // Check-in takes the transaction id read from the open loan, not the equipment id.
            Assert.True((bool)Lending("CheckedInEquipments", "B1004", Open("B1004", radio)["EquipmentTransactionId"].ToString()).Ok());
            Assert.Null(Open("B1004", radio));
            Assert.NotNull(Open("B1004", kept));
            Assert.False((bool)Item(radio)["IsCheckedOut"]);
            // Once returned, the radio leaves the CheckedOut list and appears on the badge's
            // previously checked-out list.
            Assert.Null(Row("api/Equipment/CheckedOut", radio));
            Assert.NotNull(Row("api/Equipment/PreviouslyCheckedoutByEmployee/B1004", radio));
            // A deleted item is not offered again.
            Assert.True((bool)Api.Get("api/Equipment/DeleteEquipment/" + radio).Ok());
            // After deletion the returned radio no longer appears on that list.
            Assert.Null(Row("api/Equipment/PreviouslyCheckedoutByEmployee/B1004", radio));
        }

        [Fact]
        public void PreviouslyCheckedOutListsReturnedItemsNotLentAgain()
        {
            // Both items are lent and returned; then one is lent again.
            int back = Add(1), again = Add(1);
            Lend("B1002", back, again);
            // Both transaction ids go comma-joined in one check-in call.
            Lending("CheckedInEquipments", "B1002", $"{Open("B1002", back)["EquipmentTransactionId"]},{Open("B1002", again)["EquipmentTransactionId"]}").Ok();
            Lend("B1002", again);
            Assert.NotNull(Row("api/Equipment/PreviouslyCheckedoutByEmployee/B1002", back));
            // An item that is out on loan again is dropped from the previous list, while the other
            // item stays on it.
            Assert.Null(Row("api/Equipment/PreviouslyCheckedoutByEmployee/B1002", again));
        }

        [Fact]
        public void RemoveLastCheckoutForgetsTheReturnedItem()
        {
            // The item has to be lent and returned first, so there is a last checkout to remove.
            var radio = Add(1);
            Lend("B1003", radio);
            Lending("CheckedInEquipments", "B1003", Open("B1003", radio)["EquipmentTransactionId"].ToString()).Ok();
            // RemovelastCheckoutEquipments takes equipment ids, like checkout.
            Assert.True((bool)Lending("RemovelastCheckoutEquipments", "B1003", radio.ToString()).Ok());
            Assert.Null(Row("api/Equipment/PreviouslyCheckedoutByEmployee/B1003", radio));
            // LastBorrower comes back as a JSON null, not as a missing field.
            Assert.Equal(JTokenType.Null, Item(radio)["LastBorrower"].Type);
        }

        [Fact]
        public void ReassignMovesTheOpenTransactionToTheNewBorrower()
        {
            // Lent to file 1001, then moved to file 1002.
            var radio = Add(1);
            Lend("B1001", radio);
            var transaction = (int)Open("B1001", radio)["EquipmentTransactionId"];
            // newBorrowerId is an ADP file number, while the open-loan lists are read by badge.
            Assert.True((bool)Api.Get($"api/Equipment/ReAssignEquipment?transactionId={transaction}&newBorrowerId=1002").Ok());
            Assert.Null(Open("B1001", radio));
            // The same transaction id moves to the new borrower; no new transaction is opened.
            Assert.Equal(transaction, (int)Open("B1002", radio)["EquipmentTransactionId"]);
        }

        [Fact]
        public void DisputedReturnFreesTheItemButKeepsItOffThePreviousList()
        {
            var radio = Add(1);
            Lend("B1001", radio);
            var transaction = Open("B1001", radio)["EquipmentTransactionId"];
            // The dispute text is URL-encoded; the call closes the loan without putting the item
            // on the previous list.
            Assert.True((bool)Api.Get($"api/Equipment/ReturnEquipmentDispute?transactionId={transaction}&disputeText=broken%20antenna&userName=tester").Ok());
            Assert.Null(Open("B1001", radio));
            Assert.False((bool)Item(radio)["IsCheckedOut"]);
            Assert.Null(Row("api/Equipment/PreviouslyCheckedoutByEmployee/B1001", radio));
        }

        [Fact]
        public void FavouritesAreAddedListedAndRemoved()
        {
            // Favourites take equipment ids through the same query shape as checkout.
            int radio = Add(1), shirt = Add(2);
            Assert.True((bool)Lending("AddEquipmentsfavourite", "B1003", $"{radio},{shirt}").Ok());
            var favourite = Row("api/Equipment/favouriteEquipmentsByEmployee/B1003", shirt);
            // Favourite rows carry the employee and category names as well as the item.
            Assert.Equal("Cara Dunn", (string)favourite["EmployeeName"]);
            Assert.Equal("Uniform shirts", (string)favourite["CategoryName"]);
            // Removing one favourite leaves the other in place.
            Assert.True((bool)Lending("RemoveEquipmentsfavourite", "B1003", radio.ToString()).Ok());
            Assert.Null(Row("api/Equipment/favouriteEquipmentsByEmployee/B1003", radio));
            Assert.NotNull(Row("api/Equipment/favouriteEquipmentsByEmployee/B1003", shirt));
        }

        [Theory]
        [InlineData("api/Equipment/0", "EquipmentId should be greater then 0")]
        [InlineData("api/Equipment/999999", "No such equipment exist")]
        [InlineData("api/Equipment/DeleteEquipment/999999", "Parameter name: equipment")]
        [InlineData("api/Equipment/ByCategory/0", "EquipmentCategoryId should be greater then 0")]
        [InlineData("api/Equipment/CheckOutEquipments?badgeId=B1001&equipmentIds=&userName=tester", "Equipment object should not be empty")]
        [InlineData("api/Equipment/CheckOutEquipments?badgeId=B9999&equipmentIds=1&userName=tester", "No such badgeid")]
        [InlineData("api/Equipment/CheckedOutEquipmentsByEmployee/B9999", "No such badgeid")]
        [InlineData("api/Equipment/favouriteEquipmentsByEmployee/B9999", "No such badgeid")]
        [InlineData("api/Equipment/ReAssignEquipment?transactionId=0&newBorrowerId=1002", "TransactionId should be greater then 0")]
        [InlineData("api/Equipment/ReAssignEquipment?transactionId=999999&newBorrowerId=1002", "No such equipment transaction")]
        [InlineData("api/Equipment/ReturnEquipmentDispute?transactionId=1&disputeText=&userName=tester", "Dispute text must be supplied")]
        public void MistakesAreRefusedWithTheirMessage(string url, string message)
        {
            // Each case must fail with a status other than 200 and must put the quoted text in the
            // body.
            var answer = Api.Get(url);
            Assert.NotEqual(HttpStatusCode.OK, answer.Status);
            Assert.Contains(message, answer.Text);
        }

        [Theory]
        [InlineData(0, 1)]
        [InlineData(256, 1)]
        [InlineData(5, 0)]
        public void AddAndUpdateRefuseABadNameOrCategory(int nameLength, int categoryId)
        {
            // A known item is created first so that the refused update can be shown to change
            // nothing.
            var id = Add(1, "Radio kept");
            // The three cases are an empty name, a 256-character name and category 0.
            var body = new { EquipmentName = new string('r', nameLength), CategoryId = categoryId, IsActive = true };
            // Add and update both have to answer 400 for the same body.
            Api.Post("api/Equipment", body).Is(HttpStatusCode.BadRequest);
            Api.Post("api/Equipment/UpdateEquipment/" + id, body).Is(HttpStatusCode.BadRequest);
            // The name is unchanged, so the refused update wrote nothing.
            Assert.Equal("Radio kept", (string)Item(id)["EquipmentName"]);
        }

        [Fact]
        public void ABadIdInTheListLendsNothing()
        {
            var radio = Add(1);
            // A list with one non-numeric id such as "5,x" must be refused as a whole.
            Assert.NotEqual(HttpStatusCode.OK, Lending("CheckOutEquipments", "B1001", radio + ",x").Status);
            // The valid id in that list was not lent either, so nothing was lent.
            Assert.False((bool)Item(radio)["IsCheckedOut"]);
            Assert.Null(Open("B1001", radio));
        }

        [Fact]
        public void CheckInWithAnUnknownBadgeLeavesTheTransactionOpen()
        {
            // The loan is opened under a real badge and then checked in under an unknown one.
            var radio = Add(1);
            Lend("B1005", radio);
            var transaction = Open("B1005", radio)["EquipmentTransactionId"].ToString();
            // The unknown badge gives 400, and the transaction stays open with the item still
            // checked out.
            Lending("CheckedInEquipments", "B9999", transaction).Is(HttpStatusCode.BadRequest);
            Assert.NotNull(Open("B1005", radio));
            Assert.True((bool)Item(radio)["IsCheckedOut"]);
        }
    }
}
