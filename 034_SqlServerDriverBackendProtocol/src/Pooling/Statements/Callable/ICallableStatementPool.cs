/*
 * Names the frontend pool of callable statements, which shares its with-params state type with
 * prepared statements; it adds no members.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Jdbc.Statements.Callable;

namespace SqlServerDriver.Backend.Protocol.Pooling.Statements.Callable;

internal interface ICallableStatementPool : IFrontendProtocolPool<ProtocolCallableStatement, RdStatementWithParamsInitialState, IJdbcCallableStatement>
{
}
