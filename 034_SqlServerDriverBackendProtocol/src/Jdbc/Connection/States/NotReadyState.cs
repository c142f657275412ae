/*
 * Connection state used after a connection closes: each operation throws
 * ProtocolObjectNotReadyException naming ProtocolConnection, except Close, which does nothing. One
 * shared instance suffices because it holds no per-connection data.
 */
using JdbcDriver.Backend.Contracts.Enums;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Exceptions;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Connection.States;

public class NotReadyState : IProtocolConnectionState
{
    public static NotReadyState Instance { get; } = new();

    private NotReadyState() { }

    public void ChangeAutoCommitMode(bool autoCommit) => throw NotReady();
    public void ChangeCatalog(string catalog) => throw NotReady();
    public void ChangeResultSetHoldability(int holdability) => throw NotReady();
    public void ChangeTransactionIsolationLevel(int isolation) => throw NotReady();
    /// <summary>
    /// Empty, so closing an already closed connection, as ProtocolConnection.Close may do when
    /// triggered again, raises nothing.
    /// </summary>
    public void Close() { }
    public void CommitTransaction() => throw NotReady();
    public IJdbcCallableStatement CreateCallableStatement(RdStatementWithParamsInitialState state) => throw NotReady();
    public IJdbcPreparedStatement CreatePreparedStatement(RdStatementWithParamsInitialState state) => throw NotReady();
    public IJdbcBasicStatement CreateBasicStatement(RdBasicStatementInitialState state) => throw NotReady();
    public bool IsValid() => throw NotReady();
    public void RollbackTransaction() => throw NotReady();
    public void RollbackTransaction(string savepointName) => throw NotReady();
    public void SetSavepoint(string name) => throw NotReady();
    public string GetSchema() => throw NotReady();

    public RdConnectionInitialState CreateInitialState(int id) => throw NotReady();

    /// <summary>
    /// Builds a new exception on each call rather than reusing one, so each throw gets its own
    /// stack trace.
    /// </summary>
    private static ProtocolObjectNotReadyException NotReady()
    {
        return new ProtocolObjectNotReadyException(nameof(ProtocolConnection));
    }
}
