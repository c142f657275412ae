/*
 * Stateless singleton for callable statements that have no attached implementation. Every
 * callable-specific member throws the not-ready exception, and the shared members come from the
 * generic base.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements.Callable.States;

internal class NotReadyState : ProtocolStatementNotReadyState<ProtocolCallableStatement>, IProtocolCallableStatementState
{
    /// <summary>
    /// One instance serves all callable statements because it holds no state; the private
    /// constructor keeps it the only one.
    /// </summary>
    public static NotReadyState Instance { get; } = new();

    private NotReadyState() { }

    /// <inheritdoc />
    public IJdbcStatementParameter GetParameter(int index, RdStatementParameterInitialState state) => throw NotReady();

    /// <inheritdoc />
    public ExecutionResult Execute() => throw NotReady();

    /// <inheritdoc />
    public IJdbcResultSet ExecuteQuery() => throw NotReady();

    /// <inheritdoc />
    public int ExecuteUpdate() => throw NotReady();

    /// <inheritdoc />
    public IReadOnlyCollection<IJdbcStatementParameterMetadata> GetParameterMetadata() => throw NotReady();

    /// <inheritdoc />
    public List<RdGetValueResponse> GetParameterOutValues() => throw NotReady();
    
    /// <inheritdoc />
    public IReadOnlyList<IJdbcStatementParameter> StatementParameters => throw NotReady();
}
