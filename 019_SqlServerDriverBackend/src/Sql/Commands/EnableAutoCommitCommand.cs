using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Auto-commit: the open transaction is committed and each statement commits itself.
/// </summary>
internal class EnableAutoCommitCommand(SqlCommand command) : SqlServerCommand(command)
{
    public void Execute() => Run("IF @@TRANCOUNT > 0 COMMIT TRAN; SET IMPLICIT_TRANSACTIONS OFF");
}
