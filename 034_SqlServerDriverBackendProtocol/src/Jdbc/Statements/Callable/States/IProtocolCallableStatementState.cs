using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Jdbc.Parameters;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements.Callable.States;

/// <summary>
/// Represents the concrete type of <see cref="ProtocolStatement"/>, as Java's JDBC has only a single implementation for this interface
/// </summary>
internal interface IProtocolCallableStatementState : IProtocolStatementState
{
    IJdbcStatementParameter GetParameter(int index, RdStatementParameterInitialState state);
    ExecutionResult Execute();
    IJdbcResultSet ExecuteQuery();
    int ExecuteUpdate();
    IReadOnlyCollection<IJdbcStatementParameterMetadata> GetParameterMetadata();
    List<RdGetValueResponse> GetParameterOutValues();
    IReadOnlyList<IJdbcStatementParameter> StatementParameters { get; }
}
