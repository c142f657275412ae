/*
 * Exception that passes a caller-supplied message about invalid holdability to the base exception.
 */
namespace SqlServerDriver.Backend.Exceptions
{
    public class InvalidHoldabilityException : Exception
    {
        public InvalidHoldabilityException(string message) : base(message)
        {
        }
    }
}
