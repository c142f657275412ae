/*
 * Holds a statement's settings and walks the outcomes of its last execution. Run closes what the
 * previous execution left and executes the query with server messages routed to this statement's
 * signal. It then returns the first outcome through GetNextResult. Each later GetNextResult call
 * reads one more outcome from the same reader. A result set outcome is wrapped in a
 * SqlServerResultSet that uses the statement's settings at that moment. _results, _resultSet and
 * _updateCount always describe the outcome reached last.
 */
using JdbcDriver.Backend.Contracts.Enums;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JetBrains.Collections.Viewable;
using SqlServerDriver.Backend.Exceptions;
using SqlServerDriver.Backend.Jdbc.ResultSets;
using SqlServerDriver.Backend.Jdbc.Statements.Queries;
using SqlServerDriver.Backend.Jdbc.Statements.Readers;

namespace SqlServerDriver.Backend.Jdbc.Statements;

/// <summary>
/// A statement on a connection: its settings, and the outcomes of its last execution, read one by
/// one. A new execution closes what the last one left open.
/// </summary>
internal abstract class SqlServerStatement<TStatementQuery> : IJdbcStatement
    where TStatementQuery : class, IStatementQuery
{
    /// <summary>
    /// Receives server messages only while this statement executes or reads its next outcome.
    /// </summary>
    private readonly Signal<ServerInformationMessage> _infoMessage = new();
    private StatementExecutionResultReader? _results;
    private SqlServerResultSet? _resultSet;
    /// <summary>
    /// -1 means the current outcome is not an update count.
    /// </summary>
    private int _updateCount = -1;

    protected SqlServerStatement(SqlServerConnection connection, JdbcResultSetType type, JdbcResultSetConcurrency concurrency,
        JdbcResultSetHoldability holdability, int maxFieldSize, int maxRows, int fetchSize, FetchDirection fetchDirection, int queryTimeout)
    {
        Connection = connection;
        Type = type;
        Concurrency = concurrency;
        Holdability = holdability;
        MaxFieldSize = maxFieldSize;
        MaxRows = maxRows;
        FetchSize = fetchSize;
        FetchDirection = fetchDirection;
        QueryTimeout = queryTimeout;
    }

    protected SqlServerConnection Connection { get; }
    public JdbcResultSetType Type { get; }
    public JdbcResultSetConcurrency Concurrency { get; }
    public JdbcResultSetHoldability Holdability { get; }
    public int FetchSize { get; set; }
    public FetchDirection FetchDirection { get; set; }
    public int QueryTimeout { get; set; }
    public int MaxRows { get; set; }
    public int MaxFieldSize { get; set; }
    public ISource<ServerInformationMessage> InfoMessage => _infoMessage;

    protected StatementExecutionResultReader? Results => _results;

    protected ExecutionResult Run(TStatementQuery query, Func<TStatementQuery, StatementExecutionResultReader> execute)
    {
        CloseResults();
        // Messages sent by the server during execution reach this statement's listeners.
        _results = Connection.WithMessagesTo(_infoMessage, () => execute(query));
        return GetNextResult();
    }

    protected IJdbcResultSet RunQuery(TStatementQuery query, Func<TStatementQuery, StatementExecutionResultReader> execute)
    {
        var result = Run(query, execute);
        // An update count as the first outcome throws; the execution has already happened by then.
        return result.IsResultSet() ? result.ResultSet : throw new InvalidOperationException("The statement did not return a result set");
    }

    protected int RunUpdate(TStatementQuery query, Func<TStatementQuery, StatementExecutionResultReader> execute)
    {
        var result = Run(query, execute);
        // A result set as the first outcome throws instead of returning a count.
        return result.IsResultSet() ? throw ResultSetReceivedException.ForOperation("update") : result.UpdateCount;
    }

    /// <summary>
    /// The next outcome; an error of the server is thrown when it is reached.
    /// </summary>
    public ExecutionResult GetNextResult()
    {
        // Cleared first, so a failed or missing outcome does not leave the previous one reported.
        _resultSet = null;
        _updateCount = -1;
        // Reading on may bring more server messages, so it is routed as well.
        var token = _results is null ? null : Connection.WithMessagesTo(_infoMessage, () => _results.Next());

        if (token is null)
        {
            // No reader, or no outcome left, reports -1 as the update count.
            return ExecutionResult.OfUpdateCount(-1);
        }

        if (token.IsError)
        {
            // The error is thrown only when its outcome is reached, after the outcomes before it
            // were returned.
            throw token.Exception!;
        }

        if (token.IsResultSet)
        {
            // The result set reads from the statement's reader, and uses the fetch, row and field
            // settings that hold at this moment.
            _resultSet = new SqlServerResultSet(Connection, _results!.Reader, Type, Concurrency, Holdability, FetchSize, FetchDirection, MaxRows, MaxFieldSize);
            return ExecutionResult.OfResultSet(_resultSet);
        }

        _updateCount = token.Count;
        return ExecutionResult.OfUpdateCount(token.Count);
    }

    public IJdbcResultSet? GetResultSet() => _resultSet;

    public int GetUpdateCount() => _updateCount;

    /// <summary>
    /// Cancels the last query the connection ran, which need not belong to this statement.
    /// </summary>
    public void Cancel() => Connection.CancelRunningCommand();

    public void Close() => CloseResults();

    private void CloseResults()
    {
        // Closing the reader ends any result set still reading from it.
        _results?.Close();
        _results = null;
        _resultSet = null;
        _updateCount = -1;
    }
}
