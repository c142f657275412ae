/*
 * Backs one JDBC connection with an Rd model so that remote calls reach it. The constructor builds
 * an RdConnection, wires each of its calls and signals to the current state object, then installs
 * a ReadyState over the given connection. Requests always go through _currentState, so swapping
 * the state changes behaviour without rewiring: ChangeImplementation installs a new ReadyState,
 * and Close leaves NotReadyState behind. A nested lifetime bounds the signal subscriptions, and
 * ending it through Unsubscribe also closes the connection. Requests to create statements are
 * handed to the matching statement pool together with the current state's factory method.
 */
using System;
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using SqlServerDriver.Backend.Protocol.Jdbc.Connection.States;
using SqlServerDriver.Backend.Protocol.Jdbc.Statements.Callable;
using SqlServerDriver.Backend.Protocol.Jdbc.Statements.Prepared;
using SqlServerDriver.Backend.Protocol.Jdbc.Statements.Basic;
using SqlServerDriver.Backend.Protocol.Pooling;
using SqlServerDriver.Backend.Protocol.Pooling.Connections;
using SqlServerDriver.Backend.Protocol.Pooling.Statements.Basic;
using SqlServerDriver.Backend.Protocol.Pooling.Statements.Callable;
using SqlServerDriver.Backend.Protocol.Pooling.Statements.Prepared;
using SqlServerDriver.Backend.Protocol.Utils;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Connection;

internal class ProtocolConnection : IBackendPoolable<IJdbcConnection, RdConnection>
{
    private readonly ILog _logger = Log.GetLog<ProtocolConnection>();
    private readonly IConnectionPool _connectionPool;
    private readonly IPreparedStatementPool _preparedStatementsPool;

    /// <summary>
    /// Responsible for this connection and all statements created with it
    /// </summary>
    private readonly LifetimeDefinition _lifetimeDefinition;

    private readonly ICallableStatementPool _callableStatementPool;
    private readonly IBasicStatementPool _basicStatementsPool;
    private readonly IExceptionConverter _exceptionConverter;
    private readonly ProtocolDatabaseMetadata.Factory _databaseMetadataFactory;
    /// <summary>
    /// Read on every request and never cached, so replacing it redirects all handlers at once;
    /// after Close, NotReadyState makes them throw.
    /// </summary>
    private IProtocolConnectionState _currentState;

    public RdConnection RdModel { get; private set; }
    public int Id { get; }

    public delegate ProtocolConnection Factory(IJdbcConnection connection);

    public ProtocolConnection(IJdbcConnection connection,
                              IConnectionPool connectionPool,
                              IPreparedStatementPool preparedStatementsPool,
                              ICallableStatementPool callableStatementPool,
                              IBasicStatementPool basicStatementsPool,
                              IExceptionConverter exceptionConverter,
                              ProtocolDatabaseMetadata.Factory databaseMetadataFactory,
                              Lifetime protocolLifetime)
    {
        _connectionPool = connectionPool;
        _preparedStatementsPool = preparedStatementsPool;
        _callableStatementPool = callableStatementPool;
        _basicStatementsPool = basicStatementsPool;
        _exceptionConverter = exceptionConverter;
        _databaseMetadataFactory = databaseMetadataFactory;
        _lifetimeDefinition = protocolLifetime.CreateNested();
        // Id comes from a per-type generator and is carried into the result of CreateInitialState.
        Id = IdGenerator<ProtocolConnection>.NextId();

        // Subscribe must come first because it creates RdModel, which the ReadyState constructor
        // writes metadata into; in the reverse order it would receive a null model.
        Subscribe();
        _currentState = new ReadyState(connection, RdModel, _lifetimeDefinition.Lifetime, _databaseMetadataFactory);
        // Ending the lifetime, whether through Unsubscribe or the outer protocol lifetime, closes
        // the underlying connection.
        _lifetimeDefinition.Lifetime.OnTermination(Close);
    }

