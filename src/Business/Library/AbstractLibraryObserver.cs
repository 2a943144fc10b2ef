/*
 * Gives each of the Library service calls its own Pre and Post hook, with the same arguments minus
 * the credentials. The two GetResourceAllocation overloads have separate pairs, so overriding one
 * overload's hook does not cover the other. Every hook returns void, so it can watch a call but
 * cannot replace the call's arguments or its result. Post hooks never see what the call returned.
 * Library exposes the observer through its Observer property.
 */
using System.Data;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Library;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Search;

namespace BrariVan.Business.Library
{
    /// <summary>
    /// Hooks called before and after each Library service call. They do nothing; a caller
    /// overrides the ones it needs.
    /// </summary>
    public abstract class AbstractLibraryObserver
    {
        /// <summary>
        /// The check-in and check-out hooks get only the item, because these calls carry no
        /// session.
        /// </summary>
        public virtual void PreCheckIn(ResourceAllocation resourceAllocation)
        {
        }

        public virtual void PreCheckOut(ResourceAllocation resourceAllocation)
        {
        }

        public virtual void PreSearchLibrary(DBSession session, string searchTerms)
        {
        }

        public virtual void PreGetLibrarySearchResults(DBSession session, SearchHandler searchHandler)
        {
        }

        /// <summary>
        /// The department-change hooks receive the same pick lists as the call, so an override can
        /// see which departments and numbers were on offer.
        /// </summary>
        public virtual void PreHandleResourceAllocationDepartmentChanged(DBSession session, ResourceAllocation lockedResourceAllocation, DepartmentInfo department, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
        }

        public virtual void PreHandleResourceAllocationDepartmentNumberChanged(DBSession session, ResourceAllocation lockedResourceAllocation, DepartmentNumberInfo departmentNumberInfo, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
        }

        public virtual void PreDeleteLibraryItems(DBSession session, IdCollection ids)
        {
        }

        /// <summary>
        /// Only the flag is passed, so neither build hook can see the item that gets built.
        /// </summary>
        public virtual void PreBuildLibraryItem(bool useMetadataDefaultValues)
        {
        }

        public virtual void PrePersistResourceAllocation(DBSession session, ResourceAllocation o)
        {
        }

        public virtual void PreDeleteResourceAllocation(DBSession session, ResourceAllocation o)
        {
        }

        /// <summary>
        /// This pair covers only the plain read; reads made through the obtainLock overload go to
        /// the three-argument hooks below.
        /// </summary>
        public virtual void PreGetResourceAllocation(DBSession session, object id)
        {
        }

        public virtual void PreGetResourceAllocation(DBSession session, object id, bool obtainLock)
        {
        }

        public virtual void PreGetAllResourceAllocations(DBSession session)
        {
        }

        public virtual void PreGetAllResourceAllocationInfos(DBSession session)
        {
        }

        /// <summary>
        /// Receives the id-and-name summary, not the full item it is converted into.
        /// </summary>
        public virtual void PreConvert(DBSession session, ResourceAllocationInfo info)
        {
        }

        /// <summary>
        /// The lock hooks get the item but not whether the lock was taken; that boolean stays with
        /// the caller.
        /// </summary>
        public virtual void PreLockResourceAllocation(DBSession session, ResourceAllocation lockableObject)
        {
        }

        public virtual void PreUnlockResourceAllocation(DBSession session, ResourceAllocation lockableObject)
        {
        }

        /// <summary>
        /// The permission hooks see only the requested ids; the permissions themselves are passed
        /// to neither hook.
        /// </summary>
        public virtual void PreGetResourceAllocationPermissions(DBSession session, IdCollection ids)
        {
        }

        public virtual void PreGetResourceAllocationPermission(DBSession session, object id)
        {
        }

        public virtual void PostCheckIn(ResourceAllocation resourceAllocation)
        {
        }

        public virtual void PostCheckOut(ResourceAllocation resourceAllocation)
        {
        }

        public virtual void PostSearchLibrary(DBSession session, string searchTerms)
        {
        }

        public virtual void PostGetLibrarySearchResults(DBSession session, SearchHandler searchHandler)
        {
        }

        public virtual void PostHandleResourceAllocationDepartmentChanged(DBSession session, ResourceAllocation lockedResourceAllocation, DepartmentInfo department, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
        }

        public virtual void PostHandleResourceAllocationDepartmentNumberChanged(DBSession session, ResourceAllocation lockedResourceAllocation, DepartmentNumberInfo departmentNumberInfo, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
        }

        public virtual void PostDeleteLibraryItems(DBSession session, IdCollection ids)
        {
        }

        public virtual void PostBuildLibraryItem(bool useMetadataDefaultValues)
        {
        }

        /// <summary>
        /// Post hooks get the same arguments as their Pre twin. Any change the call made to a
        /// passed object is visible only through that object.
        /// </summary>
        public virtual void PostPersistResourceAllocation(DBSession session, ResourceAllocation o)
        {
        }

        public virtual void PostDeleteResourceAllocation(DBSession session, ResourceAllocation o)
        {
        }

        public virtual void PostGetResourceAllocation(DBSession session, object id)
        {
        }

        public virtual void PostGetResourceAllocation(DBSession session, object id, bool obtainLock)
        {
        }

        public virtual void PostGetAllResourceAllocations(DBSession session)
        {
        }

        public virtual void PostGetAllResourceAllocationInfos(DBSession session)
        {
        }

        public virtual void PostConvert(DBSession session, ResourceAllocationInfo info)
        {
        }

        public virtual void PostLockResourceAllocation(DBSession session, ResourceAllocation lockableObject)
        {
        }

        public virtual void PostUnlockResourceAllocation(DBSession session, ResourceAllocation lockableObject)
        {
        }

        public virtual void PostGetResourceAllocationPermissions(DBSession session, IdCollection ids)
        {
        }

        public virtual void PostGetResourceAllocationPermission(DBSession session, object id)
        {
        }
    }
}
