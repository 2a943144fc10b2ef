/*
 * LibraryLocal serves the Library service in-process by forwarding each command and query to a
 * LibraryInterceptor. Each call is wrapped in trace logging and optional observer pre and post
 * hooks, and failures that are not BaseException are converted into LibraryException. OnInit must
 * run before any service call. It stores the credentials, obtains the BasicLibraryImpl through a
 * configured instance creation strategy, and gets the interceptor from InterceptorHelper. It then
 * initializes the interceptor and hands it a LibrarySecure that wraps the implementation. The
 * creation strategy, class name, instance information and warning flags are static and shared by
 * all instances, and ObjectLock serializes strategy setup and the lifecycle forwards.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Diagnostics;

using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Library;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Search;
using BrariVan.Core.Security;
using BrariVan.Framework.Component;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using Stopwatch = BrariVan.Utility.Common.Stopwatch;

namespace BrariVan.Business.Library.BasicLibraryImpl
{
	[DebuggerNonUserCode]
	public sealed class LibraryLocal : Library
	{
	#region Constructor/Destructor

		public LibraryLocal() : base()
		{
			// NOOP - The InitHandler will perform initialization
		}


		/// <summary>
		/// The finalizer passes false, so OnDispose and the interceptor's OnDispose do not run on
		/// the finalizer thread.
		/// </summary>
		~LibraryLocal()
		{
			Dispose(false);
		}

	#endregion // Constructor/Destructor

	#region Service API Command/Query methods

		/// <summary>
		/// Each service method below follows this pattern: trace in, observer pre hook, interceptor
		/// call, observer post hook, trace out. If any step throws, the remaining steps, TraceOut
		/// included, are skipped. BaseException subclasses pass through unchanged and anything else
		/// is wrapped in LibraryException. Before OnInit, or after OnDispose nulls _interceptor,
		/// the forward raises NullReferenceException, which reaches the caller wrapped in
		/// LibraryException.
		/// </summary>
		public override void CheckIn(BrariVan.Core.BOM.Library.ResourceAllocation resourceAllocation)
		{
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				// Observer is optional; when it is null both hooks are skipped and only the
				// interceptor runs.
				if (Observer != null)
				{
					Observer.PreCheckIn(resourceAllocation);
				}

				_interceptor.CheckIn(resourceAllocation);

				if (Observer != null)
				{
					Observer.PostCheckIn(resourceAllocation);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
			}
			catch (BaseException)
			{
				// A bare throw keeps the original stack trace of framework exceptions instead of
				// wrapping them a second time.
				throw;
			}
			catch (Exception e)
			{
				throw new LibraryException(e);
			}
		}

		public override void CheckOut(BrariVan.Core.BOM.Library.ResourceAllocation resourceAllocation)
		{
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreCheckOut(resourceAllocation);
				}

				_interceptor.CheckOut(resourceAllocation);

				if (Observer != null)
				{
					Observer.PostCheckOut(resourceAllocation);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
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
		/// The post hook receives only the session and search terms, not the SearchHandler the
		/// interceptor returned. The handler reaches the caller only if no step threw.
		/// </summary>
		public override SearchHandler SearchLibrary(DBSession session, string searchTerms)
		{
			SearchHandler result; 
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreSearchLibrary(session, searchTerms);
				}

				result = _interceptor.SearchLibrary(session, searchTerms);

				if (Observer != null)
				{
					Observer.PostSearchLibrary(session, searchTerms);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new LibraryException(e);
			}
				
			// result is always assigned here, because every failure path leaves the method through
			// a throw.
			return result;
		}

		public override DataSet GetLibrarySearchResults(DBSession session, SearchHandler searchHandler)
		{
			DataSet result; 
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreGetLibrarySearchResults(session, searchHandler);
				}

				result = _interceptor.GetLibrarySearchResults(session, searchHandler);

				if (Observer != null)
				{
					Observer.PostGetLibrarySearchResults(session, searchHandler);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new LibraryException(e);
			}
				
			return result;
		}

		/// <summary>
		/// The same five references reach the pre hook, the interceptor and the post hook, so any
		/// change the pre hook makes to these objects is what the interceptor sees.
		/// </summary>
		public override void HandleResourceAllocationDepartmentChanged(DBSession session, BrariVan.Core.BOM.Library.ResourceAllocation lockedResourceAllocation, DepartmentInfo department, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
		{
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreHandleResourceAllocationDepartmentChanged(session, lockedResourceAllocation, department, departmentInfos, departmentNumberInfos);
				}

				_interceptor.HandleResourceAllocationDepartmentChanged(session, lockedResourceAllocation, department, departmentInfos, departmentNumberInfos);

				if (Observer != null)
				{
					Observer.PostHandleResourceAllocationDepartmentChanged(session, lockedResourceAllocation, department, departmentInfos, departmentNumberInfos);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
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
		public override void HandleResourceAllocationDepartmentNumberChanged(DBSession session, BrariVan.Core.BOM.Library.ResourceAllocation lockedResourceAllocation, DepartmentNumberInfo departmentNumberInfo, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
		{
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreHandleResourceAllocationDepartmentNumberChanged(session, lockedResourceAllocation, departmentNumberInfo, departmentInfos, departmentNumberInfos);
				}

				_interceptor.HandleResourceAllocationDepartmentNumberChanged(session, lockedResourceAllocation, departmentNumberInfo, departmentInfos, departmentNumberInfos);

				if (Observer != null)
				{
					Observer.PostHandleResourceAllocationDepartmentNumberChanged(session, lockedResourceAllocation, departmentNumberInfo, departmentInfos, departmentNumberInfos);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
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
		/// The outcome comes only from the interceptor; the post hook sees just the ids that were
		/// passed in.
		/// </summary>
		public override DeleteLibraryItemsOutcome DeleteLibraryItems(DBSession session, IdCollection ids)
		{
			DeleteLibraryItemsOutcome result;
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreDeleteLibraryItems(session, ids);
				}

				result = _interceptor.DeleteLibraryItems(session, ids);

				if (Observer != null)
				{
					Observer.PostDeleteLibraryItems(session, ids);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new LibraryException(e);
			}
			return result;
		}

		/// <summary>
		/// No session is involved, so the observer hooks receive only the flag.
		/// </summary>
		public override BrariVan.Core.BOM.Library.ResourceAllocation BuildLibraryItem(bool useMetadataDefaultValues)
		{
			BrariVan.Core.BOM.Library.ResourceAllocation result;
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreBuildLibraryItem(useMetadataDefaultValues);
				}

				result = _interceptor.BuildLibraryItem(useMetadataDefaultValues);

				if (Observer != null)
				{
					Observer.PostBuildLibraryItem(useMetadataDefaultValues);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new LibraryException(e);
			}
			return result;
		}

		public override void PersistResourceAllocation(DBSession session, BrariVan.Core.BOM.Library.ResourceAllocation o)
		{
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PrePersistResourceAllocation(session, o);
				}

				_interceptor.PersistResourceAllocation(session, o);

				if (Observer != null)
				{
					Observer.PostPersistResourceAllocation(session, o);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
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

		public override void DeleteResourceAllocation(DBSession session, BrariVan.Core.BOM.Library.ResourceAllocation o)
		{
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreDeleteResourceAllocation(session, o);
				}

				_interceptor.DeleteResourceAllocation(session, o);

				if (Observer != null)
				{
					Observer.PostDeleteResourceAllocation(session, o);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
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
		/// This overload and the one taking obtainLock call separate observer overloads, so an
		/// observer can tell which variant was used.
		/// </summary>
		public override BrariVan.Core.BOM.Library.ResourceAllocation GetResourceAllocation(DBSession session, object id)
		{
			BrariVan.Core.BOM.Library.ResourceAllocation result; 
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreGetResourceAllocation(session, id);
				}

				result = _interceptor.GetResourceAllocation(session, id);

				if (Observer != null)
				{
					Observer.PostGetResourceAllocation(session, id);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new LibraryException(e);
			}
				
			return result;
		}
		/// <summary>
		/// obtainLock is passed through unchanged to both hooks and the interceptor.
		/// </summary>
		public override BrariVan.Core.BOM.Library.ResourceAllocation GetResourceAllocation(DBSession session, object id, bool obtainLock)
		{
			BrariVan.Core.BOM.Library.ResourceAllocation result; 
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreGetResourceAllocation(session, id, obtainLock);
				}

				result = _interceptor.GetResourceAllocation(session, id, obtainLock);

				if (Observer != null)
				{
					Observer.PostGetResourceAllocation(session, id, obtainLock);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new LibraryException(e);
			}
				
			return result;
		}

		public override BrariVan.Core.BOM.Library.ResourceAllocationCollection GetAllResourceAllocations(DBSession session)
		{
			BrariVan.Core.BOM.Library.ResourceAllocationCollection result; 
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreGetAllResourceAllocations(session);
				}

				result = _interceptor.GetAllResourceAllocations(session);

				if (Observer != null)
				{
					Observer.PostGetAllResourceAllocations(session);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new LibraryException(e);
			}
				
			return result;
		}
		public override BrariVan.Core.BOM.Library.ResourceAllocationInfoCollection GetAllResourceAllocationInfos(DBSession session)
		{
			BrariVan.Core.BOM.Library.ResourceAllocationInfoCollection result; 
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreGetAllResourceAllocationInfos(session);
				}

				result = _interceptor.GetAllResourceAllocationInfos(session);

				if (Observer != null)
				{
					Observer.PostGetAllResourceAllocationInfos(session);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new LibraryException(e);
			}
				
			return result;
		}
		public override BrariVan.Core.BOM.Library.ResourceAllocation Convert(DBSession session, BrariVan.Core.BOM.Library.ResourceAllocationInfo info)
		{
			BrariVan.Core.BOM.Library.ResourceAllocation result; 
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreConvert(session, info);
				}

				result = _interceptor.Convert(session, info);

				if (Observer != null)
				{
					Observer.PostConvert(session, info);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new LibraryException(e);
			}
				
			return result;
		}

		 /// <summary>
		 /// The interceptor's bool is returned as is; this wrapper keeps no lock state of its own.
		 /// </summary>
		 public override bool  LockResourceAllocation(DBSession session, BrariVan.Core.BOM.Library.ResourceAllocation lockableObject)
		{
			 bool  result; 
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreLockResourceAllocation(session, lockableObject);
				}

				result = _interceptor.LockResourceAllocation(session, lockableObject);

				if (Observer != null)
				{
					Observer.PostLockResourceAllocation(session, lockableObject);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new LibraryException(e);
			}
				
			return result;
		}

		 public override bool  UnlockResourceAllocation(DBSession session, BrariVan.Core.BOM.Library.ResourceAllocation lockableObject)
		{
			 bool  result; 
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreUnlockResourceAllocation(session, lockableObject);
				}

				result = _interceptor.UnlockResourceAllocation(session, lockableObject);

				if (Observer != null)
				{
					Observer.PostUnlockResourceAllocation(session, lockableObject);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new LibraryException(e);
			}
				
			return result;
		}

		public override BrariVan.Core.BOM.Library.ResourceAllocationPermissionCollection GetResourceAllocationPermissions(DBSession session, IdCollection ids)
		{
			BrariVan.Core.BOM.Library.ResourceAllocationPermissionCollection result; 
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreGetResourceAllocationPermissions(session, ids);
				}

				result = _interceptor.GetResourceAllocationPermissions(session, ids);

				if (Observer != null)
				{
					Observer.PostGetResourceAllocationPermissions(session, ids);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new LibraryException(e);
			}
				
			return result;
		}

		public override BrariVan.Core.BOM.Library.ResourceAllocationPermission GetResourceAllocationPermission(DBSession session, object id)
		{
			BrariVan.Core.BOM.Library.ResourceAllocationPermission result; 
			try
			{
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);

				if (Observer != null)
				{
					Observer.PreGetResourceAllocationPermission(session, id);
				}

				result = _interceptor.GetResourceAllocationPermission(session, id);

				if (Observer != null)
				{
					Observer.PostGetResourceAllocationPermission(session, id);
				}

                Log.TraceOut(ServiceLoggingCategory, sw);
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new LibraryException(e);
			}
				
			return result;
		}
	#endregion // Service API Command/Query methods

	#region Base class Overrides

		/// <summary>
		/// Plain per-instance backing field; OnDispose sets it to null.
		/// </summary>
		public override AbstractLibraryObserver Observer
		{
			get
			{
				return _observer;
			}
			set
			{
				_observer = value;
			}
		}

		/// <summary>
		/// Reports the local machine name; assignments are ignored.
		/// </summary>
		public override string Host
		{
			get
			{
				return Environment.MachineName;
			}
			set
			{
				// NOOP
			}
		}

		/// <summary>
		/// Always -1; assignments are ignored.
		/// </summary>
		public override int Port
		{
			get
			{
				return -1;
			}
			set
			{
				// NOOP
			}
		}

		/* Inherited from Component<LibraryInitHandler> Interface */
		public override void Dispose()
		{
			Dispose(true);
			// Suppressing finalization after the managed dispose stops the finalizer from calling
			// Dispose(false) later.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// _disposed makes a second Dispose or finalizer call do nothing. Only Dispose() runs
		/// OnDispose, so it runs at most once per instance.
		/// </summary>
		private void Dispose(bool disposeManagedResources)
		{
			if (!_disposed)
			{
				if (disposeManagedResources)
				{
					OnDispose();
				}

				// The flag is set even when disposeManagedResources is false, so a finalizer pass
				// also marks the instance as disposed.
				_disposed = true;
			}
		}
	
		/* Distributed Object Interface */
		public override void OnInit(object initData)
		{
			// The cast runs before the try, so an initData of another type raises
			// InvalidCastException directly rather than a LibraryException.
			_credentials = (SecurityCredentials)initData;

			try
			{
				// Failures other than BaseException while building the implementation or the
				// interceptor come back as ComponentInitializationError naming LibraryLocal.
				InitializeInterceptorInstance();
			}
			catch (BaseException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new LibraryException(e, ErrorCode.ComponentInitializationError, new object[]{"LibraryLocal"});
			}
		}

		/// <summary>
		/// Only the shared singleton implementation is reinitialized, using the credentials this
		/// instance stored in OnInit. Under other strategies, or before strategy setup has
		/// completed, the call does nothing.
		/// </summary>
		public override void OnReinit(object initData)
		{
			// Reinitialize singleton implementation instance
			if (s_isCreationStrategyInitialized && s_creationStrategy is SingletonInstanceCreationStrategy)
			{
				lock (ObjectLock)
				{
					BasicLibraryImpl singletonUsed = (BasicLibraryImpl)s_creationStrategy.GetInstance(ImplementationClassName);
					singletonUsed.OnReinit(_credentials);
				}
			}
		}

		// Initializes the implementation instance, performing injections and initialization
		// of dependency properties (framework-wise)
		private void InitializeInterceptorInstance()
		{
			// Must run first. It may initialize a singleton or AlwaysCreate implementation with
			// _credentials, which OnInit has already set.
			BasicLibraryImpl implInst = GetImplementationInstance();

			// Inject the secure delegator
			ILibrarySecureDelegator secureDelegator = new LibrarySecure(implInst);

			// Each LibraryLocal gets its own interceptor object; InterceptorHelper caches only the
			// resolved interceptor type.
			_interceptor = InterceptorHelper.GetInterceptorInstance();

			// Initialize
			_interceptor.OnInit(_credentials);

			// This step must be performed after the above OnInit call since OnInit 
			// could instantiate new framework objects
			_interceptor.SecureDelegator = secureDelegator;
		}

		/// <summary>
		/// Creates or obtains the <see cref="BasicLibraryImpl"/> object --the component server facade in charge
		/// of the "business logic" of the <see cref="Library"/> service.
		/// When the implementation object is a singleton (on the server side) the calling client objects will share
		/// the same instance.
		/// </summary>
		/// <returns>The Implementation instance</returns>
		private BasicLibraryImpl GetImplementationInstance()
		{
			// Stays null unless this call is the one that initializes a singleton strategy.
			BasicLibraryImpl result = null;
			// Every instance records the configured strategy as its CreationStrategyType.
			InstanceCreationStrategyType instCrtStrategyType = ConfigurationManager.DeploymentSpec.InstanceCreationStrategy;

			// Determine instance creation strategy
			if(!s_isCreationStrategyInitialized)
			{
				// ObjectLock is static, so strategy setup is serialized across all LibraryLocal
				// instances. The flag is checked again inside because another thread may have
				// finished setup while this one waited.
				lock(ObjectLock)
				{
					if(!s_isCreationStrategyInitialized)
					{
						ImplementationClassName = ConfigurationManager.DeploymentSpec.ImplementationClass;
									
						// Get appropriate default component instance creation strategy type reflected type
						ConfigurationSection componentFrameworkConf = RampComponentConfiguration.GetComponentFrameworkConfigurationSection(); 
						// The parameter name is the enum member's name followed by
						// InstanceCreationStrategy. For example, a member named AlwaysCreate would
						// read the Class attribute of the AlwaysCreateInstanceCreationStrategy
						// parameter.
						string icsType = componentFrameworkConf.GetParameter(Enum.GetName(typeof(InstanceCreationStrategyType), instCrtStrategyType) + "InstanceCreationStrategy").GetAttribute("Class").Value;
						// Type.GetType returns null for a name it cannot resolve, and
						// Activator.CreateInstance then throws. That leaves the flag false, so the
						// next caller retries setup.
						Type defaultInstanceCreationType = Type.GetType(icsType);
					
						// Instantiate the instance creation strategy
						s_creationStrategy = (IInstanceCreationStrategy)Activator.CreateInstance(defaultInstanceCreationType);
			
						Log.Debug(ServiceLoggingCategory, "Using " + s_creationStrategy + " to obtain instance of " + typeof(BasicLibraryImpl).Name);
					}

					if(s_creationStrategy == null)
					{
						throw new LibraryException(ErrorCode.ComponentInitializationError, new object[]{"Library Strategy"});
					}
				
					// If the instance creation strategy is Singleton, do some required initialization,
					// unless a thread that held the lock before this one already did it
					if(s_creationStrategy is SingletonInstanceCreationStrategy && !s_isCreationStrategyInitialized)
					{
						// Only the thread that performs setup initializes the singleton, once,
						// with its own credentials. Later callers get the same object from
						// GetInstance without an OnInit call.
						result = (BasicLibraryImpl)s_creationStrategy.GetInstance(ImplementationClassName);
						result.OnInit(_credentials);
					}
					s_isCreationStrategyInitialized = true; // Flag that initialization occurred
				}
			}

			if(result == null)
			{
				// Reached on every call except the one that initialized a singleton. Strategies
				// other than AlwaysCreate return instances here without this class calling OnInit
				// on them.
				result = (BasicLibraryImpl)s_creationStrategy.GetInstance(ImplementationClassName);

				// Special case for AlwaysCreate strategy:
				// We need to initialize instance that was created
				if(s_creationStrategy is AlwaysCreateInstanceCreationStrategy)
				{
					result.OnInit(_credentials);
				}
			}

			result.CreationStrategyType = instCrtStrategyType;

			return result;
		}

		/*  Inherited from DistributedObject Interface  */
		public override void OnRegister()
		{
			try
			{
				lock (ObjectLock)
				{
					// Requires OnInit to have set _interceptor. After OnDispose the null field
					// raises NullReferenceException, which is wrapped in LibraryException.
					_interceptor.OnRegister();
				}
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
		/// Interceptor errors are logged and never rethrown. The finally block clears _interceptor
		/// and Observer whether or not the call failed, so later service calls on this instance
		/// fail.
		/// </summary>
		public override void OnDispose()
		{
			try
			{
				lock (ObjectLock)
				{
					if (_interceptor != null)
					{
						_interceptor.OnDispose();
					}
					// A successful dispose re-arms the warning, so after one logged failure
					// further failures stay silent until some dispose succeeds. The flag is static
					// and shared by all instances.
					_logOnDisposeError = true;
				}
			}
			catch (Exception e)
			{
				if (_logOnDisposeError)
				{
					Log.Warn(ServiceLoggingCategory, "Problems disposing Local Wrapper. Details: " + e.Message);
					_logOnDisposeError = false;
				}
			}
			finally
			{
				_interceptor = null;
				Observer = null;
			}
		}
		/// <summary>
		/// Works like OnDispose but keeps _interceptor and Observer, so service calls still forward
		/// afterwards. Its own static flag throttles warnings in the same way.
		/// </summary>
		public override void OnRelease()
		{
			try
			{
				lock (ObjectLock)
				{
					if (_interceptor != null)
					{
						_interceptor.OnRelease();
					}
					_logOnReleaseError = true;
				}
			}
			catch (Exception e)
			{
				if (_logOnReleaseError)
				{
					Log.Warn(ServiceLoggingCategory, "Problems releasing Local Wrapper. Details: " + e.Message);
					_logOnReleaseError = false;
				}
			}
		}

		public override InstanceInformation GetInstanceInformation()
		{
			// Built on the first call and cached in a static field, so every instance returns the
			// same object. It keeps the ImplementationClassName of that moment, which is null if
			// no GetImplementationInstance had run yet.
			if (_instanceInfo == null)
			{
				_instanceInfo = new InstanceInformation(
					"N/A",
					"Library",
					"Component",
					"N/A",
					"localhost",
					"N/A",
					"N/A",
					ImplementationClassName,
					ComponentInstanceType.ObjectIsLocal.ToString(),
					ImplementationAssemblyVersion);
			}
			return _instanceInfo;
		}

		/// <summary>
		/// Cached per instance after the first SystemUtility lookup, and read only when
		/// _instanceInfo is first built.
		/// </summary>
		string ImplementationAssemblyVersion
		{
			get
			{
				if (_implementationAssemblyVersion == null)
				{
					_implementationAssemblyVersion = SystemUtility.GetAssemblyVersionAsString(this);
				}
				return _implementationAssemblyVersion;
			}		
		}								   

	#endregion // Base class Overrides

	#region Fields

		/// <summary>
		/// Set once during strategy setup from DeploymentSpec.ImplementationClass and passed to
		/// every GetInstance call.
		/// </summary>
		private static string ImplementationClassName;
		private static InstanceInformation _instanceInfo;
		/// <summary>
		/// One lock for all instances: strategy setup, OnReinit, OnRegister, OnDispose and
		/// OnRelease all serialize on it.
		/// </summary>
		private static object ObjectLock = new object();
		/// <summary>
		/// Static throttles, set false after a logged warning and back to true after a successful
		/// call.
		/// </summary>
		private static bool _logOnDisposeError = true;
		private static bool _logOnReleaseError = true;

		// Instance creation strategy field and flags
		private static IInstanceCreationStrategy s_creationStrategy;
		/// <summary>
		/// Checked outside the lock as a fast path and again inside it. It is set true only after
		/// setup and any singleton OnInit have succeeded.
		/// </summary>
		private static bool s_isCreationStrategyInitialized = false;

		/// <summary>
		/// Set by the first Dispose call of either kind.
		/// </summary>
		private bool _disposed;

		/// <summary>
		/// Stored by OnInit and reused by OnReinit and by the implementation OnInit calls.
		/// </summary>
		private SecurityCredentials _credentials;
		
		/// <summary>
		/// Null before OnInit and after OnDispose.
		/// </summary>
		private LibraryInterceptor _interceptor;
		
		private AbstractLibraryObserver _observer;

		private string _implementationAssemblyVersion;

	#endregion Fields
	}
}