    /// <summary>
    /// Builds a fresh ReadyState, which also republishes the metadata; the previous state is not
    /// closed here.
    /// </summary>
    public void ChangeImplementation(IJdbcConnection implementation)
    {
        _currentState = new ReadyState(implementation, RdModel, _lifetimeDefinition.Lifetime, _databaseMetadataFactory);
    }

    private void Subscribe()
    {
        RdModel = new RdConnection();

        // Each handler reads _currentState when the call arrives, not when it is registered, and
        // passes the exception converter to SetWithHandler.
        RdModel.SetCatalog.SetWithHandler(catalog => _currentState.ChangeCatalog(catalog), _exceptionConverter);
        RdModel.SetIsolationLevel.SetWithHandler(level => _currentState.ChangeTransactionIsolationLevel(level), _exceptionConverter);
        RdModel.SetResultSetHoldability.SetWithHandler(holdability => _currentState.ChangeResultSetHoldability(holdability), _exceptionConverter);
        RdModel.SetAutoCommit.SetWithHandler(mode => _currentState.ChangeAutoCommitMode(mode), _exceptionConverter);

        RdModel.GetSchema.SetWithHandler(_ => _currentState.GetSchema(), _exceptionConverter);

        RdModel.RollbackTransaction.SetWithHandler(_ => _currentState.RollbackTransaction(), _exceptionConverter);
        RdModel.RollbackTransactionToSavepoint.SetWithHandler(savepoint => _currentState.RollbackTransaction(savepoint), _exceptionConverter);
        RdModel.CommitCurrentTransaction.SetWithHandler(_ => _currentState.CommitTransaction(), _exceptionConverter);

        RdModel.SetSavepoint.SetWithHandler(name => _currentState.SetSavepoint(name), _exceptionConverter);

        RdModel.CheckIfValid.SetWithHandler(_ => _currentState.IsValid(), _exceptionConverter);

        // Advised on this connection's lifetime, so terminating that lifetime stops these signals
        // from reaching the handlers.
        RdModel.CreateBasicStatement.Advise(_lifetimeDefinition.Lifetime, CreateBasicStatement);
        RdModel.CreatePreparedStatement.Advise(_lifetimeDefinition.Lifetime, CreatePreparedStatement);
        RdModel.CreateCallableStatement.Advise(_lifetimeDefinition.Lifetime, CreateCallableStatement);

        // The state is closed first, then this object is handed back to the connection pool.
        RdModel.Close.Advise(_lifetimeDefinition.Lifetime, _ =>
        {
            Close();
            _connectionPool.Return(this);
        });
    }

    private void CreateBasicStatement(RdBasicStatementInitialState state)
    {
        // The method group binds to the state current at this moment, so a statement requested
        // after Close gets NotReadyState's throwing factory.
        _basicStatementsPool.Rent(state, _currentState.CreateBasicStatement);
    }

    private void CreatePreparedStatement(RdStatementWithParamsInitialState state)
    {
        _preparedStatementsPool.Rent(state, _currentState.CreatePreparedStatement);
    }

    private void CreateCallableStatement(RdStatementWithParamsInitialState state)
    {
        _callableStatementPool.Rent(state, _currentState.CreateCallableStatement);
    }

    public void Unsubscribe()
    {
        _lifetimeDefinition.Terminate();
    }

    public RdConnectionInitialState CreateInitialState()
    {
        return _currentState.CreateInitialState(Id);
    }

    /// <summary>
    /// Logs failures instead of rethrowing and always leaves NotReadyState in place, so a repeated
    /// call falls through to its empty Close.
    /// </summary>
    private void Close()
    {
        try
        {
            _currentState?.Close();
        }
        catch (Exception e)
        {
            _logger.Error(e, "Error during connection closing");
        }
        finally
        {
            _currentState = NotReadyState.Instance;
        }
    }
}
