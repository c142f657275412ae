using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Rolls the open transaction back, if there is one.
/// </summary>
internal class RollbackCommand(SqlCommand command) : SqlServerCommand(command)
{
    public void Execute() => Run("IF @@TRANCOUNT > 0 ROLLBACK TRAN");
}
