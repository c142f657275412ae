/*
 * Active state for a callable statement. It forwards every call to the attached driver statement
 * and applies protocol-side initial values to that statement's parameters.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JdbcDriver.Backend.Contracts.Translators;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements.Callable.States;

internal class ReadyState : ProtocolStatementReadyState<IJdbcCallableStatement>, IProtocolCallableStatementState
{
    /// <inheritdoc />
    public ReadyState(IJdbcCallableStatement statement) : base(statement) { }

    /// <inheritdoc />
    public IJdbcStatementParameter GetParameter(int index, RdStatementParameterInitialState state)
    {
        // The index follows the order of the CreateParameters list and must lie within the
        // driver's parameter list.
        var parameter = StatementParameters[index];
        
        // With no input value, the pending value is cleared rather than left as it is.
        if (state.InputValue is not null)
        {
            parameter.SetValue(state.InputValue.ToValue(), state.InputValue.SqlType);
        }
        else
        {
            parameter.ClearPendingValue();
        }

        // Out marking does not depend on the input branch, so one parameter can carry both an
        // input value and an out type.
        if (state.OutParameterType.HasValue)
        {
            parameter.MarkAsOut(state.OutParameterType.Value);
        }

        return parameter;
    }

    /// <inheritdoc />
    public ExecutionResult Execute() => Statement.Execute();

    /// <inheritdoc />
    public IJdbcResultSet ExecuteQuery() => Statement.ExecuteQuery();

    /// <inheritdoc />
    public int ExecuteUpdate() => Statement.ExecuteUpdate();

    /// <inheritdoc />
    public IReadOnlyCollection<IJdbcStatementParameterMetadata> GetParameterMetadata() => Statement.GetParameterMetadata();

    /// <inheritdoc />
    public List<RdGetValueResponse> GetParameterOutValues() => Statement.GetParameterOutValues();
    
    /// <inheritdoc />
    public IReadOnlyList<IJdbcStatementParameter> StatementParameters => Statement.StatementParameters;
}
