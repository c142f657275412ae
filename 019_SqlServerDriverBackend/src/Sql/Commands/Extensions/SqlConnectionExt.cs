/*
 * Extension methods that turn a SqlConnection into typed command wrappers. Each method creates a
 * new SqlCommand from the connection and passes it to the matching wrapper's constructor, along
 * with any extra argument. Because every call makes its own SqlCommand, two wrappers never share
 * one command object. What each wrapper runs is decided by its constructor, not here.
 */
using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Sql.Commands.Extensions;

internal static class SqlConnectionExt
{
    public static SpCursorOpenCommand CreateSpCursorOpenCommand(this SqlConnection connection)
    {
        // CreateCommand only binds the new command to this connection. The connection does not
        // have to be open at this point; it must be open by the time the command executes.
        var command = connection.CreateCommand();
        return new SpCursorOpenCommand(command);
    }
    
    public static SpCursorPrepareCommand CreateSpCursorPrepareCommand(this SqlConnection connection)
    {
        var command = connection.CreateCommand();
        return new SpCursorPrepareCommand(command);
    }

    public static SpPrepareCommand CreateSpPrepareCommand(this SqlConnection connection)
    {
        var command = connection.CreateCommand();
        return new SpPrepareCommand(command);
    }

    public static SpCursorExecuteCommand CreateSpCursorExecuteCommand(this SqlConnection connection)
    {
        var command = connection.CreateCommand();
        return new SpCursorExecuteCommand(command);
    }

    public static SpExecuteCommand CreateSpExecuteCommand(this SqlConnection connection)
    {
        var command = connection.CreateCommand();
        return new SpExecuteCommand(command);
    }

    public static SpCursorFetchCommand CreateSpCursorFetchCommand(this SqlConnection connection)
    {
        var command = connection.CreateCommand();
        return new SpCursorFetchCommand(command);
    }

    public static SpCursorCommand CreateSpCursorCommand(this SqlConnection connection)
    {
        var command = connection.CreateCommand();
        return new SpCursorCommand(command);
    }

    public static SpCursorCloseCommand CreateSpCursorCloseCommand(this SqlConnection connection)
    {
        var command = connection.CreateCommand();
        return new SpCursorCloseCommand(command);
    }

    public static CommitCommand CreateCommitCommand(this SqlConnection connection)
    {
        var command = connection.CreateCommand();
        return new CommitCommand(command);
    }

    public static RollbackCommand CreateRollbackCommand(this SqlConnection connection)
    {
        var command = connection.CreateCommand();
        return new RollbackCommand(command);
    }

    /// <summary>
    /// The savepoint name is passed through exactly as given. Any checking or quoting happens
    /// inside RollbackToSavepointCommand.
    /// </summary>
    public static RollbackToSavepointCommand CreateRollbackToSavepointCommand(this SqlConnection connection, string savepointName)
    {
        var command = connection.CreateCommand();
        return new RollbackToSavepointCommand(command, savepointName);
    }

    public static EnableAutoCommitCommand CreateEnableAutoCommitCommand(this SqlConnection connection)
    {
        var command = connection.CreateCommand();
        return new EnableAutoCommitCommand(command);
    }

    public static DisableAutoCommitCommand CreateDisableAutoCommitCommand(this SqlConnection connection)
    {
        var command = connection.CreateCommand();
        return new DisableAutoCommitCommand(command);
    }
    
    /// <summary>
    /// The catalog name is forwarded unchanged. An empty or null value reaches SetCatalogCommand as
    /// is.
    /// </summary>
    public static SetCatalogCommand CreateSetCatalogCommand(this SqlConnection connection, string catalog)
    {
        var command = connection.CreateCommand();
        return new SetCatalogCommand(command, catalog);
    }
    
    public static SetHoldabilityCommand CreateSetHoldabilityCommand(this SqlConnection connection)
    {
        var command = connection.CreateCommand();
        return new SetHoldabilityCommand(command);
    }

    /// <summary>
    /// The method name says Isolation, but it builds a SetIsolationLevelCommand, which takes no
    /// extra arguments here.
    /// </summary>
    public static SetIsolationLevelCommand CreateSetIsolationCommand(this SqlConnection connection)
    {
        var command = connection.CreateCommand();
        return new SetIsolationLevelCommand(command);
    }
    
    /// <summary>
    /// No range check is done on fieldSize here, so zero or negative values reach
    /// SetFieldSizeCommand unchanged.
    /// </summary>
    public static SetFieldSizeCommand CreateSetFieldSizeCommand(this SqlConnection connection, int fieldSize)
    {
        var command = connection.CreateCommand();
        return new SetFieldSizeCommand(command, fieldSize);
    }

    /// <summary>
    /// maxRows is forwarded without validation. Whatever zero or negative values mean is decided by
    /// SetMaxRowsCommand.
    /// </summary>
    public static SetMaxRowsCommand CreateSetMaxRowsCommand(this SqlConnection connection, int maxRows)
    {
        var command = connection.CreateCommand();
        return new SetMaxRowsCommand(command, maxRows);
    }
    
    /// <summary>
    /// The savepoint name is passed unchanged, so it must match the name later given to
    /// CreateRollbackToSavepointCommand to refer to the same savepoint.
    /// </summary>
    public static SetSavepointCommand CreateSetSavepointCommand(this SqlConnection connection, string name)
    {
        var command = connection.CreateCommand();
        return new SetSavepointCommand(command, name);
    }
}
