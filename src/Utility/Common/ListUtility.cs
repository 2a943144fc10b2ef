using System.Collections.Generic;

namespace BrariVan.Utility.Common
{
    /// <summary>
    /// Helpers for lists.
    /// </summary>
    public static class ListUtility
    {
        /// <summary>
        /// Adds the value unless it is null or the list holds an equal one already.
        /// </summary>
        public static void EnsureValueIsInList<T>(IList<T> list, T value)
        {
            if (value != null && !list.Contains(value))
                list.Add(value);
        }
    }
}
