/*
 * Names the frontend pool of basic statements, with RdBasicStatementInitialState as its state
 * type; it adds no members.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Jdbc.Statements.Basic;

namespace SqlServerDriver.Backend.Protocol.Pooling.Statements.Basic;

internal interface IBasicStatementPool : IFrontendProtocolPool<ProtocolBasicStatement, RdBasicStatementInitialState, IJdbcBasicStatement>
{
}
