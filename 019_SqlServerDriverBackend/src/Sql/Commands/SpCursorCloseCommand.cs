using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Closes a server cursor (sp_cursorclose); no job opens server cursors yet.
/// </summary>
internal class SpCursorCloseCommand(SqlCommand command) : SqlServerCommand(command)
{
}
