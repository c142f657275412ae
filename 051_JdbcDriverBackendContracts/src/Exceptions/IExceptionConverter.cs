using System;

namespace JdbcDriver.Backend.Contracts.Exceptions
{
    /// <summary>
    /// <p>Tells which failures are database errors, to send them to the frontend as such.</p>
    /// </summary>
    public interface IExceptionConverter
    {
        /// <summary>
        /// The database error the exception stands for, or null when it is none.
        /// </summary>
        DbmsException? AsDbmsException(Exception exception);
    }
}
