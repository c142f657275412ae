/*
 * Names the frontend pool of statement parameters, with RdStatementParameterInitialState as its
 * state type; it adds no members.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Jdbc.Parameters;

namespace SqlServerDriver.Backend.Protocol.Pooling.Parameters;

internal interface IStatementParameterPool : IFrontendProtocolPool<ProtocolStatementParameter, RdStatementParameterInitialState, IJdbcStatementParameter>
{
}
