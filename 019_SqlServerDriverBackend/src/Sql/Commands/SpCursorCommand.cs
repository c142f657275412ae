using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Changes rows through a server cursor (sp_cursor); no job opens server cursors yet.
/// </summary>
internal class SpCursorCommand(SqlCommand command) : SqlServerCommand(command)
{
}
