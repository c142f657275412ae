/*
 * Connects a pooled statement parameter to its remote model, so that remote set-value and out-type
 * events reach whichever parameter implementation is attached at the time. The two subscriptions
 * are made once, in the constructor, and stay bound to the given lifetime. Each event is forwarded
 * to the current state object. ChangeImplementation swaps in a ReadyState around a real parameter.
 * Close reverts to the shared NotReadyState and hands the object back to the pool.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JetBrains.Lifetimes;
using SqlServerDriver.Backend.Protocol.Jdbc.Parameters.States;
using SqlServerDriver.Backend.Protocol.Pooling;
using SqlServerDriver.Backend.Protocol.Pooling.Parameters;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Parameters
{
    internal class ProtocolStatementParameter : IFrontendPoolable<IJdbcStatementParameter, RdStatementParameter>
    {
        public int Id { get; }

        public RdStatementParameter RdModel { get; }

        private readonly Lifetime _lifetime;
        private readonly IStatementParameterPool _statementParameterPool;

        /// <summary>
        /// Constructor shape for a container-built factory; the pool is not among its arguments, so
        /// it is supplied separately.
        /// </summary>
        public delegate ProtocolStatementParameter Factory(int id, Lifetime lifetime, RdStatementParameter rdStatementParameter);

        private IProtocolStatementParameterState _currentState;

        public ProtocolStatementParameter(int id, Lifetime lifetime, IStatementParameterPool statementParameterPool, RdStatementParameter rdStatementParameter)
        {
            Id = id;
            RdModel = rdStatementParameter;
            _lifetime = lifetime;
            _statementParameterPool = statementParameterPool;
            // The object starts not ready, so any non-null event that arrives before
            // ChangeImplementation is rejected.
            _currentState = NotReadyState.Instance;
            Subscribe();
        }

        private void Subscribe()
        {
            // The lambdas read _currentState on each event rather than capturing a state, so later
            // swaps take effect without resubscribing.
            RdModel.SetInputValue.Advise(_lifetime, request => _currentState.SetValue(request));

            RdModel.SetOutParameterType.Advise(_lifetime, type => _currentState.MarkAsOut(type));
        }

        public void ChangeImplementation(IJdbcStatementParameter parameter)
        {
            _currentState = new ReadyState(parameter);
        }

        public void Close()
        {
            // The state is reset before the object goes back to the pool, so a late event cannot
            // reach the old implementation.
            _currentState = NotReadyState.Instance;
            _statementParameterPool.Return(this);
        }
    }
}
