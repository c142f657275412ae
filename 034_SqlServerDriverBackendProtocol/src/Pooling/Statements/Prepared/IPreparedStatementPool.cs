/*
 * Names the frontend pool of prepared statements, which shares its with-params state type with
 * callable statements; it adds no members.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Jdbc.Statements.Prepared;

namespace SqlServerDriver.Backend.Protocol.Pooling.Statements.Prepared;

internal interface IPreparedStatementPool : IFrontendProtocolPool<ProtocolPreparedStatement, RdStatementWithParamsInitialState, IJdbcPreparedStatement>
{
}
