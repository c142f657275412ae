/*
 * Callable-statement state that delegates execution, parameter metadata and out-value reads to the
 * attached statement. GetParameter also applies a client-sent initial state to a statement
 * parameter before returning it.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JdbcDriver.Backend.Contracts.Translators;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements.Callable.States
{
    internal class ReadyState : ProtocolStatementReadyState<IJdbcCallableStatement>,
                                IProtocolCallableStatementState
    {
        public ReadyState(IJdbcCallableStatement statement) : base(statement)
        {
        }

        public IJdbcStatementParameter GetParameter(int index, RdStatementParameterInitialState state)
        {
            // The index selects from the statement's own parameter list.
            var parameter = StatementParameters[index];

            // This mirrors the parameter ReadyState: a missing input value clears any pending
            // value instead of leaving the old one in place.
            if (state.InputValue != null)
                parameter.SetValue(state.InputValue.ToValue(), state.InputValue.SqlType);
            else
                parameter.ClearPendingValue();

            // The out type is applied only when present; a null type leaves the existing marking
            // unchanged.
            if (state.OutParameterType is not null)
                parameter.MarkAsOut(state.OutParameterType.Value);

            return parameter;
        }

        public ExecutionResult Execute() => Statement.Execute();

        public IJdbcResultSet ExecuteQuery() => Statement.ExecuteQuery();

        public int ExecuteUpdate() => Statement.ExecuteUpdate();

        public IReadOnlyCollection<IJdbcStatementParameterMetadata> GetParameterMetadata() => Statement.GetParameterMetadata();

        public List<RdGetValueResponse> GetParameterOutValues() => Statement.GetParameterOutValues();

        /// <summary>
        /// Read through on each access, so it always reflects the statement's current list.
        /// </summary>
        public IReadOnlyList<IJdbcStatementParameter> StatementParameters => Statement.StatementParameters;
    }
}
