/*
 * Connects a remote prepared-statement model to a driver prepared statement, answering execute,
 * query, update and parameter-metadata calls through CurrentState. Before an implementation is
 * attached, calls reach the not-ready state and throw; after that they reach the driver statement.
 * Result sets are rented from the result set pool and returned as initial states. Parameters
 * rented on each CreateParameters signal are closed by whichever comes first: the return to the
 * pool or the end of the lifetime. ReturnParameters clears the field, so the later call finds
 * nothing to close.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JdbcDriver.Backend.Contracts.Translators;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using SqlServerDriver.Backend.Protocol.Jdbc.Parameters;
using SqlServerDriver.Backend.Protocol.Jdbc.Statements.Prepared.States;
using SqlServerDriver.Backend.Protocol.Pooling.Parameters;
using SqlServerDriver.Backend.Protocol.Pooling.ResultSets;
using SqlServerDriver.Backend.Protocol.Pooling.Statements.Prepared;
using SqlServerDriver.Backend.Protocol.Translators;
using SqlServerDriver.Backend.Protocol.Utils;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements.Prepared;

internal class ProtocolPreparedStatement : ProtocolStatement<IJdbcPreparedStatement, RdPreparedStatement,
    IProtocolPreparedStatementState>
{
    public delegate ProtocolPreparedStatement Factory(int id, Lifetime lifetime, RdPreparedStatement rdPreparedStatement);

    private readonly IPreparedStatementPool _statementsPool;
    private readonly IStatementParameterPool _statementParametersPool;

    /// <summary>
    /// Parameters from the latest CreateParameters signal; null before one arrives and after
    /// ReturnParameters.
    /// </summary>
    private IReadOnlyCollection<ProtocolStatementParameter>? _parameters;

    public ProtocolPreparedStatement(
        int id,
        IExceptionConverter exceptionConverter,
        IResultSetPool resultSetPool,
        IPreparedStatementPool statementsPool,
        IStatementParameterPool statementParametersPool,
        Lifetime lifetime,
        RdPreparedStatement rdPreparedStatement) : base(id, rdPreparedStatement, resultSetPool, exceptionConverter, NotReadyState.Instance,
        lifetime)
    {
        _statementsPool = statementsPool;
        _statementParametersPool = statementParametersPool;
    }

    protected override void SubscribeSpecific()
    {
        RdModel.ExecutePrepared.SetWithHandler(_ =>
        {
            var result = CurrentState.Execute();

            // Only result sets are rented; an update count goes back as a plain number.
            if (result.IsResultSet())
            {
                return new RdResultSetExecutionResult(ResultSetPool.Rent(result.ResultSet).CreateInitialState());
            }
        
            return new RdUpdateCountExecutionResult(result.UpdateCount);
        }, ExceptionConverter);
        
        RdModel.ExecutePreparedQuery.SetWithHandler(_ =>
        {
            var resultSet = CurrentState.ExecuteQuery();
            return ResultSetPool.Rent(resultSet).CreateInitialState();
        }, ExceptionConverter);
        
        RdModel.ExecutePreparedUpdate.SetWithHandler(_ => CurrentState.ExecuteUpdate(), ExceptionConverter);
        
        RdModel.GetParameterMetadata.SetWithHandler(_ =>
        {
            var metadata = CurrentState.GetParameterMetadata();
            return StatementParameterMetadataTranslator.ToRdMetadata(metadata);
        }, ExceptionConverter);
        
        // Each signal replaces the held collection with parameters rented in list order.
        RdModel.CreateParameters.Advise(Lifetime, ids =>
        {
            _parameters = RentParameters(ids);
        });
        
        // Closes rented parameters when the statement's lifetime ends, even if the statement was
        // never returned to the pool.
        Lifetime.OnTermination(ReturnParameters);
    }

    protected override void ReturnInPool()
    {
        _statementsPool.Return(this);
        // Once the statement is back in its pool, its parameters are closed, so a reused instance
        // starts with none.
        ReturnParameters();
    }

    protected override ReadyState GetReadyState(IJdbcPreparedStatement implementation) => new(implementation);

    protected override IProtocolPreparedStatementState GetNotReadyState() => NotReadyState.Instance;

    private IReadOnlyCollection<ProtocolStatementParameter> RentParameters(
        IReadOnlyList<RdStatementParameterInitialState> states)
    {
        var parameters = new ProtocolStatementParameter[states.Count];

        for (var i = 0; i < states.Count; i++)
        {
            // The lambda captures a per-iteration copy of the index, since a for-loop variable is
            // shared across iterations.
            var index = i;
            // Each rented parameter reaches its driver parameter through CurrentState when the
            // callback runs. For example, index 2 maps to the third driver parameter, and a
            // statement that is not ready throws.
            parameters[i] = _statementParametersPool.Rent(states[i], _ => CurrentState.GetParameter(index, _));
        }

        return parameters;
    }

    private void ReturnParameters()
    {
        // Null means nothing was rented or the parameters were already returned, so the second of
        // ReturnInPool and lifetime end does nothing.
        if (_parameters is null)
        {
            return;
        }
        
        foreach (var parameter in _parameters)
        {
            parameter.Close();
        }
        
        _parameters = null;
    }
}
