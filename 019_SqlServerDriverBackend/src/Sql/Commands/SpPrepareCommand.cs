using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Prepares a statement on the server (sp_prepare); prepared statements run through the provider's own parameterized calls.
/// </summary>
internal class SpPrepareCommand(SqlCommand command) : SqlServerCommand(command)
{
}
