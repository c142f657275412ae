/*
 * Shared not-ready behaviour for every statement kind. All operations throw a not-ready exception
 * except Close, which does nothing, so closing a statement that is unattached or already closed
 * succeeds.
 */
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Exceptions;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements;

/// <summary>
/// TStatement is used only inside NotReady.
/// </summary>
internal class ProtocolStatementNotReadyState<TStatement> : IProtocolStatementState
{
    /// <inheritdoc />
    public void SetFetchSize(int fetchSize) => throw NotReady();

    /// <inheritdoc />
    public void SetFetchDirection(int direction) => throw NotReady();

    /// <inheritdoc />
    public void SetQueryTimeout(int queryTimeout) => throw NotReady();

    /// <inheritdoc />
    public void SetMaxRows(int maxRows) => throw NotReady();

    /// <inheritdoc />
    public void SetMaxFieldSize(int maxFieldSize) => throw NotReady();

    /// <inheritdoc />
    public void Close() { }

    /// <inheritdoc />
    public void Cancel() => throw NotReady();

    /// <inheritdoc />
    public ExecutionResult GetNextResult() => throw NotReady();

    /// <inheritdoc />
    public IJdbcResultSet? GetResultSet() => throw NotReady();

    /// <inheritdoc />
    public int GetUpdateCount() => throw NotReady();

    /// <inheritdoc />
    public void ListenToMessages(Action<ServerInformationMessage> onMessage) => throw NotReady();

    /// <summary>
    /// Creates a new exception object on each call, which the expression-bodied members then throw.
    /// </summary>
    protected static ProtocolObjectNotReadyException NotReady() => new(nameof(TStatement));
}
