/*
 * Exception with a fixed message stating that there is no current row.
 */
namespace SqlServerDriver.Backend.Exceptions
{
    public class NoCurrentRowException : Exception
    {
        public NoCurrentRowException() : base("There is no current row")
        {
        }
    }
}
