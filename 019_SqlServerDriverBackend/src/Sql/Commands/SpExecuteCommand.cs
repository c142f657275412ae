using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Runs a statement prepared on the server (sp_execute); prepared statements run through the provider's own parameterized calls.
/// </summary>
internal class SpExecuteCommand(SqlCommand command) : SqlServerCommand(command)
{
}
