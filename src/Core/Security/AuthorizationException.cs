using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.Security
{
    /// <summary>
    /// The credentials are not granted what the call needs.
    /// </summary>
    public class AuthorizationException : BaseException
    {
        public AuthorizationException() : base("The credentials are not authorized for this operation.")
        {
        }
    }
}
