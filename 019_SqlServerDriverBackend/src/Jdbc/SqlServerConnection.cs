/*
 * Wraps one SqlConnection. Every statement, result set and metadata lookup sends its SQL through
 * this class. Commands come from CreateCommand, which first drains the reader left open by the
 * last ExecuteReader. This keeps the single active result that the connection allows, and keeps
 * the unread rows in memory. Settings are changed by running the matching helper command, and the
 * new value is recorded only after it succeeds. Server information messages go to whatever signal
 * WithMessagesTo has installed around the current work.
 */
using System.Data;
using JdbcDriver.Backend.Contracts.Enums;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JetBrains.Collections.Viewable;
using Microsoft.Data.SqlClient;
using SqlServerDriver.Backend.Converters.Get.Provider;
using SqlServerDriver.Backend.Exceptions;
using SqlServerDriver.Backend.Jdbc.Metadata;
using SqlServerDriver.Backend.Jdbc.ResultSets;
using SqlServerDriver.Backend.Jdbc.Statements;
using SqlServerDriver.Backend.Sql.Commands.Extensions;
using SqlServerDriver.Backend.Sql.SqlReader;

namespace SqlServerDriver.Backend.Jdbc;

/// <summary>
/// An open connection to the server. The connection reads one result at a time (multiple active
/// result sets are off), so before it sends anything new the reader still open is drained: its
/// rest is kept in memory and read from there.
/// </summary>
internal class SqlServerConnection : IJdbcConnection
{
    private readonly SqlConnection _connection;
    private readonly string _connectionString;
    private readonly IValueGetterProvider _valueGetterProvider;
    /// <summary>
    /// The reader of the last query; it is drained before any other command is sent.
    /// </summary>
    private DrainableSqlDataReader? _activeReader;
    /// <summary>
    /// Kept only so that CancelRunningCommand can cancel it; it is never cleared, so it may hold a
    /// command that has already finished.
    /// </summary>
    private SqlCommand? _runningCommand;
    /// <summary>
    /// Null while no caller listens; messages that arrive then are dropped.
    /// </summary>
    private Signal<ServerInformationMessage>? _messages;

    public SqlServerConnection(SqlConnection connection, string connectionString, IValueGetterProvider valueGetterProvider)
    {
        _connection = connection;
        _connectionString = connectionString;
        _valueGetterProvider = valueGetterProvider;
        // A single information event can carry several errors, and each one becomes its own
        // message.
        _connection.InfoMessage += (_, e) =>
        {
            foreach (SqlError error in e.Errors)
            {
                // The state code comes from SqlServerExceptionPreparer, so messages carry the same
                // state codes as thrown errors.
                _messages?.Fire(new ServerInformationMessage(error.Message, SqlServerExceptionPreparer.Create(error).StateCode, error.Number));
            }
        };
    }

    /// <summary>
    /// These starting values are assumed, not read from the server; they change only through the
    /// Change methods below.
    /// </summary>
    public bool IsAutoCommitMode { get; private set; } = true;
    public JdbcTransactionIsolation IsolationLevel { get; private set; } = JdbcTransactionIsolation.ReadCommitted;
    public JdbcResultSetHoldability Holdability { get; private set; } = JdbcResultSetHoldability.HoldCursorsOverCommit;
    public string? Catalog => _connection.Database;
    public string? State => _connection.State.ToString();
    /// <summary>
    /// A new metadata object is built on every access.
    /// </summary>
    public IJdbcDatabaseMetadata Metadata => new SqlServerDatabaseMetadata(this, _connection.ServerVersion, _connectionString);

    public void ChangeAutoCommitMode(bool autoCommit)
    {
        // An unchanged mode sends nothing to the server.
        if (autoCommit == IsAutoCommitMode) return;
        DrainActiveReader();
        if (autoCommit)
        {
            using var command = _connection.CreateEnableAutoCommitCommand();
            command.Execute();
        }
        else
        {
            using var command = _connection.CreateDisableAutoCommitCommand();
            command.Execute();
        }

        // If the command throws, the recorded mode keeps its old value.
        IsAutoCommitMode = autoCommit;
    }

    public void ChangeCatalog(string catalog)
    {
        DrainActiveReader();
        using var command = _connection.CreateSetCatalogCommand(catalog);
        command.Execute();
    }

    public void ChangeResultSetHoldability(JdbcResultSetHoldability holdability)
    {
        DrainActiveReader();
        using var command = _connection.CreateSetHoldabilityCommand();
        command.Execute(holdability);
        Holdability = holdability;
    }

    public void ChangeTransactionIsolationLevel(JdbcTransactionIsolation isolation)
    {
        DrainActiveReader();
        using var command = _connection.CreateSetIsolationCommand();
        command.Execute(isolation);
        IsolationLevel = isolation;
    }

    public void CommitTransaction()
    {
        DrainActiveReader();
        using var command = _connection.CreateCommitCommand();
        command.Execute();
    }

    public void RollbackTransaction()
    {
        DrainActiveReader();
        using var command = _connection.CreateRollbackCommand();
        command.Execute();
    }

    public void RollbackTransaction(string savepointName)
    {
        DrainActiveReader();
        using var command = _connection.CreateRollbackToSavepointCommand(savepointName);
        command.Execute();
    }

    public void SetSavepoint(string name)
    {
        DrainActiveReader();
        using var command = _connection.CreateSetSavepointCommand(name);
        command.Execute();
    }

