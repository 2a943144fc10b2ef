using System;
using System.Diagnostics;

using BrariVan.Framework.ErrorHandling;
using BrariVan.Utility.Common;

namespace BrariVan.Business.Library.BasicLibraryImpl
{
	/// <summary>
	/// Helper for dynamic interceptor class instantiation
	/// </summary>
	[DebuggerNonUserCode]
	internal static class InterceptorHelper
	{
		/// <summary>
		/// Returns the Service Interceptor class instance, or a new instance of LibraryInterceptor if
		/// the Interceptor class parameter has not been configured in Service.config
		/// </summary>
		/// <returns>Service Interceptor instance</returns>
		public static LibraryInterceptor GetInterceptorInstance()
		{
			LibraryInterceptor interceptorInst = null;
			
			if (!_interceptorClassInitialized)
			{
				lock (_interceptorCreationLock)
				{
					if (!_interceptorClassInitialized)
					{
						// The flag is set only once the type is resolved, so no caller falls back to
						// LibraryInterceptor while the lookup runs or after it failed.
						try
						{
							// Retrieve assembly qualified interceptor class name.
							string assemblyQualifiedTypeName = Library.ConfigurationManager.DeploymentSpec.InterceptorClass;

							// Interceptor class parameter has been configured in Service.config
							if (ValueUtility.IsNotEmptyOrNullString(assemblyQualifiedTypeName))
							{
								// Create a reflection instance
								_interceptorClassReflectedType = Type.GetType(assemblyQualifiedTypeName);

								// Type.GetType returns null for an unknown name rather than
								// throwing, so a missing type is reported explicitly.
								if (_interceptorClassReflectedType == null)
								{
									throw new LibraryException(ErrorCode.ComponentInitializationError, new object[]{"Service Interceptor type: " + assemblyQualifiedTypeName});
								}
							}
							_interceptorClassInitialized = true;
						}
						catch (BaseException)
						{
							throw;
						}
						catch (Exception e)
						{
							throw new LibraryException(e, ErrorCode.ComponentInitializationError, new object[]{"Service Interceptor"});
						}
					}
				}
			}

			// The configured type must derive from LibraryInterceptor and have a public
			// parameterless constructor, or the cast or CreateInstance fails here.
			if(_interceptorClassReflectedType != null)
			{
				// Create a service interceptor instance object
				interceptorInst = (LibraryInterceptor)Activator.CreateInstance(_interceptorClassReflectedType);
			}
			else
			{
				// Service Interceptor class has not been configured in Service.config, fallback to LibraryInterceptor
				interceptorInst = new LibraryInterceptor();
			}

			return interceptorInst;
		}

		private static object _interceptorCreationLock = new object();
		private static Type _interceptorClassReflectedType = null;
		private static volatile bool _interceptorClassInitialized = false;
	}
}
