using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements.Basic.States;

/// <summary>
/// Represents the concrete type of <see cref="ProtocolStatement"/>, as Java's JDBC has only a single implementation for this interface
/// </summary>
internal interface IProtocolBasicStatementState : IProtocolStatementState
{
    ExecutionResult Execute(string sql);
    ExecuteBatchResult ExecuteBatch(string[] statements);
    IJdbcResultSet ExecuteQuery(string sql);
    int ExecuteUpdate(string sql);
}
