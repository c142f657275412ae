/*
 * Base ready state that forwards statement settings, execution and result calls straight to a
 * driver statement. A private lifetime ties cleanup together: Close terminates it, which closes
 * the driver statement and ends the info-message subscriptions made through ListenToMessages.
 */
using JdbcDriver.Backend.Contracts.Enums;
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JetBrains.Lifetimes;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements;

internal abstract class ProtocolStatementReadyState<T> : IProtocolStatementState where T : class, IJdbcStatement
{
    protected readonly T Statement;
    
    /// <summary>
    /// Owned by this state alone; terminating it is the one trigger for closing the driver
    /// statement.
    /// </summary>
    private readonly LifetimeDefinition _lifetimeDefinition = new();

    protected ProtocolStatementReadyState(T statement)
    {
        Statement = statement;
        // Because the close is registered at construction, any path that terminates the lifetime
        // also closes the driver statement.
        _lifetimeDefinition.Lifetime.OnTermination(() => Statement.Close());
    }

    /// <inheritdoc />
    public void SetFetchSize(int fetchSize) => Statement.FetchSize = fetchSize;

    /// <inheritdoc />
    public void SetFetchDirection(int direction) => Statement.FetchDirection = (FetchDirection)direction;

    /// <inheritdoc />
    public void SetQueryTimeout(int queryTimeout) => Statement.QueryTimeout = queryTimeout;

    /// <inheritdoc />
    public void SetMaxRows(int maxRows) => Statement.MaxRows = maxRows;

    /// <inheritdoc />
    public void SetMaxFieldSize(int maxFieldSize) => Statement.MaxFieldSize = maxFieldSize;

    /// <inheritdoc />
    public void Close() => _lifetimeDefinition.Terminate();

    /// <inheritdoc />
    public void Cancel() => Statement.Cancel();

    /// <inheritdoc />
    public ExecutionResult GetNextResult() => Statement.GetNextResult();

    /// <inheritdoc />
    public IJdbcResultSet? GetResultSet() => Statement.GetResultSet();

    /// <inheritdoc />
    public int GetUpdateCount() => Statement.GetUpdateCount();
    
    /// <inheritdoc />
    public void ListenToMessages(Action<ServerInformationMessage> onMessage) => Statement.InfoMessage.Advise(_lifetimeDefinition.Lifetime, onMessage);
}