    public string GetSchema()
    {
        using var command = CreateCommand("SELECT SCHEMA_NAME()", 0);
        // A null or non-string result throws CantGetSchemaException instead of returning null.
        return command.ExecuteScalar() as string ?? throw new CantGetSchemaException();
    }

    public bool IsValid()
    {
        // A connection that is not open fails without a round trip.
        if (_connection.State != ConnectionState.Open) return false;
        try
        {
            using var command = CreateCommand("SELECT 1", 0);
            command.ExecuteScalar();
            return true;
        }
        catch (SqlException)
        {
            return false;
        }
    }

    public void Close()
    {
        // Closing discards the unread rest instead of draining it, since those rows will not be
        // read.
        _activeReader?.CloseSilently();
        _activeReader = null;
        _connection.Close();
    }

    public IJdbcBasicStatement CreateStatement(JdbcResultSetType type, JdbcResultSetConcurrency concurrency, JdbcResultSetHoldability holdability,
        int maxFieldSize, int maxRows, int fetchSize, FetchDirection fetchDirection, int queryTimeout)
    {
        return new SqlServerBasicStatement(this, type, concurrency, holdability, maxFieldSize, maxRows, fetchSize, fetchDirection, queryTimeout);
    }

    public IJdbcPreparedStatement CreatePreparedStatement(string sql, JdbcResultSetType type, JdbcResultSetConcurrency concurrency,
        JdbcResultSetHoldability holdability, int maxFieldSize, int maxRows, int fetchSize, FetchDirection fetchDirection, int queryTimeout)
    {
        return new SqlServerPreparedStatement(this, sql, type, concurrency, holdability, maxFieldSize, maxRows, fetchSize, fetchDirection, queryTimeout);
    }

    public IJdbcCallableStatement CreateCallableStatement(string sql, JdbcResultSetType type, JdbcResultSetConcurrency concurrency,
        JdbcResultSetHoldability holdability, int maxFieldSize, int maxRows, int fetchSize, FetchDirection fetchDirection, int queryTimeout)
    {
        return new SqlServerCallableStatement(this, sql, type, concurrency, holdability, maxFieldSize, maxRows, fetchSize, fetchDirection, queryTimeout);
    }

    /// <summary>
    /// A command for the given SQL; the reader still open is drained first.
    /// </summary>
    public SqlCommand CreateCommand(string sql, int queryTimeout)
    {
        DrainActiveReader();
        var command = _connection.CreateCommand();
        command.CommandText = sql;
        // Callers here pass 0, which in SqlClient means the command never times out.
        command.CommandTimeout = queryTimeout;
        return command;
    }

    public DrainableSqlDataReader ExecuteReader(SqlCommand command)
    {
        // No drain happens here; the command was made by CreateCommand, which has already drained
        // the previous reader.
        _runningCommand = command;
        _activeReader = new DrainableSqlDataReader(command, _valueGetterProvider);
        return _activeReader;
    }

    public void ExecuteNonQuery(string sql, IEnumerable<SqlParameter> parameters)
    {
        using var command = CreateCommand(sql, 0);
        command.Parameters.AddRange(parameters.ToArray());
        command.ExecuteNonQuery();
    }

    /// <summary>
    /// A result set of a catalog procedure, called with the given values.
    /// </summary>
    public SqlServerResultSet ExecuteProcedure(string procedure, params (string Name, object? Value)[] parameters)
    {
        var command = CreateCommand(procedure, 0);
        command.CommandType = CommandType.StoredProcedure;
        foreach (var (name, value) in parameters)
        {
            // A null value is sent as DBNull.Value, the database null.
            command.Parameters.AddWithValue(name, value ?? DBNull.Value);
        }

        return ToResultSet(ExecuteReader(command));
    }

    public SqlServerResultSet ExecuteQuery(string sql)
    {
        return ToResultSet(ExecuteReader(CreateCommand(sql, 0)));
    }

    /// <summary>
    /// Runs the action with the server's messages going to the given signal.
    /// </summary>
    public T WithMessagesTo<T>(Signal<ServerInformationMessage> messages, Func<T> action)
    {
        var previous = _messages;
        _messages = messages;
        try
        {
            // The action is expected to run on this thread before returning, since the signal is
            // swapped back right afterwards.
            return action();
        }
        finally
        {
            // Restoring the previous signal lets calls nest: an inner call sends messages to its
            // own signal until it returns.
            _messages = previous;
        }
    }

    public void CancelRunningCommand() => _runningCommand?.Cancel();

    private void DrainActiveReader()
    {
        if (_activeReader is { IsClosed: false })
        {
            // Drain keeps the reader's remaining rows in memory, so a result set built on it can
            // still be read.
            _activeReader.Drain();
        }

        // Cleared even when the reader was already closed, so the next drain does nothing.
        _activeReader = null;
    }

    private SqlServerResultSet ToResultSet(DrainableSqlDataReader reader)
    {
        // The reader is moved on with NextResult before the result set reads its column schema.
        reader.NextResult();
        // Fixed settings: scrollable, read-only, fetch size 0 (so the default of 100 applies), and
        // no row or field limit.
        return new SqlServerResultSet(this, reader, JdbcResultSetType.ScrollInsensitive, JdbcResultSetConcurrency.ReadOnly,
            JdbcResultSetHoldability.HoldCursorsOverCommit, 0, FetchDirection.Forward, 0, 0);
    }
}
