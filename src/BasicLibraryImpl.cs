using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using BrariVan.Business.Administration;
using BrariVan.Business.Library;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Library;
using BrariVan.Core.Credential;
using BrariVan.Core.DAO.Library;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Localization;
using BrariVan.Core.Search;
using BrariVan.Core.Security;
using BrariVan.Framework.Component;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using BrariVan.Utility.Encryption;

namespace BrariVan.Business.Library.BasicLibraryImpl
{
    internal sealed class BasicLibraryImpl : Library, 
        IComponentImpl, IFrameworkComponent
    {
        private const string LibrarySearchName = "Library";

        #region Businesss Logic Methods

        /// <summary>
        /// Checks the specified &lt;see&gt;ResourceAllocation&lt;/see&gt; object into the database.
        /// </summary>
        /// <param name="resourceAllocation">The &lt;see&gt;ResourceAllocation&lt;/see&gt; object to check in.</param>
        public override void CheckIn(ResourceAllocation resourceAllocation)
        {
            // Either the Add or the Modify operation with Read permission is enough. Credentials
            // come from the calling thread's context, so this throws
            // CredentialsNotInContextException if SetClientCredentialsInContext was not called on
            // this thread.
            if (!UserSecurity.IsAuthorized(this.GetClientCredentialsFromContext(), LibrarySecurableOperations.Add,
                SecurableOperationPermission.Read) && !UserSecurity.IsAuthorized(this.GetClientCredentialsFromContext(),
                LibrarySecurableOperations.Modify, SecurableOperationPermission.Read))
                throw new AuthorizationException();

            // Authorization is checked before the argument, so an unauthorized caller gets
            // AuthorizationException even when passing null.
            ValueUtility.AssertNotNullObject("resourceAllocation", resourceAllocation);

            resourceAllocation.CheckIn();
        }

        /// <summary>
        /// Checks out the specified &lt;see&gt;ResourceAllocation&lt;/see&gt; object.
        /// </summary>
        /// <param name="resourceAllocation">The &lt;see&gt;ResourceAllocation&lt;/see&gt; object to check out.</param>
        public override void CheckOut(ResourceAllocation resourceAllocation)
        {
            // Uses the same rule as CheckIn: Add or Modify with Read permission, with credentials
            // taken from the current thread's context.
            if (!UserSecurity.IsAuthorized(this.GetClientCredentialsFromContext(), LibrarySecurableOperations.Add,
                SecurableOperationPermission.Read) && !UserSecurity.IsAuthorized(this.GetClientCredentialsFromContext(),
                LibrarySecurableOperations.Modify, SecurableOperationPermission.Read))
                throw new AuthorizationException();

            ValueUtility.AssertNotNullObject("resourceAllocation", resourceAllocation);

            resourceAllocation.CheckOut();
        }

        /// <summary>
        /// Handles the specified library item's department changed.
        /// </summary>
        /// <param name="session">The <see cref="DBSession"/>.</param>
        /// <param name="lockedResourceAllocation">The locked resource allocation.</param>
        /// <param name="department">The department.</param>
        /// <param name="departmentInfos">The department infos.</param>
        /// <param name="departmentNumberInfos">The department number infos.</param>
        public override void HandleResourceAllocationDepartmentChanged(DBSession session,
            ResourceAllocation lockedResourceAllocation, DepartmentInfo department,
            DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("lockedResourceAllocation", lockedResourceAllocation);
            // Runs before the name lookup below so that the given department can be found in
            // departmentInfos.
            ListUtility.EnsureValueIsInList(departmentInfos, department);

            // The item takes the department exactly as passed in. The lookup further down only
            // decides how the department number is set and does not change this assignment.
            lockedResourceAllocation.AllocatedToInformation.Department = department;

            // Captures the item's current department number before it can be replaced below. It is
            // resolved against departmentNumberInfos so the permission check compares against the
            // collection's instance.
            DepartmentNumberInfo oldDepartmentNumberInfo =
                lockedResourceAllocation.AllocatedToInformation.DepartmentNumber == null ? null :
                    departmentNumberInfos.FindDepartmentNumberInfoByNumber(
                        lockedResourceAllocation.AllocatedToInformation.DepartmentNumber.Number);

            // Resolves the department to the collection's instance by name. The result is null if
            // the collection has no entry with that name.
            department = department == null ? null : departmentInfos.FindDepartmentInfoByName(department.Name);

            // These empty collections are created only to obtain the null representations. The
            // checks below compare against them with Equals, so clearing a department or number
            // means assigning these values rather than null.
            DepartmentInfoCollection nullDepartmentInfoCollection = new DepartmentInfoCollection();
            DepartmentNumberInfoCollection nullDepartmentNumberInfoCollection = new DepartmentNumberInfoCollection();
            DepartmentNumberInfo nullDepartmentNumberInfo = nullDepartmentNumberInfoCollection.GetNullRepresentation(
                string.Empty);
            DepartmentInfo nullDepartmentInfo = nullDepartmentInfoCollection.GetNullRepresentation(string.Empty);

            using (Administration.Administration administration = AdministrationFactory.GetInstance(session.Credentials))
            {
                // If we are removing the department, than we should truly remove the department number.
                if (department == null || department.Equals(nullDepartmentInfo))
                    lockedResourceAllocation.AllocatedToInformation.DepartmentNumber = nullDepartmentNumberInfo;
                else if (administration.CanDepartmentPopulateDepartmentNumber(department, oldDepartmentNumberInfo))
                {
                    // Before we populate a new one, see if there's a valid one.
                    lockedResourceAllocation.AllocatedToInformation.DepartmentNumber =
                        departmentNumberInfos.FindDepartmentNumberInfoByNumber(department.Number);

                    // If we still didn't find one, than try to create a new one, and then populate it.
                    if (lockedResourceAllocation.AllocatedToInformation.DepartmentNumber == null ||
                        lockedResourceAllocation.AllocatedToInformation.DepartmentNumber.Equals(
                        nullDepartmentNumberInfo) || !lockedResourceAllocation.AllocatedToInformation.DepartmentNumber.
                        Number.Equals(department.Number))
                    {
                        // If the department's number has no entry yet, one is ensured in the
                        // collection. The lookup is then repeated so the item refers to the
                        // collection's instance rather than the temporary object.
                        ListUtility.EnsureValueIsInList(departmentNumberInfos,
                            new DepartmentNumberInfo(department.Number));

                        lockedResourceAllocation.AllocatedToInformation.DepartmentNumber =
                            departmentNumberInfos.FindDepartmentNumberInfoByNumber(department.Number);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the specified library item's department number changed.
        /// </summary>
        /// <param name="session">The <see cref="DBSession"/>.</param>
        /// <param name="lockedResourceAllocation">The locked resource allocation.</param>
        /// <param name="departmentNumberInfo">The department number info.</param>
        /// <param name="departmentInfos">The department infos.</param>
        /// <param name="departmentNumberInfos">The department number infos.</param>
        public override void HandleResourceAllocationDepartmentNumberChanged(DBSession session,
            ResourceAllocation lockedResourceAllocation, DepartmentNumberInfo departmentNumberInfo,
            DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("lockedResourceAllocation", lockedResourceAllocation);
            // Runs before the assignment so the number assigned to the item is present in
            // departmentNumberInfos.
            ListUtility.EnsureValueIsInList(departmentNumberInfos, departmentNumberInfo);

            lockedResourceAllocation.AllocatedToInformation.DepartmentNumber = departmentNumberInfo;

            // The old department is taken before any change and resolved by name against
            // departmentInfos. It is null when the item has no department.
            DepartmentInfo oldDepartmentInfo = lockedResourceAllocation.AllocatedToInformation.Department == null ? 
                null : departmentInfos.FindDepartmentInfoByName(
                        lockedResourceAllocation.AllocatedToInformation.Department.Name);

            DepartmentInfoCollection nullDepartmentInfoCollection = new DepartmentInfoCollection();
            DepartmentNumberInfoCollection nullDepartmentNumberInfoCollection = new DepartmentNumberInfoCollection();
            DepartmentNumberInfo nullDepartmentNumberInfo = nullDepartmentNumberInfoCollection.GetNullRepresentation(
                string.Empty);
            DepartmentInfo nullDepartmentInfo = nullDepartmentInfoCollection.GetNullRepresentation(string.Empty);

            using (Administration.Administration administration = AdministrationFactory.GetInstance(session.Credentials))
            {
                if (administration.CanDepartmentNumberPopulateDepartment(oldDepartmentInfo, departmentNumberInfo))
                {
                    // Before we populate a new one, see if there's a valid one.
                    DepartmentInfo newDepartmentInfo = departmentInfos.FindDepartmentInfoByNumber(
                        departmentNumberInfo.Number);

                    // A missing or null-representation match leaves the department untouched, so a
                    // number with no department never clears it.
                    if (newDepartmentInfo != null && !newDepartmentInfo.Equals(nullDepartmentInfo))
                    {
                        // The department is replaced only when its number actually differs from
                        // the current one. This avoids swapping in a different instance for the
                        // same department.
                        if (oldDepartmentInfo == null || !newDepartmentInfo.Number.Equals(oldDepartmentInfo.Number))
                            lockedResourceAllocation.AllocatedToInformation.Department = newDepartmentInfo;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the library items represented by the array of integers.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="ids">The ids of the items to be deleted.</param>
        /// <returns>The outcome of the deletion for each id.</returns>
        public override DeleteLibraryItemsOutcome DeleteLibraryItems(DBSession session, IdCollection ids)
        {
            UserSecurity.AssertSecurableOperation(session.Credentials, LibrarySecurableOperations.Delete);

            DeleteLibraryItemsOutcome deleteLibraryItemsOutcome = new DeleteLibraryItemsOutcome();
            // Permissions are fetched once for the whole batch instead of once per id inside the
            // loop.
            ResourceAllocationPermissionCollection resourceAllocationPermissions =
                GetResourceAllocationPermissions(session, ids);

            // Each id gets exactly one outcome entry. Ids are handled one at a time and deletions
            // are not rolled back, so an exception other than ObjectNotFoundException leaves
            // earlier items deleted and aborts the rest.
            foreach (int id in ids)
            {
                // SingleOrDefault throws if the permission collection holds two entries with the
                // same id. An id with no permission entry is not blocked here and goes on to the
                // lock attempt.
                ResourceAllocationPermission resourceAllocationPermission = 
                    resourceAllocationPermissions.SingleOrDefault(p => p.Id == id);

                // If we found a permission object, we should not use it if it cannot be modified.
                if (resourceAllocationPermission != null && !resourceAllocationPermission.CanBeModified)
                {
                    deleteLibraryItemsOutcome.Add(id, DeleteLibraryItemFailureReason.ItemInRestrictedState);
                    continue;
                }

                ResourceAllocation resourceAllocation;

                try
                {
                    // The item is loaded with a lock request so it cannot be changed by another
                    // session while it is being deleted.
                    resourceAllocation = GetResourceAllocation(session, id, true);
                }
                catch (ObjectNotFoundException)
                {
                    // Only a missing item is reported as a per-id outcome. Any other failure from
                    // the load propagates to the caller.
                    deleteLibraryItemsOutcome.Add(id, DeleteLibraryItemFailureReason.ItemUnavailable);
                    continue;
                }

                // A lock held by this session counts as owned, so deleting an item the caller
                // already has open still succeeds. Any other unlocked result means another session
                // holds the item.
                if (resourceAllocation.WasLocked || resourceAllocation.WasAlreadyLockedBySelf)
                {
                    DeleteResourceAllocation(session, resourceAllocation);
                    deleteLibraryItemsOutcome.Add(id, DeleteLibraryItemFailureReason.None);
                }
                else
                    deleteLibraryItemsOutcome.Add(id, DeleteLibraryItemFailureReason.ItemAlreadyLocked);
            }

            return deleteLibraryItemsOutcome;
        }

        /// <summary>
        /// Builds the library item.
        /// </summary>
        /// <param name="useMetadataDefaultValues">If set to <c>true</c>, then the meta data default values will be used.</param>
        /// <returns>The newly built library item.</returns>
        public override ResourceAllocation BuildLibraryItem(bool useMetadataDefaultValues)
        {
            ResourceAllocation resourceAllocation = new ResourceAllocation();

            if (useMetadataDefaultValues) {
                // The default localizer is used, so defaults do not depend on the caller's
                // session.
                ILocalizer localizer = Localization.GetDefaultLocalizer();

                // Only fields that have a metadata default are set. All other fields keep the
                // values given by the ResourceAllocation constructor. The out variable is reused
                // for each lookup.
                if (localizer.HasDefaultValue((int)ResourceAllocation.ItemKey.Name, out var localizedMetadata)) {
                    resourceAllocation.Name = localizedMetadata.Metadata.DefaultValue;
                }
                if (localizer.HasDefaultValue((int)ResourceAllocation.ItemKey.SerialNumber, out localizedMetadata)) {
                    resourceAllocation.SerialNumber = localizedMetadata.Metadata.DefaultValue;
                }
                if (localizer.HasDefaultValue((int)ResourceAllocation.ItemKey.AssetTag, out localizedMetadata)) {
                    resourceAllocation.AssetTag = localizedMetadata.Metadata.DefaultValue;
                }
                if (localizer.HasDefaultValue((int)ResourceAllocation.ItemKey.Comments, out localizedMetadata)) {
                    resourceAllocation.Comments = localizedMetadata.Metadata.DefaultValue;
                }
            }

            return resourceAllocation;
        }

        /// <summary>
        /// Create the search handler for a library search request.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="searchTerms">The search terms.</param>
        /// <returns>
        /// The search handler with the necessary information filled in.
        /// </returns>
        public override SearchHandler SearchLibrary(DBSession session, string searchTerms)
        {
            ValueUtility.AssertNotNullObject("session", session);

            // Only the search name and terms are set here. Running the search and reading results
            // happens elsewhere through GetLibrarySearchResults.
            SearchHandler searchHandler = new SearchHandler(session.Credentials)
            {
                SearchName = LibrarySearchName,
                SearchTerms = searchTerms
            };

            return searchHandler;
        }

        /// <summary>
        /// Gets a DataSet that represents the library search results in a format useful to the UI.
        /// </summary>
        /// <param name="session">The session to use.</param>
        /// <param name="searchHandler">The search handler.</param>
        /// <returns>
        /// A DataSet that represents the library search results in a format useful to the UI.
        /// </returns>
        public override DataSet GetLibrarySearchResults(DBSession session, SearchHandler searchHandler)
        {
            DataSet librarySearchResults = new DataSet();

            using (global::BrariVan.Core.Search.Search searchManager = SearchFactory.GetInstance(session.Credentials))
            {
                TableDefinitionCollection tableDefinitions = new TableDefinitionCollection();
                // LIB_ID is given as the key column of the vLibraryBrowse table passed to the
                // search manager.
                tableDefinitions.Add(new TableDefinition("vLibraryBrowse", "LIB_ID"));

                TableData searchResultTableData;

                // The search result table was renamed from LIBRARY to vLibraryBrowse.
                if (searchHandler.Results.TryGetValue("LIBRARY", out searchResultTableData))
                {
                    searchHandler.Results["vLibraryBrowse"] = searchResultTableData;
                    searchHandler.Results.Remove("LIBRARY");
                }

                librarySearchResults = searchManager.GetSearchResultsAsDataSet(session.Credentials,
                    searchHandler.Results, tableDefinitions);
            }

            return librarySearchResults;
        }

        #endregion

        #region IComponentImpl Members

        private bool _isInitialized = false;
        private InstanceCreationStrategyType _creationStrategyType;

        public InstanceCreationStrategyType CreationStrategyType
        {
            get { return _creationStrategyType; }
            internal set { _creationStrategyType = value; }
        }

        /// <summary>
        /// Initializes this Module with the given initData.
        /// </summary>
        /// <param name="initData">A Module specific parameter used to initialize the Module.</param>
        public override void OnInit(object initData)
        {
            // Repeated calls do nothing after the first one. OnReinit clears the flag to force
            // initialization again.
            if (this._isInitialized)
                return;

            this._isInitialized = true;
            return;
        }

        /// <summary>
        /// Called to reinitialize this Module.
        /// </summary>
        /// <param name="initData">A Module specific parameter used to reinitialize the Module.</param>
        public override void OnReinit(object initData)
        {
            Log.InfoForce(ServiceLoggingCategory, "Reinitializing Library Service...");

            // re-initialize our state
            this._isInitialized = false;
            this.OnInit(initData);
        }

        public override void OnRegister() { }

        public override void OnDispose() { }

        public override void OnRelease() { }

        #endregion

        #region IFrameworkComponent Members

        private AbstractLibraryObserver _observer;

        public override AbstractLibraryObserver Observer
        {
            [DebuggerNonUserCode]
            get { return _observer; }
            [DebuggerNonUserCode]
            set { _observer = value; }
        }

        /// <summary>
        /// This component reports no network endpoint. Host is always "N/A", Port is always -1, and
        /// both setters ignore the value.
        /// </summary>
        public override string Host
        {
            [DebuggerNonUserCode]
            get { return "N/A"; }
            [DebuggerNonUserCode]
            set { }
        }

        [DebuggerNonUserCode]
        public override int Port
        {
            [DebuggerNonUserCode]
            get { return -1; }
            [DebuggerNonUserCode]
            set { }
        }

        #endregion

        #region Library Service Methods

        #region ResourceAllocation Methods

        /// <summary>
        /// Persists the specified &lt;see&gt;ResourceAllocation&lt;/see&gt; object in the database.
        /// </summary>
        /// <param name="o">The &lt;see&gt;ResourceAllocation&lt;/see&gt; object to persist.</param>
        public override void PersistResourceAllocation(DBSession session, ResourceAllocation o)
        {
            // BaseException types pass through unchanged, and any other exception is wrapped in
            // LibraryException. The same pattern is used by every DAO call below, so callers only
            // see the framework's exception hierarchy.
            try
            {
                ResourceAllocationDAO.Instance().Persist(session, o);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new LibraryException(e);
            }
        }

        /// <summary>
        /// Deletes the specified &lt;see&gt;ResourceAllocation&lt;/see&gt; object from the database.
        /// </summary>
        /// <param name="o">The &lt;see&gt;ResourceAllocation&lt;/see&gt; object to delete.</param>
        public override void DeleteResourceAllocation(DBSession session, ResourceAllocation o)
        {
            try
            {
                ResourceAllocationDAO.Instance().Delete(session, o);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new LibraryException(e);
            }
        }

        /// <summary>
        /// Gets the specified &lt;see&gt;ResourceAllocation&lt;/see&gt; object from the database.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>The &lt;see&gt;ResourceAllocation&lt;/see&gt; object as specified by id.</returns>
        public override ResourceAllocation GetResourceAllocation(DBSession session, object id)
        {
            try
            {
                return ResourceAllocationDAO.Instance().Retrieve(session, id);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new LibraryException(e);
            }
        }

        /// <summary>
        /// Gets the specified &lt;see&gt;ResourceAllocation&lt;/see&gt; object from the database.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="obtainLock"></param>
        /// <returns>The &lt;see&gt;ResourceAllocation&lt;/see&gt; object as specified by id.</returns>
        public override ResourceAllocation GetResourceAllocation(DBSession session, object id, bool obtainLock)
        {
            try
            {
                // When obtainLock is true, the caller checks WasLocked or WasAlreadyLockedBySelf
                // on the result to learn whether it owns the lock, as DeleteLibraryItems does.
                return ResourceAllocationDAO.Instance().Retrieve(session, id, obtainLock);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new LibraryException(e);
            }
        }

        /// <summary>
        /// Gets a collection of ALL &lt;see&gt;ResourceAllocation&lt;/see&gt; objects.
        /// </summary>
        /// <returns>A collection of ALL &lt;see&gt;ResourceAllocation&lt;/see&gt; objects.</returns>
        public override ResourceAllocationCollection GetAllResourceAllocations(DBSession session)
        {
            try
            {
                return ResourceAllocationDAO.Instance().GetAll(session);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new LibraryException(e);
            }
        }

        /// <summary>
        /// Gets a collection of ALL &lt;see&gt;ResourceAllocation&lt;/see&gt; objects.
        /// </summary>
        /// <returns>A collection of ALL &lt;see&gt;ResourceAllocation&lt;/see&gt; objects.</returns>
        public override ResourceAllocationInfoCollection GetAllResourceAllocationInfos(DBSession session)
        {
            try
            {
                return ResourceAllocationDAO.Instance().GetAllInfos(session);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new LibraryException(e);
            }
        }

        /// <summary>
        /// Converts the specified &lt;see cref="ResourceAllocationInfo"/&gt; object into a &lt;see cref="ResourceAllocation"/&gt; object.
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public override ResourceAllocation Convert(DBSession session, ResourceAllocationInfo info)
        {
            try
            {
                return ResourceAllocationDAO.Instance().Convert(session, info);

            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new LibraryException(e);
            }
        }

        /// <summary>
        /// Gets the collection of &lt;see cref="ResourceAllocationPermission"/&gt; for the given ids.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="ids">The ids.</param>
        /// <returns>The &lt;see cref="ResourceAllocationPermissionCollection"/&gt;.</returns>
        public override ResourceAllocationPermissionCollection GetResourceAllocationPermissions(DBSession session, IdCollection ids)
        {
            try
            {
                return ResourceAllocationPermissionDAO.Instance().Get(session, ids);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new LibraryException(e);
            }
        }

        /// <summary>
        /// Gets the &lt;see cref="ResourceAllocationPermission"/&gt; for the given id.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="id">The id.</param>
        /// <returns>The &lt;see cref="ResourceAllocationPermission"/&gt;.</returns>
        public override ResourceAllocationPermission GetResourceAllocationPermission(DBSession session, object id)
        {
            try
            {
                return ResourceAllocationPermissionDAO.Instance().Retrieve(session, id);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new LibraryException(e);
            }
        }

        #endregion

        #endregion

        #region Library specific methods

        /// <summary>
        /// Locks the specified &lt;see cref="ResourceAllocation"/&gt; object in the database.
        /// </summary>
        /// <param name="session">The <see cref="DBSession"/>.</param>
        /// <param name="lockableObject"></param>
        /// <returns>True if the object was locked.</returns>
        public override bool LockResourceAllocation(DBSession session, ResourceAllocation lockableObject)
        {
            try
            {
                // Returns whether the lock was obtained. A false result is not an error and is
                // returned as-is.
                return ResourceAllocationDAO.Instance().Lock(session, lockableObject);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new LibraryException(e);
            }
        }

        /// <summary>
        /// Unlocks the specified &lt;see cref="ResourceAllocation"/&gt; object in the database.
        /// </summary>
        /// <param name="session">The <see cref="DBSession"/>.</param>
        /// <param name="lockableObject"></param>
        /// <returns>True if the object was unlocked.</returns>
        public override bool UnlockResourceAllocation(DBSession session, ResourceAllocation lockableObject)
        {
            try
            {
                return ResourceAllocationDAO.Instance().Unlock(session, lockableObject);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new LibraryException(e);
            }
        }

        #endregion

        #region Generated Credentials stuff

        private SecurityCredentials _generatedComponentCredentials;

        [DebuggerNonUserCode]
        internal SecurityCredentials GetComponentCredentials()
        {
            // Credentials are authenticated once and cached for the lifetime of this instance.
            if (_generatedComponentCredentials != null)
                return _generatedComponentCredentials;

            ComponentName componentName = this.CreateComponentName();

            using (global::BrariVan.Core.Security.Security security = global::BrariVan.Core.Security.SecurityFactory.GetInstance())
            {
                _generatedComponentCredentials = security.Authenticate(componentName);
            }

            return _generatedComponentCredentials;
        }

        [DebuggerNonUserCode]
        internal SecurityCredentials GetClientCredentialsFromContext()
        {
            // All access to ThreadingContextMap goes through ContextMapLock, because Dictionary is
            // not safe for concurrent use.
            lock (ContextMapLock)
            {
                // Credentials are keyed by managed thread id. An entry stays until
                // RemoveClientCredentialsFromContext runs on the same thread, and thread ids can
                // be reused by later work on that thread.
                int currentThreadId = SystemUtility.CurrentThreadId;

                if (ThreadingContextMap.ContainsKey(currentThreadId))
                {
                    return ThreadingContextMap[currentThreadId];
                }

                throw new CredentialsNotInContextException(CredentialsErrorCode.NoCredentialsInContext);
            }
        }

        [DebuggerNonUserCode]
        internal void SetClientCredentialsInContext(SecurityCredentials credentials)
        {
            lock (ContextMapLock)
            {
                int currentThreadId = SystemUtility.CurrentThreadId;

                if (ThreadingContextMap.ContainsKey(currentThreadId))
                {
                    ThreadingContextMap.Remove(currentThreadId);
                }

                ThreadingContextMap[currentThreadId] = credentials;
            }
        }

        [DebuggerNonUserCode]
        internal void RemoveClientCredentialsFromContext()
        {
            lock (ContextMapLock)
            {
                int currentThreadId = SystemUtility.CurrentThreadId;

                if (ThreadingContextMap.ContainsKey(currentThreadId))
                {
                    ThreadingContextMap.Remove(currentThreadId);
                }
            }
        }

        [DebuggerNonUserCode]
        private ComponentName CreateComponentName()
        {
            // The search name constant is reused as the component's login name. Changing
            // LibrarySearchName therefore changes both the search used by SearchLibrary and the
            // identity this component authenticates as.
            string name = LibrarySearchName;

            string password = ComponentEncryption.CreateComponentPassword(name);

            ComponentName componentName = new ComponentName(name, password);

            return componentName;
        }

        private Dictionary<int, SecurityCredentials> ThreadingContextMap = new Dictionary<int, SecurityCredentials>();
        private object ContextMapLock = new object();

        #endregion

        #region Implementation of IDisposable

        public override void Dispose()
        {
        }

        #endregion

        #region Implementation of IFrameworkComponent

        #pragma warning disable 618
        public override InstanceInformation GetInstanceInformation()
        {
            return null;
        }
        #pragma warning restore 618

        #endregion
    }
}
