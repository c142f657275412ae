using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Opens a server cursor (sp_cursoropen); no job opens server cursors yet.
/// </summary>
internal class SpCursorOpenCommand(SqlCommand command) : SqlServerCommand(command)
{
}
