using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Sets a savepoint in the open transaction, opening one when there is none.
/// </summary>
internal class SetSavepointCommand(SqlCommand command, string name) : SqlServerCommand(command)
{
    public void Execute() => Run("IF @@TRANCOUNT = 0 BEGIN BEGIN TRAN IF @@TRANCOUNT = 2 COMMIT TRAN END SAVE TRAN @name", ("@name", name));
}
