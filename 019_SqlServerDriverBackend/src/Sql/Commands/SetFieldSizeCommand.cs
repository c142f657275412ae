using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Limits the size of text and binary values the server returns (SET TEXTSIZE); the statements keep their limit themselves.
/// </summary>
internal class SetFieldSizeCommand(SqlCommand command, int fieldSize) : SqlServerCommand(command)
{
}
