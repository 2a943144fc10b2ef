/*
 * Repeats each Library service call with a SecurityCredentials argument added in front, so every
 * call carries its own credentials. LibraryInterceptor fills that argument from what its OnInit
 * stored. The register, dispose and release calls take no credentials. No OnInit or OnReinit is
 * declared here, so the receiver only ever gets credentials through the per-call argument.
 */
using System.Data;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Library;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Search;

namespace BrariVan.Business.Library
{
    /// <summary>
    /// The Library service calls, each with the caller's credentials, and the lifecycle calls
    /// passed on to the implementation.
    /// </summary>
    public interface ILibrarySecureDelegator
    {
        /// <summary>
        /// Check-in and check-out carry credentials but no session.
        /// </summary>
        void CheckIn(SecurityCredentials credentials, ResourceAllocation resourceAllocation);

        void CheckOut(SecurityCredentials credentials, ResourceAllocation resourceAllocation);

        SearchHandler SearchLibrary(SecurityCredentials credentials, DBSession session, string searchTerms);

        /// <summary>
        /// Takes the handler that SearchLibrary returned; Program reads the vLibraryBrowse table
        /// from the DataSet this call gives back.
        /// </summary>
        DataSet GetLibrarySearchResults(SecurityCredentials credentials, DBSession session, SearchHandler searchHandler);

        void HandleResourceAllocationDepartmentChanged(SecurityCredentials credentials, DBSession session, ResourceAllocation lockedResourceAllocation, DepartmentInfo department, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos);

        void HandleResourceAllocationDepartmentNumberChanged(SecurityCredentials credentials, DBSession session, ResourceAllocation lockedResourceAllocation, DepartmentNumberInfo departmentNumberInfo, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos);

        /// <summary>
        /// The outcome maps each id to a DeleteLibraryItemFailureReason, which is None for an id
        /// that was deleted.
        /// </summary>
        DeleteLibraryItemsOutcome DeleteLibraryItems(SecurityCredentials credentials, DBSession session, IdCollection ids);

        ResourceAllocation BuildLibraryItem(SecurityCredentials credentials, bool useMetadataDefaultValues);

        void PersistResourceAllocation(SecurityCredentials credentials, DBSession session, ResourceAllocation o);

        void DeleteResourceAllocation(SecurityCredentials credentials, DBSession session, ResourceAllocation o);

        ResourceAllocation GetResourceAllocation(SecurityCredentials credentials, DBSession session, object id);

        ResourceAllocation GetResourceAllocation(SecurityCredentials credentials, DBSession session, object id, bool obtainLock);

        ResourceAllocationCollection GetAllResourceAllocations(SecurityCredentials credentials, DBSession session);

        ResourceAllocationInfoCollection GetAllResourceAllocationInfos(SecurityCredentials credentials, DBSession session);

        ResourceAllocation Convert(SecurityCredentials credentials, DBSession session, ResourceAllocationInfo info);

        bool LockResourceAllocation(SecurityCredentials credentials, DBSession session, ResourceAllocation lockableObject);

        bool UnlockResourceAllocation(SecurityCredentials credentials, DBSession session, ResourceAllocation lockableObject);

        ResourceAllocationPermissionCollection GetResourceAllocationPermissions(SecurityCredentials credentials, DBSession session, IdCollection ids);

        ResourceAllocationPermission GetResourceAllocationPermission(SecurityCredentials credentials, DBSession session, object id);

        /// <summary>
        /// The lifecycle calls carry no credentials, so nothing in them can be decided per caller.
        /// </summary>
        void OnRegister();

        void OnDispose();

        void OnRelease();
    }
}
