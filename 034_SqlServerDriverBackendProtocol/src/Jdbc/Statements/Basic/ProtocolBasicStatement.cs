/*
 * Exposes a plain SQL statement over the remote protocol. Each of the four remote calls (execute,
 * query, update and batch) is forwarded to the current state and translated into a remote
 * response. Any result set produced is rented from the result-set pool, so its subsequent remote
 * traffic goes to that pooled ProtocolResultSet. The client gets only the pooled result set's
 * initial state. The statement starts in the shared not-ready state and returns itself to the
 * basic-statement pool.
 */
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Models;
using JetBrains.Lifetimes;
using SqlServerDriver.Backend.Protocol.Jdbc.Statements.Basic.States;
using SqlServerDriver.Backend.Protocol.Pooling.ResultSets;
using SqlServerDriver.Backend.Protocol.Pooling.Statements.Basic;
using SqlServerDriver.Backend.Protocol.Translators;
using SqlServerDriver.Backend.Protocol.Utils;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements.Basic
{
    internal class ProtocolBasicStatement : ProtocolStatement<JdbcDriver.Backend.Contracts.Interfaces.IJdbcBasicStatement,
                                                              RdBasicStatement,
                                                              IProtocolBasicStatementState>
    {
        private readonly IBasicStatementPool _statementsPool;

        public ProtocolBasicStatement(
            int id,
            Lifetime lifetime,
            IResultSetPool resultSetPool,
            IExceptionConverter exceptionConverter,
            IBasicStatementPool statementsPool,
            RdBasicStatement basicStatement)
            : base(id, basicStatement, resultSetPool, exceptionConverter, NotReadyState.Instance, lifetime)
        {
            _statementsPool = statementsPool;
        }

        protected override void SubscribeSpecific()
        {
            RdModel.Execute.SetWithHandler(
                sql =>
                {
                    var result = CurrentState.Execute(sql);
                    // Execute can yield either outcome. A result set is rented and described by
                    // its initial state; otherwise only the update count is sent.
                    return result.IsResultSet()
                            ? new RdResultSetExecutionResult(ResultSetPool.Rent(result.ResultSet).CreateInitialState())
                            : new RdUpdateCountExecutionResult(result.UpdateCount);
                },
                ExceptionConverter);

            RdModel.ExecuteQuery.SetWithHandler(
                query =>
                {
                    var resultSet = CurrentState.ExecuteQuery(query);
                    // Renting wraps the driver result set in a pooled protocol object, and that
                    // object's initial state, id included, is what the client receives.
                    return ResultSetPool.Rent(resultSet).CreateInitialState();
                },
                ExceptionConverter);

            RdModel.ExecuteUpdate.SetWithHandler(sql => CurrentState.ExecuteUpdate(sql), ExceptionConverter);

            RdModel.ExecuteBatch.SetWithHandler(
                statements =>
                {
                    // The batch result is converted to its remote form by StatementTranslator
                    // before it is returned.
                    return StatementTranslator.ToRd(CurrentState.ExecuteBatch(statements));
                },
                ExceptionConverter);
        }

        protected override void ReturnInPool()
        {
            // Returns this object to the basic-statement pool it came from.
            _statementsPool.Return(this);
        }

        protected override ReadyState GetReadyState(JdbcDriver.Backend.Contracts.Interfaces.IJdbcBasicStatement implementation)
        {
            // Wraps an implementation in a fresh state, while the not-ready state below is a
            // shared singleton.
            return new ReadyState(implementation);
        }

        protected override IProtocolBasicStatementState GetNotReadyState()
        {
            return NotReadyState.Instance;
        }

        public delegate ProtocolBasicStatement Factory(int id, Lifetime lifetime, RdBasicStatement basicStatement);
    }
}
