using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Rolls the open transaction back to the savepoint of that name.
/// </summary>
internal class RollbackToSavepointCommand(SqlCommand command, string savepointName) : SqlServerCommand(command)
{
    public void Execute() => Run("ROLLBACK TRAN @savepointName", ("@savepointName", savepointName));
}
