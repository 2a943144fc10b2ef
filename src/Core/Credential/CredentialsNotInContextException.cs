using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.Credential
{
    /// <summary>
    /// No credentials were put in the calling thread's context.
    /// </summary>
    public class CredentialsNotInContextException : BaseException
    {
        public CredentialsNotInContextException(CredentialsErrorCode errorCode) : base(errorCode.ToString())
        {
        }
    }
}
