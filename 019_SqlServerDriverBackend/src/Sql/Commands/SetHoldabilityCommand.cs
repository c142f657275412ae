/*
 * Maps a JDBC holdability value onto the server's CURSOR_CLOSE_ON_COMMIT session option and runs
 * the matching SET statement through the inherited Run.
 */
using JdbcDriver.Backend.Contracts.Enums;
using Microsoft.Data.SqlClient;
using SqlServerDriver.Backend.Exceptions;

namespace SqlServerDriver.Backend.Sql.Commands;

/// <summary>
/// Whether the open cursors stay open over a commit.
/// </summary>
internal class SetHoldabilityCommand(SqlCommand command) : SqlServerCommand(command)
{
    public void Execute(JdbcResultSetHoldability holdability)
    {
        switch (holdability)
        {
            case JdbcResultSetHoldability.HoldCursorsOverCommit:
                Run("SET CURSOR_CLOSE_ON_COMMIT OFF");
                break;
            case JdbcResultSetHoldability.CloseCursorsAtCommit:
                Run("SET CURSOR_CLOSE_ON_COMMIT ON");
                break;
            default:
                // Any value other than the two named members, such as one cast from an unknown
                // integer, throws before any statement is sent. The message carries its numeric
                // value.
                throw new InvalidHoldabilityException($"Invalid holdability ({(int)holdability})");
        }
    }
}
