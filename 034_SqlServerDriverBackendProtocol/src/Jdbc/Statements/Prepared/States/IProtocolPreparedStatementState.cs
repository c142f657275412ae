/*
 * Prepared statement state: on top of the shared statement operations, it adds parameter access by
 * index, parameter metadata, and execution without SQL text, because the statement is built from
 * ParsedStatement when it is created.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Jdbc.Parameters;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements.Prepared.States;

/// <summary>
/// Represents the concrete type of <see cref="ProtocolStatement"/>
/// </summary>
internal interface IProtocolPreparedStatementState : IProtocolStatementState
{
    IJdbcStatementParameter GetParameter(int index, RdStatementParameterInitialState state);
    ExecutionResult Execute();
    IJdbcResultSet ExecuteQuery();
    int ExecuteUpdate();
    IReadOnlyCollection<IJdbcStatementParameterMetadata> GetParameterMetadata();
}
