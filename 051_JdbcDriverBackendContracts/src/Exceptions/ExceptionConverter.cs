using System;

namespace JdbcDriver.Backend.Contracts.Exceptions
{
    /// <summary>
    /// <p>A database error stays as it is; any other failure is given to the driver's preparer.</p>
    /// </summary>
    public class ExceptionConverter : IExceptionConverter
    {
        private readonly IExceptionPreparer _exceptionPreparer;

        public ExceptionConverter(IExceptionPreparer exceptionPreparer)
        {
            _exceptionPreparer = exceptionPreparer;
        }

        public DbmsException? AsDbmsException(Exception exception)
        {
            return exception as DbmsException ?? _exceptionPreparer.Prepare(exception);
        }
    }
}
