/*
 * Connects a remote callable-statement model to a driver callable statement. It answers remote
 * calls for execution, parameter metadata and out values through CurrentState. Before an
 * implementation is attached, those calls reach the not-ready state and throw; after that they
 * reach the driver statement. Result sets are rented from the shared result set pool and sent back
 * as initial states. Parameters are rented on each CreateParameters signal and closed when the
 * statement goes back to its pool.
 */
using System.Collections.Generic;
using Autofac.Features.OwnedInstances;
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JdbcDriver.Backend.Contracts.Translators;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using SqlServerDriver.Backend.Protocol.Jdbc.Parameters;
using SqlServerDriver.Backend.Protocol.Jdbc.ResultSet;
using SqlServerDriver.Backend.Protocol.Jdbc.Statements.Callable.States;
using SqlServerDriver.Backend.Protocol.Pooling.Parameters;
using SqlServerDriver.Backend.Protocol.Pooling.ResultSets;
using SqlServerDriver.Backend.Protocol.Pooling.Statements.Callable;
using SqlServerDriver.Backend.Protocol.Translators;
using SqlServerDriver.Backend.Protocol.Utils;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements.Callable;

internal class ProtocolCallableStatement : ProtocolStatement<IJdbcCallableStatement, RdCallableStatement,
    IProtocolCallableStatementState>
{
    /// <summary>
    /// Autofac delegate factory: callers supply id, lifetime and model, and the container fills in
    /// the pools and the converter.
    /// </summary>
    public delegate ProtocolCallableStatement Factory(int id, Lifetime lifetime, RdCallableStatement rdCallableStatement);

    private readonly ICallableStatementPool _statementsPool;
    private readonly IStatementParameterPool _statementParametersPool;

    /// <summary>
    /// Parameters rented for the latest CreateParameters signal; null before any signal arrives and
    /// after ReturnInPool.
    /// </summary>
    private IReadOnlyCollection<ProtocolStatementParameter>? _parameters;

    public ProtocolCallableStatement(
        int id,
        Lifetime lifetime,
        IExceptionConverter exceptionConverter,
        IResultSetPool resultSetPool,
        ICallableStatementPool statementsPool,
        IStatementParameterPool statementParametersPool,
        RdCallableStatement rdCallableStatement) : base(id, rdCallableStatement, resultSetPool, exceptionConverter,
        NotReadyState.Instance, lifetime)
    {
        _statementsPool = statementsPool;
        _statementParametersPool = statementParametersPool;
    }

    protected override void SubscribeSpecific()
    {
        RdModel.ExecutePrepared.SetWithHandler(_ =>
        {
            // Execute yields either a result set or an update count. A result set is wrapped in a
            // rented pool entry; a count is sent as a plain number.
            var result = CurrentState.Execute();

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
        
        // Reads out-parameter values through the current state; before an implementation is
        // attached this throws NotReady, and the handler passes that through ExceptionConverter.
        RdModel.GetOutValues.SetWithHandler(_ => CurrentState.GetParameterOutValues(), ExceptionConverter);
        
        // Each signal replaces _parameters with a fresh set, rented in the order of the incoming
        // list.
        RdModel.CreateParameters.Advise(Lifetime, ids =>
        {
            _parameters = RentParameters(ids);
        });
    }

    protected override void ReturnInPool()
    {
        // Returns the statement to its pool first, then closes every rented parameter and drops
        // the collection, so a reused instance starts with none.
        _statementsPool.Return(this);
        
        if (_parameters is not null)
        {
            foreach (var parameter in _parameters)
            {
                parameter.Close();
            }
        }
        
        _parameters = null;
    }

    protected override ReadyState GetReadyState(IJdbcCallableStatement implementation) => new(implementation);

    protected override IProtocolCallableStatementState GetNotReadyState() => NotReadyState.Instance;
    
    private IReadOnlyCollection<ProtocolStatementParameter> RentParameters(IReadOnlyList<RdStatementParameterInitialState> states)
    {
        var parameters = new ProtocolStatementParameter[states.Count];

        // Example: three initial states give slots 0, 1 and 2, each bound to the driver parameter
        // at the same index; an empty list gives an empty array.
        for (var i = 0; i < states.Count; i++)
        {
            // The callback captures a per-iteration copy of i, so it sees this parameter's index
            // whenever the pool invokes it.
            var index = i;
            // The callback reads CurrentState when it runs, not at rent time, so it uses whichever
            // implementation is attached then and throws while the statement is not ready.
            parameters[i] = _statementParametersPool.Rent(states[i], _ => CurrentState.GetParameter(index, _));
        }

        return parameters;
    }
}
