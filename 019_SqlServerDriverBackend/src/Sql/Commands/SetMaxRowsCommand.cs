using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Limits the rows of the statements that follow (SET ROWCOUNT); the result sets keep their limit
/// themselves, since the server's limit would also cut the counts of updates.
/// </summary>
internal class SetMaxRowsCommand(SqlCommand command, int maxRows) : SqlServerCommand(command)
{
}
