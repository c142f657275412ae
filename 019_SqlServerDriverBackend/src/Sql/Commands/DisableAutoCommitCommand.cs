using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Manual commit: the first statement opens a transaction that stays open until commit or rollback.
/// </summary>
internal class DisableAutoCommitCommand(SqlCommand command) : SqlServerCommand(command)
{
    public void Execute() => Run("SET IMPLICIT_TRANSACTIONS ON");
}
