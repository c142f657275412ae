using System;

namespace JdbcDriver.Backend.Contracts.Exceptions
{
    /// <summary>
    /// <p>Prepares exception to transmit over network.</p>
    /// </summary>
    public interface IExceptionPreparer
    {
        /// <summary>
        /// Turns any failure into a database error that can be sent across processes.
        /// </summary>
        DbmsException Prepare(Exception exception);
    }
}
