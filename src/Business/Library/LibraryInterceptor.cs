/*
 * Each service method puts the stored credentials in front of its arguments and returns the
 * delegator's result untouched. Nothing is caught, so the delegator's exceptions reach the caller
 * as they are. Calls must follow OnInit and the setting of SecureDelegator: before OnInit the
 * credentials passed on are null, and an unset SecureDelegator throws NullReferenceException at
 * the first call. Every member is virtual, so a subclass can wrap a single call and call base to
 * keep forwarding.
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
    /// Stands between the local wrapper and the secure delegator. It keeps the credentials given
    /// to OnInit and passes every call on with them; a configured interceptor may override any call.
    /// </summary>
    public class LibraryInterceptor
    {
        /// <summary>
        /// Shared by every call on this instance and replaced only by OnInit.
        /// </summary>
        private SecurityCredentials _credentials;

        public virtual ILibrarySecureDelegator SecureDelegator { get; set; }

        public virtual void OnInit(object initData)
        {
            // This is a plain cast. A null initData stores null credentials, and a value of any
            // other type throws InvalidCastException. A later OnInit replaces the credentials for
            // all calls after it.
            _credentials = (SecurityCredentials)initData;
        }

        public virtual void CheckIn(ResourceAllocation resourceAllocation)
        {
            SecureDelegator.CheckIn(_credentials, resourceAllocation);
        }

        public virtual void CheckOut(ResourceAllocation resourceAllocation)
        {
            SecureDelegator.CheckOut(_credentials, resourceAllocation);
        }

        public virtual SearchHandler SearchLibrary(DBSession session, string searchTerms)
        {
            // The SearchHandler returned here is what GetLibrarySearchResults expects back; this
            // class keeps no copy of it.
            return SecureDelegator.SearchLibrary(_credentials, session, searchTerms);
        }

        public virtual DataSet GetLibrarySearchResults(DBSession session, SearchHandler searchHandler)
        {
            return SecureDelegator.GetLibrarySearchResults(_credentials, session, searchHandler);
        }

        public virtual void HandleResourceAllocationDepartmentChanged(DBSession session, ResourceAllocation lockedResourceAllocation, DepartmentInfo department, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
            SecureDelegator.HandleResourceAllocationDepartmentChanged(_credentials, session, lockedResourceAllocation, department, departmentInfos, departmentNumberInfos);
        }

        public virtual void HandleResourceAllocationDepartmentNumberChanged(DBSession session, ResourceAllocation lockedResourceAllocation, DepartmentNumberInfo departmentNumberInfo, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
            SecureDelegator.HandleResourceAllocationDepartmentNumberChanged(_credentials, session, lockedResourceAllocation, departmentNumberInfo, departmentInfos, departmentNumberInfos);
        }

        public virtual DeleteLibraryItemsOutcome DeleteLibraryItems(DBSession session, IdCollection ids)
        {
            return SecureDelegator.DeleteLibraryItems(_credentials, session, ids);
        }

        public virtual ResourceAllocation BuildLibraryItem(bool useMetadataDefaultValues)
        {
            // Building an item needs no session, only the credentials.
            return SecureDelegator.BuildLibraryItem(_credentials, useMetadataDefaultValues);
        }

        public virtual void PersistResourceAllocation(DBSession session, ResourceAllocation o)
        {
            // Changes the delegator makes to the item reach the caller, because the same object
            // reference is passed on.
            SecureDelegator.PersistResourceAllocation(_credentials, session, o);
        }

        public virtual void DeleteResourceAllocation(DBSession session, ResourceAllocation o)
        {
            SecureDelegator.DeleteResourceAllocation(_credentials, session, o);
        }

        public virtual ResourceAllocation GetResourceAllocation(DBSession session, object id)
        {
            return SecureDelegator.GetResourceAllocation(_credentials, session, id);
        }

        public virtual ResourceAllocation GetResourceAllocation(DBSession session, object id, bool obtainLock)
        {
            // The obtainLock flag is passed through unchanged; this class takes no lock itself.
            return SecureDelegator.GetResourceAllocation(_credentials, session, id, obtainLock);
        }

        public virtual ResourceAllocationCollection GetAllResourceAllocations(DBSession session)
        {
            return SecureDelegator.GetAllResourceAllocations(_credentials, session);
        }

        public virtual ResourceAllocationInfoCollection GetAllResourceAllocationInfos(DBSession session)
        {
            return SecureDelegator.GetAllResourceAllocationInfos(_credentials, session);
        }

        public virtual ResourceAllocation Convert(DBSession session, ResourceAllocationInfo info)
        {
            return SecureDelegator.Convert(_credentials, session, info);
        }

        public virtual bool LockResourceAllocation(DBSession session, ResourceAllocation lockableObject)
        {
            // A false result from the delegator is returned as is, not turned into an exception.
            return SecureDelegator.LockResourceAllocation(_credentials, session, lockableObject);
        }

        public virtual bool UnlockResourceAllocation(DBSession session, ResourceAllocation lockableObject)
        {
            return SecureDelegator.UnlockResourceAllocation(_credentials, session, lockableObject);
        }

        public virtual ResourceAllocationPermissionCollection GetResourceAllocationPermissions(DBSession session, IdCollection ids)
        {
            return SecureDelegator.GetResourceAllocationPermissions(_credentials, session, ids);
        }

        public virtual ResourceAllocationPermission GetResourceAllocationPermission(DBSession session, object id)
        {
            return SecureDelegator.GetResourceAllocationPermission(_credentials, session, id);
        }

        /// <summary>
        /// Lifecycle calls go to the delegator without credentials. OnInit itself is not forwarded,
        /// so the delegator never sees initData.
        /// </summary>
        public virtual void OnRegister()
        {
            SecureDelegator.OnRegister();
        }

        public virtual void OnDispose()
        {
            // OnDispose and OnRelease forward the same way; after either one, this instance still
            // holds its credentials and its delegator.
            SecureDelegator.OnDispose();
        }

        public virtual void OnRelease()
        {
            SecureDelegator.OnRelease();
        }
    }
}
