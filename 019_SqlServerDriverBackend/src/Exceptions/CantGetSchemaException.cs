/*
 * Exception with a fixed message about failing to read the default schema name.
 */
namespace SqlServerDriver.Backend.Exceptions
{
    public class CantGetSchemaException : Exception
    {
        public CantGetSchemaException() : base("Error getting default schema name")
        {
        }
    }
}
