/*
 * Operations a ProtocolConnection forwards to its current state. ReadyState passes them to a live
 * JDBC connection, and NotReadyState rejects all of them except Close.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Connection.States;

public interface IProtocolConnectionState
{
    void ChangeAutoCommitMode(bool autoCommit);
    void ChangeCatalog(string catalog);
    /// <summary>
    /// Holdability and isolation arrive as raw ints, which ReadyState casts to the matching JDBC
    /// enums.
    /// </summary>
    void ChangeResultSetHoldability(int holdability);
    void ChangeTransactionIsolationLevel(int isolation);
    void Close();
    void CommitTransaction();
    IJdbcCallableStatement CreateCallableStatement(RdStatementWithParamsInitialState state);
    IJdbcPreparedStatement CreatePreparedStatement(RdStatementWithParamsInitialState state);
    IJdbcBasicStatement CreateBasicStatement(RdBasicStatementInitialState state);
    bool IsValid();
    void RollbackTransaction();
    void RollbackTransaction(string savepointName);
    void SetSavepoint(string name);
    string GetSchema();
    RdConnectionInitialState CreateInitialState(int id);
}
