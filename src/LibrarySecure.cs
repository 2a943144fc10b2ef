/*
 * Wraps a BasicLibraryImpl and forwards library operations to it (check-in and check-out,
 * searching, building, saving, fetching, deleting, locking and permission lookups on resource
 * allocations), making each call under the caller's credentials. Every forwarding method follows
 * one pattern: it puts the credentials into the impl's client context, calls the matching impl
 * method, and removes them in a finally block. The only shared state is the impl field and the
 * credential context held inside it. The lifecycle hooks pass through to impl while it is set, and
 * Dispose clears it.
 */
using System;
using System.Data;
using System.Diagnostics;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Library;
using BrariVan.Core.DataAccess;
using BrariVan.Core.DAO;
using BrariVan.Framework.Component;
using BrariVan.Core.Credential;
using BrariVan.Core.Search;
using BrariVan.Core.Security;
using BrariVan.Core.Localization;
using BrariVan.Utility.Common;
using BrariVan.Business.Library;
using BrariVan.Core.Configuration;

namespace BrariVan.Business.Library.BasicLibraryImpl
{
	/// <summary>
	/// Summary description for LibrarySecure.
	/// </summary>
	[DebuggerNonUserCode()]
	internal sealed class LibrarySecure : ILibrarySecureDelegator, IDisposable
	{
		/// <summary>
		/// The single collaborator every member delegates to. It is set once by the constructor and
		/// set to null by Dispose, so forwarding methods must not be called after disposal.
		/// </summary>
		BasicLibraryImpl impl;


		#region Public Methods
		#region Constructors
		/// <summary>
		/// The argument is stored without a null check. With a null impl the lifecycle hooks do
		/// nothing, but every forwarding method would fail on its first impl call.
		/// </summary>
		internal LibrarySecure(BasicLibraryImpl impl)
		{
			this.impl = impl;
		}
		#endregion
		#endregion





		#region Public Methods

