/*
 * Tests how changing a locked library item's department or department number keeps the other in
 * step. Two shared collections pair Sales with 100 and Stores with 200, and the handlers may add
 * entries to them; the first test also persists and reloads the item.
 */
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Library;
using Xunit;

namespace BrariVan.Tests
{
    public class DepartmentTests : LibraryTestBase
    {
        private readonly DepartmentInfoCollection _departments = new DepartmentInfoCollection
        {
            new DepartmentInfo("Sales", "100"), new DepartmentInfo("Stores", "200")
        };

        private readonly DepartmentNumberInfoCollection _numbers = new DepartmentNumberInfoCollection
        {
            new DepartmentNumberInfo("100"), new DepartmentNumberInfo("200")
        };

        private ResourceAllocation LockedItem()
        {
            return Library.GetResourceAllocation(Session, NewItem("Desk").Id, true);
        }

        [Fact]
        public void APickedDepartmentFillsInItsNumber()
        {
            ResourceAllocation item = LockedItem();
            AllocatedToInformation allocation = item.AllocatedToInformation;

            // Picking Sales sets the department and the very number instance 100 from _numbers.
            Library.HandleResourceAllocationDepartmentChanged(Session, item, _departments[0], _departments, _numbers);
            Assert.Same(_departments[0], allocation.Department);
            Assert.Same(_numbers[0], allocation.DepartmentNumber);

            DepartmentInfo parts = new DepartmentInfo("Parts", "300");
            // Parts is not in the list: the handler adds it, and the number assigned is the one
            // _numbers gives for 300.
            Library.HandleResourceAllocationDepartmentChanged(Session, item, parts, _departments, _numbers);
            Assert.Contains(parts, _departments);
            Assert.Same(_numbers.FindDepartmentNumberInfoByNumber("300"), allocation.DepartmentNumber);

            Library.PersistResourceAllocation(Session, item);
            AllocatedToInformation reloaded = Library.GetResourceAllocation(Session, item.Id).AllocatedToInformation;
            // Equal is used here because reloaded values need not be the instances held in the
            // test's collections.
            Assert.Equal(parts, reloaded.Department);
            Assert.Equal(new DepartmentNumberInfo("300"), reloaded.DepartmentNumber);

            // Choosing the departments' null representation sets the number to the numbers' null
            // representation.
            Library.HandleResourceAllocationDepartmentChanged(Session, item,
                _departments.GetNullRepresentation(string.Empty), _departments, _numbers);
            Assert.Equal(_numbers.GetNullRepresentation(string.Empty), allocation.DepartmentNumber);
        }

        [Fact]
        public void APickedNumberBringsInItsDepartmentIfAnyHasIt()
        {
            ResourceAllocation item = LockedItem();
            AllocatedToInformation allocation = item.AllocatedToInformation;

            // Number 200 brings in Stores, the department carrying that number.
            Library.HandleResourceAllocationDepartmentNumberChanged(Session, item, _numbers[1], _departments, _numbers);
            Assert.Same(_numbers[1], allocation.DepartmentNumber);
            Assert.Same(_departments[1], allocation.Department);

            DepartmentNumberInfo unknown = new DepartmentNumberInfo("999");
            Library.HandleResourceAllocationDepartmentNumberChanged(Session, item, unknown, _departments, _numbers);
            Assert.Same(unknown, allocation.DepartmentNumber);
            Assert.Contains(unknown, _numbers);
            // The unknown number 999 is added to _numbers and assigned, while the department stays
            // Stores since none carries 999.
            Assert.Same(_departments[1], allocation.Department);
        }
    }
}
