/*
 * Checks credentials against a named operation: IsAuthorized reports the answer, and
 * AssertSecurableOperation throws AuthorizationException when the operation is not granted.
 */
using BrariVan.Core.Credential;

namespace BrariVan.Core.Security
{
    /// <summary>
    /// Authorization of credentials for securable operations.
    /// </summary>
    public static class UserSecurity
    {
        public static bool IsAuthorized(SecurityCredentials credentials, string operation,
            SecurableOperationPermission permission)
        {
            return credentials.IsGranted(operation);
        }

        /// <summary>
        /// Returns normally when granted, so a caller can place it before the work it guards.
        /// </summary>
        public static void AssertSecurableOperation(SecurityCredentials credentials, string operation)
        {
            if (!credentials.IsGranted(operation))
                throw new AuthorizationException();
        }
    }
}
