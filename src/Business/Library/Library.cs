/*
 * Declares the whole Library component as abstract members: the service calls, an observer, a host
 * and port, the lifecycle from OnInit through OnRelease, instance information and Dispose. Only
 * the logging category constant and the configuration accessor have bodies, so a concrete subclass
 * must supply everything else. Program drives one through OnInit with credentials, then
 * OnRegister, then service calls inside a DBSession, then Dispose.
 */
using System;
using System.Data;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Library;
using BrariVan.Core.Configuration;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Search;
using BrariVan.Framework.Component;

namespace BrariVan.Business.Library
{
    /// <summary>
    /// The Library service: library items, their departments, locks and search.
    /// </summary>
    public abstract class Library : IDisposable
    {
        /// <summary>
        /// A const is copied into each caller at compile time, so changing its value means
        /// rebuilding the callers too.
        /// </summary>
        public const string ServiceLoggingCategory = "Library";

        /// <summary>
        /// The loaded Service.config.
        /// </summary>
        public static ConfigurationManager ConfigurationManager
        {
            // Returns the process-wide instance; the first access anywhere loads Service.config,
            // and a failure there repeats on every later access.
            get { return global::BrariVan.Core.Configuration.ConfigurationManager.Default; }
        }

        public abstract void CheckIn(ResourceAllocation resourceAllocation);

        public abstract void CheckOut(ResourceAllocation resourceAllocation);

        public abstract SearchHandler SearchLibrary(DBSession session, string searchTerms);

        public abstract DataSet GetLibrarySearchResults(DBSession session, SearchHandler searchHandler);

        public abstract void HandleResourceAllocationDepartmentChanged(DBSession session,
            ResourceAllocation lockedResourceAllocation, DepartmentInfo department,
            DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos);

        public abstract void HandleResourceAllocationDepartmentNumberChanged(DBSession session,
            ResourceAllocation lockedResourceAllocation, DepartmentNumberInfo departmentNumberInfo,
            DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos);

        /// <summary>
        /// The outcome maps each id to a failure reason, which is None when that item was deleted.
        /// </summary>
        public abstract DeleteLibraryItemsOutcome DeleteLibraryItems(DBSession session, IdCollection ids);

        public abstract ResourceAllocation BuildLibraryItem(bool useMetadataDefaultValues);

        public abstract void PersistResourceAllocation(DBSession session, ResourceAllocation o);

        public abstract void DeleteResourceAllocation(DBSession session, ResourceAllocation o);

        public abstract ResourceAllocation GetResourceAllocation(DBSession session, object id);

        public abstract ResourceAllocation GetResourceAllocation(DBSession session, object id, bool obtainLock);

        public abstract ResourceAllocationCollection GetAllResourceAllocations(DBSession session);

        public abstract ResourceAllocationInfoCollection GetAllResourceAllocationInfos(DBSession session);

        public abstract ResourceAllocation Convert(DBSession session, ResourceAllocationInfo info);

        public abstract bool LockResourceAllocation(DBSession session, ResourceAllocation lockableObject);

        public abstract bool UnlockResourceAllocation(DBSession session, ResourceAllocation lockableObject);

        public abstract ResourceAllocationPermissionCollection GetResourceAllocationPermissions(DBSession session,
            IdCollection ids);

        public abstract ResourceAllocationPermission GetResourceAllocationPermission(DBSession session, object id);

        /// <summary>
        /// Observer is stored by the implementation; Library itself has no field for it.
        /// </summary>
        public abstract AbstractLibraryObserver Observer { get; set; }

        public abstract string Host { get; set; }

        public abstract int Port { get; set; }

        /// <summary>
        /// LibraryInterceptor casts the value it receives to SecurityCredentials, and Program
        /// passes one.
        /// </summary>
        public abstract void OnInit(object initData);

        public abstract void OnReinit(object initData);

        public abstract void OnRegister();

        public abstract void OnDispose();

        public abstract void OnRelease();

        public abstract InstanceInformation GetInstanceInformation();

        /// <summary>
        /// Dispose is abstract too, so releasing resources is left entirely to each implementation.
        /// </summary>
        public abstract void Dispose();
    }
}
