/*
 * Exception whose message embeds the rejected integer SQL type code.
 */
namespace SqlServerDriver.Backend.Exceptions
{
    public class InvalidSqlTypeException : Exception
    {
        public InvalidSqlTypeException(int type) : base($"Invalid SQL type ({type})")
        {
        }
    }
}
