using System;

namespace JdbcDriver.Backend.Contracts.Exceptions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// An error the user caused, such as a malformed URL: it reaches the frontend as a database
        /// error with its message, without a server error number or state code.
        /// </summary>
        public static DbmsException AsExpected(this Exception exception)
        {
            return exception as DbmsException ?? new DbmsException(exception.Message, 0, null, exception);
        }
    }
}
