using System;

namespace JdbcDriver.Backend.Contracts.Exceptions
{
    /// <summary>
    /// <p>A database error, with the server's error number and its five-character state code.</p>
    /// </summary>
    public class DbmsException : Exception
    {
        public DbmsException(string message, int errorNumber, string? stateCode, Exception? innerException = null)
            : base(message, innerException)
        {
            ErrorNumber = errorNumber;
            StateCode = stateCode;
        }

        public int ErrorNumber { get; }

        public string? StateCode { get; }
    }
}
