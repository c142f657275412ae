/*
 * Turns a JDBC isolation value into the server's isolation level keyword and issues SET
 * TRANSACTION ISOLATION LEVEL with it through the inherited Run.
 */
using JdbcDriver.Backend.Contracts.Enums;
using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Sets the isolation level of the connection's transactions.
/// </summary>
internal class SetIsolationLevelCommand(SqlCommand command) : SqlServerCommand(command)
{
    public void Execute(JdbcTransactionIsolation isolation)
    {
        // Only the five named levels map to text. Anything else throws here, before Run, so no
        // statement reaches the server and the session keeps the level it had.
        var level = isolation switch
        {
            JdbcTransactionIsolation.ReadUncommitted => "READ UNCOMMITTED",
            JdbcTransactionIsolation.ReadCommitted => "READ COMMITTED",
            JdbcTransactionIsolation.RepeatableRead => "REPEATABLE READ",
            JdbcTransactionIsolation.Serializable => "SERIALIZABLE",
            JdbcTransactionIsolation.Snapshot => "SNAPSHOT",
            _ => throw new ArgumentOutOfRangeException(nameof(isolation), isolation, "The server has no such isolation level")
        };

        Run("SET TRANSACTION ISOLATION LEVEL " + level);
    }
}
