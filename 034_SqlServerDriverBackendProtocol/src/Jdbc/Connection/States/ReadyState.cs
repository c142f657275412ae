/*
 * Connection state for a live JDBC connection. Every operation forwards directly to the wrapped
 * IJdbcConnection. On the way in, the protocol's integer codes become the driver's enums, and they
 * are turned back into integers for the initial-state snapshot. Constructing it also publishes the
 * connection's metadata on the Rd model, so each new ReadyState, for example after
 * ChangeImplementation, refreshes that value.
 */
using JdbcDriver.Backend.Contracts.Enums;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Connection.States;

internal class ReadyState : IProtocolConnectionState
{
    private readonly IJdbcConnection _connection;
    private readonly Lifetime _lifetime;

    public ReadyState(IJdbcConnection connection, RdConnection rdModel, Lifetime lifetime, ProtocolDatabaseMetadata.Factory databaseMetadataFactory)
    {
        _connection = connection;
        _lifetime = lifetime;

        // Wraps the connection's metadata with the injected factory and sets it on the model's
        // Metadata property, replacing any value a previous state set.
        rdModel.Metadata.SetValue((RdDatabaseMetadata)databaseMetadataFactory(_connection.Metadata));
    }

    public void ChangeAutoCommitMode(bool autoCommit)
    {
        _connection.ChangeAutoCommitMode(autoCommit);
    }

    public void ChangeCatalog(string catalog)
    {
        _connection.ChangeCatalog(catalog);
    }

    public void ChangeResultSetHoldability(int holdability)
    {
        // The protocol carries holdability as an int; the cast maps it onto
        // JdbcResultSetHoldability by numeric value, so both sides must agree on the numbering.
        _connection.ChangeResultSetHoldability((JdbcResultSetHoldability)holdability);
    }

    public void ChangeTransactionIsolationLevel(int isolation)
    {
        _connection.ChangeTransactionIsolationLevel((JdbcTransactionIsolation)isolation);
    }

    public void Close()
    {
        _connection.Close();
    }

    public void CommitTransaction()
    {
        _connection.CommitTransaction();
    }

    public IJdbcCallableStatement CreateCallableStatement(RdStatementWithParamsInitialState state)
    {
        // Copies each option from the request: Type, Concurrency, Holdability and FetchDirection
        // are ints cast to their enums, while the size, row and timeout values pass through
        // unchanged.
        var callableStatement = _connection.CreateCallableStatement(
            state.ParsedStatement,
            (JdbcResultSetType)state.Type,
            (JdbcResultSetConcurrency)state.Concurrency,
            (JdbcResultSetHoldability)state.Holdability,
            state.MaxFieldSize,
            state.MaxRows,
            state.FetchSize,
            (FetchDirection)state.FetchDirection,
            state.QueryTimeout);

        return callableStatement;
    }

    public IJdbcPreparedStatement CreatePreparedStatement(RdStatementWithParamsInitialState state)
    {
        var preparedStatement = _connection.CreatePreparedStatement(
            state.ParsedStatement,
            (JdbcResultSetType)state.Type,
            (JdbcResultSetConcurrency)state.Concurrency,
            (JdbcResultSetHoldability)state.Holdability,
            state.MaxFieldSize,
            state.MaxRows,
            state.FetchSize,
            (FetchDirection)state.FetchDirection,
            state.QueryTimeout);
            
        return preparedStatement;
    }

    public IJdbcBasicStatement CreateBasicStatement(RdBasicStatementInitialState state)
    {
        // Takes the same options as the prepared and callable paths but no ParsedStatement,
        // because a basic statement receives its SQL text on each execute.
        var statement = _connection.CreateStatement(
            (JdbcResultSetType)state.Type,
            (JdbcResultSetConcurrency)state.Concurrency,
            (JdbcResultSetHoldability)state.Holdability,
            state.MaxFieldSize,
            state.MaxRows,
            state.FetchSize,
            (FetchDirection)state.FetchDirection,
            state.QueryTimeout);

        return statement;
    }

    public bool IsValid()
    {
        return _connection.IsValid();
    }

    public void RollbackTransaction()
    {
        _connection.RollbackTransaction();
    }

    public void RollbackTransaction(string savepointName)
    {
        _connection.RollbackTransaction(savepointName);
    }

    public void SetSavepoint(string name)
    {
        _connection.SetSavepoint(name);
    }

    public string GetSchema()
    {
        return _connection.GetSchema();
    }

    public RdConnectionInitialState CreateInitialState(int id)
    {
        // Snapshot of the connection's current settings; the enum values are cast back to the same
        // ints the setters accept, and id ties the snapshot to its ProtocolConnection.
        return new RdConnectionInitialState(
            autoCommitEnabled: _connection.IsAutoCommitMode,
            (int)_connection.IsolationLevel,
            (int)_connection.Holdability,
            _connection.Catalog,
            _connection.State,
            id);
    }
}
