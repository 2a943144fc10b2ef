/*
 * Reports the current managed thread id and the version of the assembly that defines an object's
 * type.
 */
using System;

namespace BrariVan.Utility.Common
{
    /// <summary>
    /// Facts about the running process.
    /// </summary>
    public static class SystemUtility
    {
        public static int CurrentThreadId
        {
            get { return Environment.CurrentManagedThreadId; }
        }

        public static string GetAssemblyVersionAsString(object o)
        {
            return o.GetType().Assembly.GetName().Version.ToString();
        }
    }
}
