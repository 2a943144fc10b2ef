/*
 * Small argument checks: one throws ArgumentNullException carrying the parameter name, the other
 * tests a string for content.
 */
using System;

namespace BrariVan.Utility.Common
{
    /// <summary>
    /// Checks on argument values.
    /// </summary>
    public static class ValueUtility
    {
        public static void AssertNotNullObject(string name, object value)
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }

        /// <summary>
        /// An empty string counts as empty; a whitespace-only string does not.
        /// </summary>
        public static bool IsNotEmptyOrNullString(string value)
        {
            return !string.IsNullOrEmpty(value);
        }
    }
}
