/*
 * Tests the library item lifecycle through the LibraryLocal and session from the base class. The
 * tests cover building, persisting, fetching, listing, converting from info, locking across two
 * sessions, check-out state, permissions and bulk deletion. Each test makes its own items and
 * finds them by id, because rows made by earlier tests stay in the table.
 */
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Library;
using BrariVan.Core.DataAccess;
using Xunit;

namespace BrariVan.Tests
{
    public class LibraryItemTests : LibraryTestBase
    {
        [Fact]
        public void ItemsAreKeptFetchedListedConvertedChangedAndDeleted()
        {
            ResourceAllocation item = Library.BuildLibraryItem(false);
            item.Name = "Drill";
            item.SerialNumber = "SN-1";
            Library.PersistResourceAllocation(Session, item);
            // Persisting a new item must assign a nonzero id to the same object, and every later
            // call in this test uses that id.
            Assert.NotEqual(0, item.Id);

            ResourceAllocation fetched = Library.GetResourceAllocation(Session, item.Id);
            Assert.Equal(("Drill", "SN-1"), (fetched.Name, fetched.SerialNumber));
            Assert.Contains(Library.GetAllResourceAllocations(Session), i => i.Id == item.Id);
            // With a predicate, Assert.Single requires exactly one info for this id and returns
            // it.
            ResourceAllocationInfo info = Assert.Single(Library.GetAllResourceAllocationInfos(Session), i => i.Id == item.Id);
            Assert.Equal("Drill", info.Name);

            // Convert builds a full item from the info. Persisting it updates the existing row, as
            // the fetch by the original id shows.
            ResourceAllocation converted = Library.Convert(Session, info);
            converted.Comments = "Cordless";
            Library.PersistResourceAllocation(Session, converted);
            Assert.Equal("Cordless", Library.GetResourceAllocation(Session, item.Id).Comments);

            Library.DeleteResourceAllocation(Session, converted);
            // Once an item is deleted, fetching it throws ObjectNotFoundException rather than
            // returning null.
            Assert.Throws<ObjectNotFoundException>(() => Library.GetResourceAllocation(Session, item.Id));
        }

        [Fact]
        public void ALockHeldByOneSessionKeepsOthersOutUntilReleased()
        {
            ResourceAllocation item = NewItem("Saw");
            using DBSession other = new DBSession(User);

            // With the third argument true, the fetch also locks. The first call reports a new
            // lock; a repeat from the same session reports no new lock and only that the lock was
            // already its own.
            Assert.True(Library.GetResourceAllocation(Session, item.Id, true).WasLocked);
            ResourceAllocation again = Library.GetResourceAllocation(Session, item.Id, true);
            Assert.False(again.WasLocked);
            Assert.True(again.WasAlreadyLockedBySelf);

            // While Session holds the lock, the other session can neither lock nor unlock the
            // item. Only the holder's unlock returns true, and after it the other session can
            // lock.
            Assert.False(Library.LockResourceAllocation(other, item));
            Assert.False(Library.UnlockResourceAllocation(other, item));
            Assert.True(Library.UnlockResourceAllocation(Session, item));
            Assert.True(Library.LockResourceAllocation(other, item));
        }

        [Fact]
        public void CheckOutAndCheckInAreKept()
        {
            ResourceAllocation item = NewItem("Ladder");

            // CheckOut changes only the item in memory. The state counts only after persisting,
            // which the fresh fetch checks.
            Library.CheckOut(item);
            Library.PersistResourceAllocation(Session, item);
            Assert.True(Library.GetResourceAllocation(Session, item.Id).IsCheckedOut);

            Library.CheckIn(item);
            Library.PersistResourceAllocation(Session, item);
            Assert.False(Library.GetResourceAllocation(Session, item.Id).IsCheckedOut);
        }

        [Fact]
        public void ACheckedOutItemCannotBeModified()
        {
            ResourceAllocation checkedOut = NewItem("Camera");
            Library.CheckOut(checkedOut);
            Library.PersistResourceAllocation(Session, checkedOut);
            ResourceAllocation free = NewItem("Tripod");

            // The id -1 has no item. The collection call leaves it out, hence a count of 2, while
            // the single-item call below throws for it.
            ResourceAllocationPermissionCollection permissions =
                Library.GetResourceAllocationPermissions(Session, new IdCollection { checkedOut.Id, free.Id, -1 });
            Assert.Equal(2, permissions.Count);
            Assert.False(permissions.Find(p => p.Id == checkedOut.Id).CanBeModified);
            Assert.True(permissions.Find(p => p.Id == free.Id).CanBeModified);

            Assert.True(Library.GetResourceAllocationPermission(Session, free.Id).CanBeModified);
            Assert.Throws<ObjectNotFoundException>(() => Library.GetResourceAllocationPermission(Session, -1));
        }

        [Fact]
        public void DeleteLibraryItemsGivesAnOutcomeForEachId()
        {
            ResourceAllocation free = NewItem("Free");
            ResourceAllocation checkedOut = NewItem("Out");
            Library.CheckOut(checkedOut);
            Library.PersistResourceAllocation(Session, checkedOut);
            ResourceAllocation held = NewItem("Held");
            using DBSession other = new DBSession(User);
            // The other session keeps holding this lock while Session deletes.
            Library.LockResourceAllocation(other, held);

            // The outcome has an entry for every requested id, including the unknown one. A
            // failing id does not stop the others: the free item is deleted and the held one
            // stays.
            DeleteLibraryItemsOutcome outcome = Library.DeleteLibraryItems(Session,
                new IdCollection { free.Id, checkedOut.Id, -1, held.Id });

            Assert.Equal(DeleteLibraryItemFailureReason.None, outcome[free.Id]);
            Assert.Equal(DeleteLibraryItemFailureReason.ItemInRestrictedState, outcome[checkedOut.Id]);
            Assert.Equal(DeleteLibraryItemFailureReason.ItemUnavailable, outcome[-1]);
            Assert.Equal(DeleteLibraryItemFailureReason.ItemAlreadyLocked, outcome[held.Id]);
            Assert.Throws<ObjectNotFoundException>(() => Library.GetResourceAllocation(Session, free.Id));
            Assert.Equal("Held", Library.GetResourceAllocation(Session, held.Id).Name);
        }
    }
}
