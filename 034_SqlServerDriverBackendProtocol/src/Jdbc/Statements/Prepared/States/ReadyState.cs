/*
 * Active state for a prepared statement. It forwards calls to the attached driver statement and
 * binds protocol-side initial values to its parameters.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JdbcDriver.Backend.Contracts.Translators;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements.Prepared.States;

internal class ReadyState : ProtocolStatementReadyState<IJdbcPreparedStatement>, IProtocolPreparedStatementState
{
    /// <inheritdoc />
    public ReadyState(IJdbcPreparedStatement statement) : base(statement) { }

    /// <inheritdoc />
    public IJdbcStatementParameter GetParameter(int index, RdStatementParameterInitialState state)
    {
        // The index follows the order of the CreateParameters list and must fall within the
        // driver's parameter list.
        var parameter = StatementParameters[index];
        
        // Example: an input value sets both the value and its SQL type; a null input clears the
        // pending value instead.
        if (state.InputValue is not null)
        {
            parameter.SetValue(state.InputValue.ToValue(), state.InputValue.SqlType);
        }
        else
        {
            parameter.ClearPendingValue();
        }

        // Out marking is applied on top of either input branch.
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
    public IReadOnlyList<IJdbcStatementParameter> StatementParameters => Statement.StatementParameters;
}
