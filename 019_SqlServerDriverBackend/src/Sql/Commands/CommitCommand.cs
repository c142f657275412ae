using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Commits the open transaction, if there is one.
/// </summary>
internal class CommitCommand(SqlCommand command) : SqlServerCommand(command)
{
    public void Execute() => Run("IF @@TRANCOUNT > 0 COMMIT TRAN");
}
