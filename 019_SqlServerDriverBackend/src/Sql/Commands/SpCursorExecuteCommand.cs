using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Opens a prepared server cursor (sp_cursorexecute); no job opens server cursors yet.
/// </summary>
internal class SpCursorExecuteCommand(SqlCommand command) : SqlServerCommand(command)
{
}
