using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Fetches rows of a server cursor (sp_cursorfetch); no job opens server cursors yet.
/// </summary>
internal class SpCursorFetchCommand(SqlCommand command) : SqlServerCommand(command)
{
}