		#region CheckInManager
		/// <summary>
		/// The DebuggerNonUserCode attribute makes the debugger step over this wrapper and stop in
		/// the impl method instead.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public void CheckIn
			(BrariVan.Core.Credential.SecurityCredentials credentials, 
            BrariVan.Core.BOM.Library.ResourceAllocation resourceAllocation)
		{
			// Credentials are placed before the call so that impl.CheckIn runs as the caller. The
			// finally removes them even when CheckIn throws, or when setting them throws, so one
			// caller's identity is not left in the context for the next call on the same impl.
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				impl.CheckIn(resourceAllocation);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		[DebuggerNonUserCode()]
		public void CheckOut
			(BrariVan.Core.Credential.SecurityCredentials credentials, 
            BrariVan.Core.BOM.Library.ResourceAllocation resourceAllocation)
		{
			// Same bracketing as CheckIn; only the impl method forwarded to differs.
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				impl.CheckOut(resourceAllocation);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}
		#endregion

		#region LibraryManager

		// SearchLibrary - gets called if we need to explicitly control db queries
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public SearchHandler SearchLibrary
			(BrariVan.Core.Credential.SecurityCredentials credentials, 
			DBSession session, 
			string searchTerms)
		{
			// The SearchHandler is returned while the credentials are still set, and the finally
			// clears them afterwards. Passing that handler to GetLibrarySearchResults sets the
			// credentials again, so both steps of a search need them.
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				return impl.SearchLibrary(session, searchTerms);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		// GetLibrarySearchResults - gets called once we have the ids back from the search
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public DataSet GetLibrarySearchResults
			(BrariVan.Core.Credential.SecurityCredentials credentials, 
			DBSession session, 
			SearchHandler searchHandler)
		{
			// Second step of a search, which turns the handler returned by SearchLibrary into a
			// DataSet within the given session.
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				return impl.GetLibrarySearchResults(session, searchHandler);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		// LIBRARY RESOURCE MANAGER SECTION

		// Called by LibraryWindow.cs to set AppData field values.
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public void HandleResourceAllocationDepartmentChanged
			(BrariVan.Core.Credential.SecurityCredentials credentials, 
			DBSession session, 
			ResourceAllocation lockedResourceAllocation, 
            DepartmentInfo department, 
			DepartmentInfoCollection departmentInfos, 
			DepartmentNumberInfoCollection departmentNumberInfos)
		{
			// The locked allocation, the chosen department and both lookup collections are passed
			// to impl unchanged; any updates happen there, under the caller's credentials.
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				impl.HandleResourceAllocationDepartmentChanged(session, lockedResourceAllocation, department, departmentInfos, departmentNumberInfos);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		// Called by LibraryWindow.cs to set AppData field values.
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public void HandleResourceAllocationDepartmentNumberChanged
			(BrariVan.Core.Credential.SecurityCredentials credentials, 
			DBSession session, 
			ResourceAllocation lockedResourceAllocation, 
			DepartmentNumberInfo departmentNumberInfo, 
			DepartmentInfoCollection departmentInfos, 
			DepartmentNumberInfoCollection departmentNumberInfos)
		{
			// Counterpart to the department-changed handler, keyed on a department number instead.
			// The argument order is kept when forwarding.
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				impl.HandleResourceAllocationDepartmentNumberChanged(session, lockedResourceAllocation, departmentNumberInfo, departmentInfos, departmentNumberInfos);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		// Deletes LibraryItems
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public DeleteLibraryItemsOutcome DeleteLibraryItems
			(BrariVan.Core.Credential.SecurityCredentials credentials, 
			DBSession session, 
			IdCollection ids)
		{
			// The outcome object comes straight from impl, so per-item results for the id
			// collection are whatever impl reports.
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				return impl.DeleteLibraryItems(session, ids);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		// Call to create a ResourceAllocation
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public ResourceAllocation BuildLibraryItem
			(BrariVan.Core.Credential.SecurityCredentials credentials,
			bool useMetadataDefaultValues)
		{
			// This is the only resource operation here without a DBSession. The flag is forwarded
			// as is, and impl decides how metadata defaults shape the new allocation.
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				return impl.BuildLibraryItem(useMetadataDefaultValues);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		// Call to persist a ResourceAllocation
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public void PersistResourceAllocation
			(BrariVan.Core.Credential.SecurityCredentials credentials, DBSession session, ResourceAllocation o)
		{
			// Saving and deleting return nothing, so failures reach the caller only as exceptions,
			// after the finally has cleared the credentials.
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				impl.PersistResourceAllocation(session, o);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		// Call to delete a ResourceAllocation.
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public void DeleteResourceAllocation
			(BrariVan.Core.Credential.SecurityCredentials credentials, DBSession session, ResourceAllocation o)
		{
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				impl.DeleteResourceAllocation(session, o);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		// Call to fetch a ResourceAllocation
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public ResourceAllocation GetResourceAllocation
			(BrariVan.Core.Credential.SecurityCredentials credentials, DBSession session, object id)
		{
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				// This overload forwards without a lock flag and leaves the locking choice to
				// impl's own two-argument overload.
				return impl.GetResourceAllocation(session, id);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		// Call to fetch a ResourceAllocation
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public ResourceAllocation GetResourceAllocation
			(BrariVan.Core.Credential.SecurityCredentials credentials, 
            DBSession session, object id, bool obtainLock)
		{
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				// The overload with a lock flag, which passes obtainLock through so the caller
				// decides whether the fetch also locks.
				return impl.GetResourceAllocation(session, id, obtainLock);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		// Call to fetch all ResourceAllocations
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public ResourceAllocationCollection GetAllResourceAllocations
			(BrariVan.Core.Credential.SecurityCredentials credentials, DBSession session)
		{
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				// Returns full allocation objects, whereas GetAllResourceAllocationInfos returns
				// the lighter info objects that Convert can expand one at a time.
				return impl.GetAllResourceAllocations(session);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		// Call to fetch all ResourceAllocationInfos
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public ResourceAllocationInfoCollection GetAllResourceAllocationInfos
			(BrariVan.Core.Credential.SecurityCredentials credentials, DBSession session)
		{
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				return impl.GetAllResourceAllocationInfos(session);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		// Call to Convert a ResourceAllocationInfo
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public ResourceAllocation Convert
			(BrariVan.Core.Credential.SecurityCredentials credentials, 
            DBSession session, 
			ResourceAllocationInfo info)
		{
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				// Expands a single info object into a full ResourceAllocation using the given
				// session.
				return impl.Convert(session, info);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		// Called by LibraryWindow to create new locks on LibraryRecords within locking mode.
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool LockResourceAllocation
			(BrariVan.Core.Credential.SecurityCredentials credentials, 
            DBSession session, BrariVan.Core.BOM.Library.ResourceAllocation lockableObject)
		{
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				// The boolean result from impl is passed back unchanged; this wrapper adds no
				// retry or fallback when locking fails.
				return impl.LockResourceAllocation(session, lockableObject);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		// Called by LibraryWindow to release any existing locks on LibraryRecords within locking mode.  
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool UnlockResourceAllocation
			(BrariVan.Core.Credential.SecurityCredentials credentials, 
			DBSession session, BrariVan.Core.BOM.Library.ResourceAllocation lockableObject)
		{
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				// Mirrors LockResourceAllocation, returning impl's unlock result unchanged.
				return impl.UnlockResourceAllocation(session, lockableObject);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public ResourceAllocationPermissionCollection GetResourceAllocationPermissions
			(BrariVan.Core.Credential.SecurityCredentials credentials, 
			DBSession session, 
            BrariVan.Core.BOM.IdCollection ids)
		{
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				// Looks up permissions for several ids in one call. The single-id form below
				// returns one permission.
				return impl.GetResourceAllocationPermissions(session, ids);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public ResourceAllocationPermission GetResourceAllocationPermission
			(BrariVan.Core.Credential.SecurityCredentials credentials, 
			DBSession session, 
			object id)
		{
			try
			{
				impl.SetClientCredentialsInContext(credentials);
				return impl.GetResourceAllocationPermission(session, id);
			}
			finally
			{
				impl.RemoveClientCredentialsFromContext();
			}
		}


		#endregion
		#region Component
		/// <summary>
		/// Returns a description of this component
		/// </summary>
		/// <returns></returns>
		public InstanceInformation GetInstanceInformation()
		{
			// Unlike the forwarding methods, this sets no credentials and has no null guard, so it
			// fails once Dispose has cleared impl.
			return impl.GetInstanceInformation();
		}

		#region IBrariVanComponent Members
		public void Dispose()
		{
			if (impl != null)
			{
				// Only a Transient impl has OnDispose called from here; other creation strategies
				// leave the impl alive. impl is cleared in both cases, so a second Dispose does
				// nothing.
				if (impl.CreationStrategyType
					== global::BrariVan.Framework.Component.InstanceCreationStrategyType.Transient) {

					impl.OnDispose();
				}

				impl = null;
			}
		}

		/// <summary>
		/// Nothing is needed here because the constructor already supplied impl.
		/// </summary>
		public void OnInit(object initData)
		{
			// Intentionally do nothing.
		}

		public void OnReinit(object initData)
		{
			// The null guard turns the hook into a no-op after Dispose, instead of failing on a
			// cleared field.
			if (impl != null) {
				impl.OnReinit(initData);
			}
		}

		public void OnRegister()
		{
			if (impl != null) {
				impl.OnRegister();
			}
		}

		public void OnDispose()
		{
			// Routes the component's dispose hook through Dispose, so both paths share the
			// Transient check and can safely run more than once.
			this.Dispose();
		}

		public void OnRelease()
		{
			// Passes release to impl only while it is set; unlike Dispose, this leaves the field
			// in place.
			if (impl != null) {
				impl.OnRelease();
			}
		}
		#endregion
		#endregion
		#endregion

	}
}
