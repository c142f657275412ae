/*
 * Base for protocol statements that expose a driver statement to a remote model through a
 * swappable state. A statement starts in its not-ready state. ChangeImplementation switches it to
 * a ready state that wraps the driver statement and forwards the driver's info messages to the
 * model. Handlers read CurrentState on every call, so the same handler either throws not-ready or
 * reaches the driver. Closing resets the statement to not-ready and then hands the instance back
 * to its pool through the derived ReturnInPool.
 */
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using SqlServerDriver.Backend.Protocol.Pooling;
using SqlServerDriver.Backend.Protocol.Pooling.ResultSets;
using SqlServerDriver.Backend.Protocol.Utils;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements;

internal abstract partial class ProtocolStatement<T, TRd, TState> : IFrontendPoolable<T, TRd> where T : class, IJdbcStatement
    where TRd : RdStatement
    where TState : IProtocolStatementState
{
    private readonly ILog _logger = Log.GetLog<ProtocolStatement<T, TRd, TState>>();

    public int Id { get; }
    public TRd RdModel { get; }

    /// <summary>
    /// Not readonly: ChangeImplementation replaces it and Close resets it.
    /// </summary>
    protected TState CurrentState;
    protected readonly IResultSetPool ResultSetPool;
    protected readonly IExceptionConverter ExceptionConverter;
    protected readonly Lifetime Lifetime;

    protected ProtocolStatement(
        int id,
        TRd rdStatement,
        IResultSetPool resultSetPool,
        IExceptionConverter exceptionConverter,
        TState initialState,
        Lifetime lifetime)
    {
        Id = id;
        RdModel = rdStatement;
        ResultSetPool = resultSetPool;
        ExceptionConverter = exceptionConverter;
        Lifetime = lifetime;
        CurrentState = initialState;

        // Runs inside the base constructor, so it runs before any derived constructor body assigns
        // its own fields.
        Subscribe();
    }

    /// <inheritdoc />
    public void ChangeImplementation(T implementation)
    {
        // The info-message subscription uses the new state's lifetime, so it ends when that state
        // is closed.
        CurrentState = GetReadyState(implementation);
        CurrentState.ListenToMessages(message =>
        {
            RdModel.InfoMessage(message.ToRd());
        });
    }

    private void Close()
    {
        try
        {
            // A failure while closing is only logged; the finally block still reverts to the
            // not-ready state.
            CurrentState.Close();
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Error during statement closing");
        }
        finally
        {
            CurrentState = GetNotReadyState();
        }
    }

    #region Subscribe

    private RdExecutionResult HandleExecute(Unit _)
    {
        var result = CurrentState.GetNextResult();

        if (result.IsResultSet())
        {
            return new RdResultSetExecutionResult(ResultSetPool.Rent(result.ResultSet).CreateInitialState());
        }
        
        return new RdUpdateCountExecutionResult(result.UpdateCount);
    }

    private int? HandleGetResultSet(Unit _)
    {
        var resultSet = CurrentState.GetResultSet();

        // A null from the driver is sent as null; otherwise the result set is rented and only its
        // pool id is sent.
        return resultSet is null ? null : ResultSetPool.Rent(resultSet).Id;
    }
    
    private int HandleGetUpdateCount(Unit _) => CurrentState.GetUpdateCount();
    private void HandleSetFetchSize(int fetchSize) => CurrentState.SetFetchSize(fetchSize);
    private void HandleSetFetchDirection(int direction) => CurrentState.SetFetchDirection(direction);
    
    private void HandleSetQueryTimeout(int queryTimeout) => CurrentState.SetQueryTimeout(queryTimeout);

    private void HandleSetMaxRows(int maxRows) => CurrentState.SetMaxRows(maxRows);
    
    private void HandleSetMaxFieldSize(int fieldSize) => CurrentState.SetMaxFieldSize(fieldSize);
    
    private void HandleCancel(Unit _) => CurrentState.Cancel();

    private void HandleClose(Unit _)
    {
        // Closing comes first, so the instance is already not-ready when it goes back to the pool.
        Close();
        ReturnInPool();
    }
    
    #endregion

    #region PoolingMethods

    protected abstract void SubscribeSpecific();
    protected abstract void ReturnInPool();

    #endregion

    #region GetStates

    protected abstract TState GetReadyState(T implementation);
    protected abstract TState GetNotReadyState();

    #endregion
}
