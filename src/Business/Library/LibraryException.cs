using System;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Business.Library
{
    /// <summary>
    /// A failure of the Library service that was not a BaseException already.
    /// </summary>
    public class LibraryException : BaseException
    {
        public LibraryException(Exception innerException) : base(innerException)
        {
        }

        public LibraryException(ErrorCode errorCode, object[] args) : base(errorCode, args)
        {
        }

        public LibraryException(Exception innerException, ErrorCode errorCode, object[] args)
            : base(innerException, errorCode, args)
        {
        }
    }
}
