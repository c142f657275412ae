/*
 * Exception that can be created only through its static factory, because the constructor is
 * private; the factory fixes the server-version message.
 */
namespace SqlServerDriver.Backend.Exceptions
{
    internal class QueryNotSupportedException : Exception
    {
        private QueryNotSupportedException(string message) : base(message)
        {
        }

        public static QueryNotSupportedException BecauseOfServerVersion()
        {
            return new QueryNotSupportedException(
                "Requested query is not supported at current server version");
        }
    }
}
