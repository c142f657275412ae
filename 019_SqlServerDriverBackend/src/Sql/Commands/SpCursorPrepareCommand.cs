using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Prepares a server cursor (sp_cursorprepare); no job opens server cursors yet.
/// </summary>
internal class SpCursorPrepareCommand(SqlCommand command) : SqlServerCommand(command)
{
}
