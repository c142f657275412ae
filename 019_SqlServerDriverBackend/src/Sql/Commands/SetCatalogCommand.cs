using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Makes the database of that name the connection's current one.
/// </summary>
internal class SetCatalogCommand(SqlCommand command, string catalog) : SqlServerCommand(command)
{
    public void Execute() => Command.Connection.ChangeDatabase(catalog);
}
