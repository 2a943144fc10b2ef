using System;

namespace BrariVan.Framework.ErrorHandling
{
    /// <summary>
    /// The root of the framework's exceptions. Services pass these through unchanged and wrap
    /// any other exception once.
    /// </summary>
    public class BaseException : Exception
    {
        protected BaseException(string message) : base(message)
        {
        }

        public BaseException(Exception innerException) : base(innerException.Message, innerException)
        {
        }

        public BaseException(ErrorCode errorCode, object[] args) : this(null, errorCode, args)
        {
        }

        public BaseException(Exception innerException, ErrorCode errorCode, object[] args)
            : base(errorCode + ": " + string.Join(", ", args), innerException)
        {
        }
    }
}
